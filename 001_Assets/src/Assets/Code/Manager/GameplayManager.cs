using UI.Screen.Gameplay;
using AnimationService.Services;
using RentaBex.Bang.Domain.Gameplay.Events;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.Bang.Logic.Gameplay.States;
using RentaBex.WelviNor.Plugin.Domain;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Manager.Save;
using Assets.Code.Domain.Gameplay;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.View;
using Assets.Code.View.Widget;
using DG.Tweening;
using TMPro;
using UI.View;
using UI.View.Deck;
using UnityEngine;
using UnityEngine.UI;
using ListExtension = RentaBex.WelviNor.Plugin.Extension.ListExtension;

namespace Assets.Code.Manager
{	
	/// <summary>
	/// Logic and flow of the game
	/// </summary>
	public class GameplayManager : Sirenix.OdinInspector.SerializedMonoBehaviour
	{
		/// <summary>
		/// Logic is responsable for all calculation and play a Player can do
		/// </summary>
		[Sirenix.OdinInspector.ShowInInspector]
		public static BangGameplayLogicBase GameplayLogic;

		/// <summary>
		/// Singleton of GameplayManager
		/// </summary>
		public static GameplayManager Instance;

		private void OnEnable()
		{
			Instance = this;
		}
	}
}
