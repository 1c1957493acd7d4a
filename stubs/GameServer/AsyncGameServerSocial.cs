// Stands in for the game server's social side: the lobby chat, the players in the lobby told to each of them, and
// each account's buddy and ignore lists (in memory).
using System.Collections.Generic;
using System.Linq;
using com.zenmerix;
using com.zenmerix.async;

namespace GameServer
{
    public partial class AsyncGameServer
    {
        // The w_w_w_ids on each account's buddy list and ignore list.
        private readonly Dictionary<int, List<int>> _buddies = new Dictionary<int, List<int>>();

        private readonly Dictionary<int, List<int>> _ignored = new Dictionary<int, List<int>>();

        /// <summary>The chat and list requests; false for any other message.</summary>
        private bool HandleSocial(ClientSession session, object message)
        {
            int wwwId = session.Player.w_w_w_id;
            switch (message)
            {
                case ChatRequest chat:
                    // To every signed-in player, the writer too, but those who ignore the writer.
                    ClientChatRequest line = new ClientChatRequest { player = session.Player, text = chat.text };
                    _sessions.Where(s => s.Player != null && !List(_ignored, s.Player.w_w_w_id).Contains(wwwId)).ToList().ForEach(s => s.Send(line));
                    return true;
                case AsyncBuddyListRequest _:
                    session.Send(new AsyncBuddyListContentRequest { players = Players(List(_buddies, wwwId)) });
                    return true;
                case AsyncIgnoreListRequest _:
                    session.Send(new AsyncIgnoreListContentRequest { players = Players(List(_ignored, wwwId)) });
                    return true;
                case AsyncBuddyManagementRequest buddy:
                    Manage(List(_buddies, wwwId), buddy.dow_id, buddy.operation == AsyncBuddyManagementRequest.Operation.ADD);
                    return true;
                case AsyncIgnoreManagementRequest ignore:
                    Manage(List(_ignored, wwwId), ignore.dow_id, ignore.operation == AsyncIgnoreManagementRequest.Operation.ADD);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The players in the lobby, to each of them (the list changed: a player came in, left or lost the link).</summary>
        private void SendLobbyPlayers()
        {
            LobbyPlayerListRequest list = new LobbyPlayerListRequest
            {
                players = _sessions.Where(s => s.InLobby).Select(s => new SmallPlayer { name = s.Player.name, w_w_w_id = s.Player.w_w_w_id }).ToList(),
            };
            _sessions.Where(s => s.InLobby).ToList().ForEach(s => s.Send(list));
        }

        private static List<int> List(Dictionary<int, List<int>> lists, int wwwId)
        {
            if (!lists.TryGetValue(wwwId, out List<int> list))
            {
                lists[wwwId] = list = new List<int>();
            }
            return list;
        }

        private void Manage(List<int> list, int dowId, bool add)
        {
            list.Remove(dowId);
            if (add && _accounts.ContainsValue(dowId))
            {
                list.Add(dowId);
            }
        }

        private List<Player> Players(List<int> wwwIds)
        {
            return wwwIds.Select(id => new Player { name = _accounts.First(a => a.Value == id).Key, w_w_w_id = id }).ToList();
        }
    }
}
