// Stand-in for I2 Localization's Localize component: holds a term and writes its translation (with the parameters of the same object) into the object's TMP text.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        [SerializeField]
        private string mTerm = string.Empty;

        public string Term
        {
            get
            {
                return mTerm;
            }
            set
            {
                SetTerm(value);
            }
        }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        private void OnEnable()
        {
            LocalizationManager.Register(this);
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.Unregister(this);
        }

        private void OnDestroy()
        {
            LocalizationManager.Unregister(this);
        }

        internal void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm))
            {
                return;
            }
            string translation = LocalizationManager.GetTranslation(mTerm);
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            foreach (LocalizationParamsManager manager in GetComponents<LocalizationParamsManager>())
            {
                manager.CollectParameters(parameters);
            }
            LocalizationManager.ApplyLocalizationParams(ref translation, parameters);
            // Only a TMP_Text on this object gets the translation in this stub, unlike I2's
            // Localize, which also drives targets such as Unity UI Text.
            TMP_Text label = GetComponent<TMP_Text>();
            if (label != null)
            {
                label.text = translation;
            }
        }
    }
}
