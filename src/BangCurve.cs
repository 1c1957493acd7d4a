/*
 * Keeps one AnimationCurve per player role in a dictionary and shows the four roles as inspector
 * properties that read and write its entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Assets.Code.Model;

public class BangCurve
{
	[TableColumnWidth(100, true)] public PlayerRole Role;

	[ShowInInspector, HideReferenceObjectPicker, CustomValueDrawer("BangCurveDrawer")]
	public AnimationCurve Sheriff
	{
		get
		{
			return Curve[PlayerRole.Sheriff];
		}
		set
		{
			Curve[PlayerRole.Sheriff] = value;
		}
	}
	[ShowInInspector, HideReferenceObjectPicker, CustomValueDrawer("BangCurveDrawer")]
	public AnimationCurve DeputySheriff
	{
		get
		{
			return Curve[PlayerRole.DeputySheriff];
		}
		set
		{
			Curve[PlayerRole.DeputySheriff] = value;
		}
	}
	[ShowInInspector, HideReferenceObjectPicker, CustomValueDrawer("BangCurveDrawer")]
	public AnimationCurve Renegade
	{
		get
		{
			return Curve[PlayerRole.Renegade];
		}
		set
		{
			Curve[PlayerRole.Renegade] = value;
		}
	}
	[ShowInInspector, HideReferenceObjectPicker, CustomValueDrawer("BangCurveDrawer")]
	public AnimationCurve Outlaw
	{
		get
		{
			return Curve[PlayerRole.Outlaw];
		}
		set
		{
			Curve[PlayerRole.Outlaw] = value;
		}
	}
	
	/// <summary>
	/// Hidden because the four properties already show its entries; if a role's key is missing,
	/// that property's getter throws KeyNotFoundException.
	/// </summary>
	[HideInInspector]
	public Dictionary<PlayerRole, AnimationCurve> Curve;
	
	/// <summary>
	/// Adds all four roles with empty curves, so each property getter finds its key on a new
	/// instance.
	/// </summary>
	public BangCurve()
	{
		Curve = new Dictionary<PlayerRole, AnimationCurve>();
		Curve.Add(PlayerRole.Sheriff, new AnimationCurve());
		Curve.Add(PlayerRole.DeputySheriff, new AnimationCurve());
		Curve.Add(PlayerRole.Renegade, new AnimationCurve());
		Curve.Add(PlayerRole.Outlaw, new AnimationCurve());
	}
}
