using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>The status of the player's games (answer to a what's-new request).</summary>
    [ProtoContract(Name = "GameStatusReportRequest")]
    public class GameStatusReportRequest
    {
        /// <summary>
        /// StatusReport entries. An empty list is not written and reads back empty.
        /// </summary>
        [ProtoMember(1)]
        public List<StatusReport> reports { get; set; } = new List<StatusReport>();
    }
}
