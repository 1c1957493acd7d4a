// Stand-in for I2 Localization's LocalizationParamsManager: named parameter values for the {[NAME]} tokens of the Localize on the same object.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        /// <summary>Stores the value; with localize, the Localize on this object is translated again.</summary>
        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            if (ParamName == null)
            {
                return;
            }
            parameters[ParamName] = ParamValue;
            if (localize)
            {
                Localize target = GetComponent<Localize>();
                if (target != null)
                {
                    target.OnLocalize();
                }
            }
        }

        internal void CollectParameters(Dictionary<string, object> into)
        {
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                into[parameter.Key] = parameter.Value;
            }
        }
    }
}
