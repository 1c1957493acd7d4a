using System.Collections.Generic;

namespace RentaBex.CrossPromo.Plugin.Domain
{
    /// <summary>An analytics event raised by the cross-promotion plug-in: its metric and its properties.</summary>
    public class AnalyticsItem
    {
        public string MetricName;

        /// <summary>
        /// Initialized so that it is not null unless reassigned.
        /// </summary>
        public Dictionary<string, object> Properties = new Dictionary<string, object>();

        public Dictionary<string, object> ToDictionary()
        {
            // A shallow copy: adding or removing keys leaves Properties unchanged, but the values
            // are shared.
            return new Dictionary<string, object>(Properties);
        }
    }
}
