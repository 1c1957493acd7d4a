/*
 * Serialized asset listing tutorial steps and a default popup width. Each step holds a
 * localization key, a delay, a validator name, popup placement, and lists of arrows and masks. The
 * validator and target dropdowns are built from the keys of TutorialManager.Instance.Targets when
 * that instance exists, and are otherwise left empty. Only the step's dropdown adds a "None"
 * entry, and masks treat "None" the same as no target.
 */
using Assets.Code.Manager;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class DataTutorial : Sirenix.OdinInspector.SerializedScriptableObject
{
    /// <summary>
    /// The inspector labels each step by its Tuto_KEY value and shows 15 steps per page.
    /// </summary>
    [ListDrawerSettings(NumberOfItemsPerPage = 15, ListElementLabelName = "Tuto_KEY", ShowIndexLabels = true)]
    public List<TutorialStep> Steps;

    public float DefaultPopupWidth = 430;

    #region Class

    [System.Serializable]
    public class TutorialStep
    {
        [ShowInInspector, PropertyOrder(-1), MultiLineProperty(2)]
        public string Description
        {
            get
            {
                // The text is read under the "Tutorial/" prefix, so a Tuto_KEY of "Intro" looks up
                // "Tutorial/Intro".
                return I2.Loc.ScriptLocalization.Get("Tutorial/" + this.Tuto_KEY);
            }
        }

        public string Tuto_KEY;

        public float Delay;

        [ValueDropdown("TargetsInTutorialManager")]
        public string Validator;

        public bool NextStepOnValidator;

        public bool ResumeStepOnValidator;

        public Vector2 PopupPosition;
        public float PopupWidth;

        public bool IsTutorialComplete;

        [ListDrawerSettings(Expanded = false)]
        public List<TutorialArrow> Arrows;

        [ListDrawerSettings(Expanded = false)]
        public List<TutorialMask> Masks;

        /// <summary>
        /// Fills the Validator dropdown. "None" always comes first, then each target key; with no
        /// TutorialManager instance, "None" is the only choice.
        /// </summary>
        private ValueDropdownList<string> TargetsInTutorialManager()
        {
            var result = new ValueDropdownList<string>();
            result.Add("None");
            if (TutorialManager.Instance != null)
            {
                foreach (var target in TutorialManager.Instance.Targets.Keys)
                {
                    result.Add(target);
                }
            }
            return result;
        }

        #region Class

        [System.Serializable]
        public class TutorialArrow
        {
            public Vector3 Position;
            public float Rotation;
            [ValueDropdown("TargetsInTutorialManager")]
            public string Target;
            public bool ShowHand;
            public Color Color = Color.white;


            /// <summary>
            /// Unlike the step's list, this one has no "None" entry and is empty when no
            /// TutorialManager instance exists.
            /// </summary>
            private ValueDropdownList<string> TargetsInTutorialManager()
            {
                if (TutorialManager.Instance != null)
                {
                    var result = new ValueDropdownList<string>();
                    foreach (var target in TutorialManager.Instance.Targets.Keys)
                    {
                        result.Add(target);
                    }
                    return result;
                }

                return new ValueDropdownList<string>();
            }
        }

        [System.Serializable]
        public class TutorialMask
        {
            public Vector3 Position;

            /// <summary>
            /// Size is shown only while a valid target is set and SizeTarget is false.
            /// </summary>
            [ShowIf("NotIsSizeTargetDefined")]
            public Vector2 Size;

            public float Rotation;

            public bool IsValidator;

            public bool RaycastTarget = true;

            /// <summary>
            /// SizeTarget is shown only when Target names a real target.
            /// </summary>
            [ShowIf("IsTargetValid")]
            public bool SizeTarget;

            [ValueDropdown("TargetsInTutorialManager")]
            public string Target;

            private ValueDropdownList<string> TargetsInTutorialManager()
            {
                if (TutorialManager.Instance != null)
                {
                    var result = new ValueDropdownList<string>();
                    foreach (var target in TutorialManager.Instance.Targets.Keys)
                    {
                        result.Add(target);
                    }
                    return result;
                }

                return new ValueDropdownList<string>();
            }

            private bool IsTargetValid()
            {
                // An empty or null Target and the literal "None" both count as no target.
                return this.Target != "None" && !string.IsNullOrEmpty(Target);
            }

            private bool NotIsSizeTargetDefined()
            {
                return this.IsTargetValid() && !this.SizeTarget;
            }
        }
        #endregion Class
    }
    #endregion Class
}
