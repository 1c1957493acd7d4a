using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Model;
using JetBrains.Annotations;
using UnityEngine;

[Serializable]
public class BangSuspicion
{
    public int PlayerId;
    public List<float> SheriffPercents;
    public List<float> DeputyPercents;
    public List<float> RenegadePercents;
    public List<float> OutlawPercents;

    public BangSuspicion(Player player, List<Player> players, bool isPublic)
    {
        PlayerId = player?.Index ?? -1;
        SheriffPercents = new List<float>(new float[players.Count]);
        DeputyPercents = new List<float>(new float[players.Count]);
        RenegadePercents = new List<float>(new float[players.Count]);
        OutlawPercents = new List<float>(new float[players.Count]);

        foreach (Player p in players)
        {
            if ((player != null && p.Index == player.Index) || isPublic)
            {
                switch (p.Role)
                {
                    case PlayerRole.Outlaw:
                        OutlawPercents[p.Index] = 1f;
                        break;
                    case PlayerRole.Sheriff:
                        SheriffPercents[p.Index] = 1f;
                        break;
                    case PlayerRole.Renegade:
                        RenegadePercents[p.Index] = 1f;
                        break;
                    case PlayerRole.DeputySheriff:
                        DeputyPercents[p.Index] = 1f;
                        break;
                }
            }
            else
            {
                SheriffPercents[p.Index] = 1f / 4;
                RenegadePercents[p.Index] = 1f / 4;
                OutlawPercents[p.Index] = 1f / 4;
                DeputyPercents[p.Index] = 1f / 4;
            }
        }
    }

    public void Refresh(Dictionary<int, Dictionary<PlayerRole, float>> suspicionsPercents)
    {
        // Mise à jour de BangSuspicion
        for (int id = 0; id < SheriffPercents.Count; id++)
        {
            if (suspicionsPercents != null && suspicionsPercents.ContainsKey(id))
            {
                if (suspicionsPercents[id].ContainsKey(PlayerRole.Sheriff))
                {
                    SheriffPercents[id] = suspicionsPercents[id][PlayerRole.Sheriff];
                }
                
                if (suspicionsPercents[id].ContainsKey(PlayerRole.DeputySheriff))
                {
                    DeputyPercents[id] = suspicionsPercents[id][PlayerRole.DeputySheriff];
                }
                
                if (suspicionsPercents[id].ContainsKey(PlayerRole.Renegade))
                {
                    RenegadePercents[id] = suspicionsPercents[id][PlayerRole.Renegade];
                }
                
                if (suspicionsPercents[id].ContainsKey(PlayerRole.Outlaw))
                {
                    OutlawPercents[id] = suspicionsPercents[id][PlayerRole.Outlaw];
                }
            }
        }
    }

}
