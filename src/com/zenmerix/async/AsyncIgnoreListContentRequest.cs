/*
 * Carries the ignore list's players as repeated protobuf field 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>The players of the ignore list.</summary>
    [ProtoContract(Name = "AsyncIgnoreListContentRequest")]
    public class AsyncIgnoreListContentRequest
    {
        /// <summary>
        /// Starts as an empty list, so an instance built in code never holds null.
        /// </summary>
        [ProtoMember(1)]
        public List<Player> players { get; set; } = new List<Player>();
    }
}
