using RentaBex.Bang.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.View;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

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

		/// <summary>
		/// Instance follows whichever component was enabled last. GameplayLogic is static and
		/// shared by all instances.
		/// </summary>
		private void OnEnable()
		{
			Instance = this;
		}
	}
}
