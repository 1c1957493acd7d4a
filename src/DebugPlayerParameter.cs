/*
 * Player parameters for a debug setup, adding a character, a role, a starting life of 4, and lists
 * of hand and reserve cards. The role is hidden in the inspector when the parent debug mode uses
 * random roles.
 */
using Assets.Code.Data;
using Assets.Code.Data.Debug;
using Assets.Code.Domain.Events;
using Assets.Code.Domain.Player;
using Assets.Code.Model;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

#pragma warning disable 0649
[System.Serializable]
public class DebugPlayerParameter : PlayerParameter
{
    [HideInInspector]
    public DebugMode DebugModeParent;

    [PropertyOrder(-1)]
    public DataCharacter DataCharacter;

    [ShowIf("ShowRole")]
    public PlayerRole Role;

    public int Life = 4;

    [InlineEditor(InlineEditorModes.GUIOnly)]
    public List<DataCard> Cards = new List<DataCard>();

    [InlineEditor(InlineEditorModes.GUIOnly)]
    public List<DataCard> CardsInReserve = new List<DataCard>();

 	/// <summary>
 	/// The parameterless constructor makes an AI player with no character key and an empty name.
 	/// </summary>
 	public DebugPlayerParameter() : base(null, string.Empty, PlayerType.AI)
    {
    }

    /// <summary>
    /// A null dataCharacter passes a null key to the base.
    /// </summary>
    public DebugPlayerParameter(DataCharacter dataCharacter, string name, PlayerType playerType) : base(dataCharacter?.KeyName, name, playerType)
    {
    }

	private bool ShowRole()
	{
		return this.DebugModeParent == null || !this.DebugModeParent.RandomRoles;
	}
}
