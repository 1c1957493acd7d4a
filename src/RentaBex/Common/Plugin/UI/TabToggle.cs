using UnityEngine.UI;

namespace RentaBex.Common.Plugin.UI
{
    /// <summary>A tab button: a toggle of the tabs' toggle group.</summary>
    public class TabToggle : Toggle
    {
    }
}
