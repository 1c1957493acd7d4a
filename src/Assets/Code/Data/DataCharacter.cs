/*
 * A character definition asset that holds the key, avatar, prefab, behaviour, starting life and
 * voice profile of a playable character. Its display texts are not stored. Each read of Name or an
 * ability property runs a new I2 localization lookup built from KeyName. DataVoiceProfile is a
 * separate asset that maps string keys to audio clips, and a character links to one through
 * VoiceProfile.
 */
using System.Collections.Generic;
using Assets.Code.Model.Characters;
using I2.Loc;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Assets.Code.Data
{
    [CreateAssetMenu]
    public class DataCharacter : SerializedScriptableObject
    {
        /// <summary>
        /// Every localized text is looked up as Characters/{KeyName}_SUFFIX, so a KeyName of "X"
        /// reads Characters/X_NAME, Characters/X_ABILITY and so on. A mismatch with the
        /// localization terms leaves those lookups unresolved.
        /// </summary>
        public string KeyName;

        [MultiLineProperty(2)]
        public string Comment;

        [ShowInInspector, PropertyOrder(-5)]
        public string Name
        {
            get
            {
                var localizedText = ScriptLocalization.Get($"Characters/{KeyName}_NAME");
                // Only Name falls back, to the asset's Unity object name, when the term is missing
                // or empty. The ability properties return the lookup result as is.
                if (string.IsNullOrEmpty(localizedText))
                    localizedText = name;

                return localizedText;
            }
        }

        [InlineEditor(InlineEditorModes.LargePreview, InlineEditorObjectFieldModes.Boxed)]
        public Sprite AvatarIcon;

        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-4)]
        public string Ability
        {
            get
            {
                return ScriptLocalization.Get($"Characters/{KeyName}_ABILITY");
            }
        }

        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-3)]
        public string AbilityLong
        {
            get
            {
                return ScriptLocalization.Get($"Characters/{KeyName}_ABILITY_LONG");
            }
        }


        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-2)]
        public string AbilityConfirmation
        {
            get
            {
                return ScriptLocalization.Get($"Characters/{KeyName}_ABILITY_CONFIRMATION");
            }
        }


        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-1)]
        public string AbilityInstruction
        {
            get
            {
                return ScriptLocalization.Get($"Characters/{KeyName}_ABILITY_INSTRUCTION");
            }
        }

        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-1)]
        public string AbilityInstruction2
        {
            get
            {
                return ScriptLocalization.Get($"Characters/{KeyName}_ABILITY_INSTRUCTION2");
            }
        }


        [InlineEditor(InlineEditorModes.LargePreview, InlineEditorObjectFieldModes.Boxed)]
        public GameObject Prefab;

        public CharacterBehaviour Behaviour;

        public int Life = 3;

        public DataVoiceProfile VoiceProfile;
    }

    [CreateAssetMenu]
    public class DataVoiceProfile : SerializedScriptableObject
    {
        public Dictionary<string, AudioClip> Sounds;
    }
}
