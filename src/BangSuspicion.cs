/*
 * Holds inspector rows that show the AI's role suspicions for debugging. Each BangSuspicion row
 * keeps per-role percentage lists indexed by player Index and up to seven BangSuspicionBars cells.
 * Refresh copies a suspicion map from AIManager into both. A row built with isPublic acts as a
 * header showing player names, and other rows show one AI's view. The player list and player count
 * are static, so the last row constructed sets them for every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Model;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class BangSuspicion
{
    /// <summary>
    /// Shared by all rows and replaced by each constructor; Refresh uses it to name cells and look
    /// up roles.
    /// </summary>
    private static List<Player> _players;
    private bool _isHeader;

    /// <summary>
    /// -1 for the header row, otherwise the Index of the AI player whose view the row shows.
    /// </summary>
    [HideInInspector] public int PlayerId = -1;
    /// <summary>
    /// Indexed by player Index and sized players.Count + 1.
    /// </summary>
    public List<float> SheriffPercents;
    public List<float> DeputyPercents;
    public List<float> RenegadePercents;
    public List<float> OutlawPercents;

    [TableColumnWidth(110)]
    [DisplayAsString]
    public string PlayerName = string.Empty;

    [LabelWidth(60)]
    [HorizontalGroup("")]
    [ShowIf("EnoughPlayer1")]
    [HideReferenceObjectPicker]
    [HideLabel]
    public BangSuspicionBars SuspicionPlayer1 = new BangSuspicionBars();

    [LabelWidth(60)]
    [HorizontalGroup("")]
    [ShowIf("EnoughPlayer2")]
    [HideReferenceObjectPicker]
    [HideLabel]
    public BangSuspicionBars SuspicionPlayer2 = new BangSuspicionBars();

    [LabelWidth(60)]
    [HorizontalGroup("")]
    [ShowIf("EnoughPlayer3")]
    [HideReferenceObjectPicker]
    [HideLabel]
    public BangSuspicionBars SuspicionPlayer3 = new BangSuspicionBars();

    [LabelWidth(60)]
    [HorizontalGroup("")]
    [ShowIf("EnoughPlayer4")]
    [HideReferenceObjectPicker]
    [HideLabel]
    public BangSuspicionBars SuspicionPlayer4 = new BangSuspicionBars();

    [LabelWidth(60)]
    [HorizontalGroup("")]
    [ShowIf("EnoughPlayer5")]
    [HideReferenceObjectPicker]
    [HideLabel]
    public BangSuspicionBars SuspicionPlayer5 = new BangSuspicionBars();

    [LabelWidth(60)]
    [HorizontalGroup("")]
    [ShowIf("EnoughPlayer6")]
    [HideReferenceObjectPicker]
    [HideLabel]
    public BangSuspicionBars SuspicionPlayer6 = new BangSuspicionBars();

    /// <summary>
    /// Column N is shown while QuantityPlayer exceeds N. Cells hold only non-Sheriff players, so N
    /// players need N - 1 columns, and 4 players show columns 1 to 3.
    /// </summary>
    private static bool EnoughPlayer1()
    {
        return QuantityPlayer > 1;
    }

    private static bool EnoughPlayer2()
    {
        return QuantityPlayer > 2;
    }

    private static bool EnoughPlayer3()
    {
        return QuantityPlayer > 3;
    }

    private static bool EnoughPlayer4()
    {
        return QuantityPlayer > 4;
    }

    private static bool EnoughPlayer5()
    {
        return QuantityPlayer > 5;
    }

    private static bool EnoughPlayer6()
    {
        return QuantityPlayer > 6;
    }

    private static bool EnoughPlayer7()
    {
        return QuantityPlayer > 7;
    }

    [LabelWidth(60)]
    [HorizontalGroup("")]
    [ShowIf("EnoughPlayer7")]
    [HideReferenceObjectPicker]
    [HideLabel]
    public BangSuspicionBars SuspicionPlayer7 = new BangSuspicionBars();

    /// <summary>
    /// Static, overwritten by each constructor, and read by the EnoughPlayer methods that the
    /// ShowIf attributes name.
    /// </summary>
    [HideInInspector] public static int QuantityPlayer = 4;

    /// <summary>
    /// Maps a column position from 0 to 6 to its cell; rebuilt on every Refresh.
    /// </summary>
    private Dictionary<int, BangSuspicionBars> suspicions = new Dictionary<int, BangSuspicionBars>();

    public BangSuspicion(Player player, List<Player> players, bool isPublic)
    {
        PlayerId = player?.Index ?? -1;
        SheriffPercents = new List<float>(new float[players.Count + 1]);
        DeputyPercents = new List<float>(new float[players.Count + 1]);
        RenegadePercents = new List<float>(new float[players.Count + 1]);
        OutlawPercents = new List<float>(new float[players.Count + 1]);

        foreach (Player p in players)
        {
            // The row owner's own role, and every role in the header row, is known and set to 1;
            // any other player starts at an even 1/4 for each of the four roles.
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
        if (player != null)
        {
            PlayerName = player.Name;
            PlayerId = player.Index;
        }

        _players = players;
        _isHeader = isPublic;
        QuantityPlayer = players.Count;
    }

    /// <summary>
    /// Copies each known role percentage into the lists. Roles missing from a player's map keep
    /// their previous value, and a null map leaves the lists unchanged.
    /// </summary>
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
        suspicions = new Dictionary<int, BangSuspicionBars>();
        suspicions.Add(0, SuspicionPlayer1);
        suspicions.Add(1, SuspicionPlayer2);
        suspicions.Add(2, SuspicionPlayer3);
        suspicions.Add(3, SuspicionPlayer4);
        suspicions.Add(4, SuspicionPlayer5);
        suspicions.Add(5, SuspicionPlayer6);
        suspicions.Add(6, SuspicionPlayer7);

        // Header row: names the cells in player-list order, skipping the Sheriff because that role
        // is public.
        if (_isHeader)
        {
            var i = 0;
            foreach (var p in _players)
            {
                if (p.Role != PlayerRole.Sheriff)
                {
                    suspicions[i].PlayerName = p.Name;
                    suspicions[i].Header = true;
                    i++;
                }
            }
        }
        else
        {
            // Owner row: cells follow the key order of the suspicion map and skip the Sheriff. The
            // owner's own cell is left empty, roles absent from a player's map show 0, and a cell
            // whose three values are all 0 is also shown empty.
            var i = 0;
            foreach (int playerId in suspicionsPercents.Keys)
            {
                var p = _players.Find(x => x.Index == playerId);
                if (p.Role != PlayerRole.Sheriff)
                {
                    var s = suspicions[i];
                    s.ShowEmpty = PlayerId == playerId;
                    i++;
                    if (!s.ShowEmpty)
                    {
                        if (suspicionsPercents[playerId].ContainsKey(PlayerRole.DeputySheriff))
                        {
                            s.Deputy = suspicionsPercents[playerId][PlayerRole.DeputySheriff];
                        }
                        else
                        {
                            s.Deputy = 0.0F;
                        }

                        if (suspicionsPercents[playerId].ContainsKey(PlayerRole.Renegade))
                        {
                            s.Renegade = suspicionsPercents[playerId][PlayerRole.Renegade];
                        }
                        else
                        {
                            s.Renegade = 0.0F;
                        }

                        if (suspicionsPercents[playerId].ContainsKey(PlayerRole.Outlaw))
                        {
                            s.Outlaw = suspicionsPercents[playerId][PlayerRole.Outlaw];
                        }
                        else
                        {
                            s.Outlaw = 0.0F;
                        }

                        if (s.Deputy == 0 && s.Renegade == 0 && s.Outlaw == 0)
                        {
                            s.ShowEmpty = true;
                        }
                    }
                }
            }
        }
    }

}

/// <summary>
/// One table cell: Deputy, Renegade and Outlaw bars on a 0 to 1 scale, each drawn only when above
/// 0. Header cells show the player name, and the blank Empty string is drawn when ShowEmpty is set.
/// </summary>
public class BangSuspicionBars
{
    [ShowIf("Header")]
    [HideLabel]
    public string PlayerName;

    [HideInInspector] public bool Header;

    [ProgressBar(0, 1)]
    [ShowIf("HasDeputyValue")]
    public float Deputy;

    private bool HasDeputyValue()
    {
        return Deputy > 0;
    }

    [ProgressBar(0, 1)]
    [ShowIf("HasRenegadeValue")]
    public float Renegade;

    private bool HasRenegadeValue()
    {
        return Renegade > 0;
    }

    [ProgressBar(0, 1)]
    [ShowIf("HasOutlawValue")]
    public float Outlaw;

    private bool HasOutlawValue()
    {
        return Outlaw > 0;
    }

    [HideInInspector] public bool ShowEmpty;

    [HideLabel]
    [ShowIf("ShowEmpty")]
    public string Empty = " ";
}
