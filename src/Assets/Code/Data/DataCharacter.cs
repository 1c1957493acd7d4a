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
        public string KeyName;

        [MultiLineProperty(2)]
        public string Comment;

        [ShowInInspector, PropertyOrder(-5)]
        public string Name
        {
            get
            {
                var localizedText = ScriptLocalization.Get($"Characters/{KeyName}_NAME");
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
                var localizedText = ScriptLocalization.Get($"Characters/{KeyName}_ABILITY");
                return localizedText;
            }
        }

        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-3)]
        public string AbilityLong
        {
            get
            {
                var localizedText = ScriptLocalization.Get($"Characters/{KeyName}_ABILITY_LONG");
                return localizedText;
            }
        }


        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-2)]
        public string AbilityConfirmation
        {
            get
            {
                var localizedText = ScriptLocalization.Get($"Characters/{KeyName}_ABILITY_CONFIRMATION");
                return localizedText;
            }
        }


        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-1)]
        public string AbilityInstruction
        {
            get
            {
                var localizedText = ScriptLocalization.Get($"Characters/{KeyName}_ABILITY_INSTRUCTION");
                return localizedText;
            }
        }

        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-1)]
        public string AbilityInstruction2
        {
            get
            {
                var localizedText = ScriptLocalization.Get($"Characters/{KeyName}_ABILITY_INSTRUCTION2");
                return localizedText;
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
