/*
 * A debug configuration asset that groups inspector toggles for tutorial, popups, card
 * distribution, roles, random seed and debug decks, plus a list of per-player overrides. Odin's
 * ValidateInput hook on Players also normalises the list while editing. It fills blank player
 * names, copies each character's KeyName and sets each entry's DebugModeParent back to this asset.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;


namespace Assets.Code.Data.Debug
{
    [CreateAssetMenu, System.Serializable]
    public class DebugMode : SerializedScriptableObject
    {
        // Debug

        [Title("Debug")]
        [FoldoutGroup("Parameters")]
        public bool DebugFile;

        /// <summary>
        /// Shown in the inspector only while DebugFile is ticked. ManualRandomSeed is likewise tied
        /// to UseManualRandomSeed.
        /// </summary>
        [ShowIf("DebugFile")]
        [FoldoutGroup("Parameters")]
        public bool DebugFileFromBugReporter;

        [FilePath]
        [ShowIf("DebugFile")]
        [FoldoutGroup("Parameters")]
        public string DebugFilePath;

        [FoldoutGroup("Parameters")]
        public bool EnableDebugMode;

        [FoldoutGroup("Parameters")]
        public bool ForceTutorial;

        [FoldoutGroup("Parameters")]
        public int AIBaseProgression;



        // Player turn popup

        [Title("Popup")]
        [FoldoutGroup("Parameters")]
        public bool SkipPlayerTurnPopup;



        // Cards

        [Title("Cards")]
        [FoldoutGroup("Parameters")]
        public bool SkipCardDistribution;

        [FoldoutGroup("Parameters")]
        public bool CompletePlayerHand = true;



        // Roles

        [Title("Roles")]
        [FoldoutGroup("Parameters")]
        public bool RandomRoles;

        [FoldoutGroup("Parameters")]
        public bool SheriffStarts;

        [FoldoutGroup("Parameters")]
        public bool NameWithRoles;



        // Random Seed

        [Title("Seed")]
        [FoldoutGroup("Parameters")]
        public bool UseManualRandomSeed;

        [ShowIf("UseManualRandomSeed")]
        [FoldoutGroup("Parameters")]
        public int ManualRandomSeed;



        // Decks
        
        [Title("Decks")]
        [FoldoutGroup("Parameters")]
        [InlineEditor(InlineEditorModes.GUIOnly)]
        public DebugCardDeck CardDeck;
        
        [FoldoutGroup("Parameters")]
        [InlineEditor(InlineEditorModes.GUIOnly)]
        public DebugCharactersDeck CharactersdDeck;

        [FoldoutGroup("Parameters")]
        public List<DataCard> CardsToPick;

        [Multiline]
        [FoldoutGroup("Parameters")]
        public string Description;

        [ValidateInput("ValidateInput")]
        [HideReferenceObjectPicker]
        public List<DebugPlayerParameter> Players;

        /// <summary>
        /// Odin calls this when validating Players. It is used to edit the entries as a side effect
        /// rather than to reject input.
        /// </summary>
        private bool ValidateInput(List<DebugPlayerParameter> players)
        {
            // Edits happen only in the editor outside Play mode, so entries are left untouched at
            // runtime.
            if (Application.isEditor && !Application.isPlaying)
            {
                string[] names = new string[] { "Alice", "Bob", "Carol", "Dave", "Eve", "Franck", "Grace", "Heidi" };

                int i = 0;
                // Iterates the Players field, and i tracks the entry's position so that blank
                // names take placeholders in list order.
                foreach (var player in Players)
                {
                    if (string.IsNullOrEmpty(player.Name))
                    {
                        // With NameWithRoles, only the first letter is kept, so "Alice" becomes
                        // "A".
                        if (NameWithRoles)
                        {
                            player.Name = names[i][0].ToString();
                        }
                        else
                        {
                            player.Name = names[i];
                        }
                    }

                    // Resynced on every validation, and it becomes null when no DataCharacter is
                    // assigned.
                    player.DataCharacterKeyName = player.DataCharacter?.KeyName;
                    player.DebugModeParent = this;
                    i++;
                }
            }

            // Always true, so the inspector never flags the list as invalid.
            return true;
        }
    }
}
