/*
 * Sets up a match from the debug data in a DebugMode asset, writing into the shared
 * GameplayManager.GameplayLogic state, the DataManager lists and AIManager. Initialize does one of
 * two things: it loads a saved game state and rebuilds the seats from that save's first
 * initialization event, or it seeds Random, puts a debug initialization event first and builds
 * numbered seats from DebugMode.Players. OnEnable must have set Instance, and GameplayLogic must
 * exist, before Initialize runs.
 */
using System.Collections.Generic;
using System.IO;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Manager.Save;
using Assets.Code.Data.Debug;
using Assets.Code.Domain.Events;
using UnityEngine;

namespace Assets.Code.Manager
{
	/// <summary>
	/// This Manager allow to load general data and maps created in DebugWindow
	/// </summary>
	public class DebugManager : Sirenix.OdinInspector.SerializedMonoBehaviour
	{
		/// <summary>
		/// DebugMode referencing different data used in DebugWindow
		/// </summary>
		[Sirenix.OdinInspector.InlineEditorAttribute(Expanded = true)]
		public DebugMode DebugMode;

		/// <summary>
		/// Singleton of DebugManager
		/// </summary>
		public static DebugManager Instance;

		/// <summary>
		/// Define if debug is created from a .sav file
		/// </summary>
		[HideInInspector]
		public bool IsDebugFromSaveFile;

		/// <summary>
		/// Allow the game to use future Debug window code
		/// </summary>
		public bool IsInDebugMode
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Force the game to do the tutorial at the beginning
		/// </summary>
		public bool IsInDebugForceTutorial
		{
			get
			{
				return false;
			}
		}

		private void OnEnable()
		{
			Instance = this;
		}

		/// <summary>
		/// Loads data created from DebugWindow
		/// </summary>
		public void Initialize()
		{
			// IsInDebugMode returns false, so this setup runs only when the persisted game type is
			// Tutorial.
			if (IsInDebugMode || PersistenceManager.Persistence.GameType == RentaBex.WelviNor.Plugin.Domain.GameConfiguration.GameType.Tutorial)
			{
				if (DebugMode.DebugFile && File.Exists(DebugMode.DebugFilePath))
				{
					// This replaces the whole game state, so every later step reads and extends
					// the loaded state instead of the previous one.
					GameplayManager.GameplayLogic.GameState = SaveManager.LoadGameState<BangGameState>(DebugMode.DebugFilePath);
					IsDebugFromSaveFile = true;
				}

				if (IsDebugFromSaveFile && DebugMode.DebugFileFromBugReporter)
				{
					// Seats are numbered 1, 2, 3 in the order of the first event's player
					// parameters. The method returns here, so it skips reseeding, deck overrides
					// and hand completion.
					int playerNumber = 1;

                    var gameInitEvent = GameplayManager.GameplayLogic.GameState.Events.First() as GameInitializationEvent;
                    GameplayManager.GameplayLogic.GameState.PlayerSeats = gameInitEvent.PlayerParameters.ConvertAll(pp => pp.ToPlayerSeat(playerNumber++));
					return;
				}

				// The current Random seed is kept unless a manual seed is set. The seed is logged
				// so a run can be repeated with the same value.
				var seed = Random.seed;
				if (DebugMode.UseManualRandomSeed)
				{
					seed = DebugMode.ManualRandomSeed;
				}

				Random.InitState(seed);
				Debug.Log(string.Format("Random seed : {0}", seed));

				var debugInitEvent = new DebugGameInitializationEvent(1, new List<Assets.Code.Domain.Events.PlayerParameter>(), seed);

				debugInitEvent.PlayerParameters.AddRange(DebugMode.Players);
                debugInitEvent.CardsToPick.AddRange(DebugMode.CardsToPick);

				// Inserted at index 0 so it comes before any events already in the state.
				GameplayManager.GameplayLogic.GameState.Events.Insert(0, debugInitEvent);
				GameplayManager.GameplayLogic.GameState.PlayerSeats = new List<IPlayerSeat>();

				if (DebugMode.CardDeck != null)
				{
					DataManager.Instance.DataCards = DebugMode.CardDeck.Cards;
				}

				if (DebugMode.CharactersdDeck != null)
				{
					DataManager.Instance.DataCharacters = DebugMode.CharactersdDeck.Characters;
				}

				int number = 1;
				// Seat numbers start at 1 and follow the order of DebugMode.Players. HUMAN gives a
				// local seat, and any other type gives a robot seat.
				foreach (DebugPlayerParameter parameter in DebugMode.Players)
				{
                    IPlayerSeat playerSeat = null;
					if (parameter.PlayerType == Domain.Player.PlayerType.HUMAN)
					{
						playerSeat = new RentaBex.WelviNor.Plugin.Domain.Players.LocalPlayerSeat(number, parameter.Name);
					}
					else
					{
						playerSeat = new RentaBex.WelviNor.Plugin.Domain.Players.RobotPlayerSeat(number, parameter.Name);
					}
					GameplayManager.GameplayLogic.GameState.PlayerSeats.Add(playerSeat);
					number++;
				}

				AIManager.Instance.BaseProgression = DebugMode.AIBaseProgression;

				if (!IsDebugFromSaveFile)
				{
					if (DebugMode.CompletePlayerHand)
					{
						number = 1;
						foreach (DebugPlayerParameter parameter in DebugMode.Players)
						{
							// A null card list makes this comparison false, so that player draws
							// nothing. A player with 1 card draws 3 to reach 4.
							if (parameter.Cards?.Count < 4)
							{
								GameplayManager.GameplayLogic.CreateEventDrawCards(number, 4 - parameter.Cards.Count);
							}

							number++;
						}
					}

					GameplayManager.GameplayLogic.CurrentPlayerSeat = GameplayManager.GameplayLogic.GameState.PlayerSeats[0];
					GameplayManager.GameplayLogic.CurrentPlayer = new Model.Player(1);
				}
			}
		}
	}
}
