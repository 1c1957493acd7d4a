using System.Collections.Generic;
using Assets.Code.Data;
using UnityEngine;

namespace Assets.Code.Manager
{
	/// <summary>
	/// Manager referancing all game data
	/// </summary>
	public class DataManager : Sirenix.OdinInspector.SerializedMonoBehaviour
	{
        /// <summary>
        /// DataCard component to create Bang Card
        /// </summary>
		public DataCard BangDataCard;

        /// <summary>
        /// DataCard component to create Missed! Card
        /// </summary>
        public DataCard MissedDataCard;
        
        /// <summary>
        /// DataCard component to create GunToy Card
        /// </summary>
        public DataCard GunToyDataCard;

        /// <summary>
        /// List of all DataCard used in the game
        /// </summary>
        public List<DataCard> DataCards;

        /// <summary>
        /// List of all DataCharacter used in the game
        /// </summary>
        public List<DataCharacter> DataCharacters;

		/// <summary>
        /// Singleton of DataManager
        /// </summary>
        public static DataManager Instance;

        /// <summary>
        /// Sets the singleton in OnEnable, so other scripts can rely on it from Start; their Awake
        /// or OnEnable may run before it.
        /// </summary>
        private void OnEnable()
		{
			// Assigned on every enable and never cleared here, so the DataManager enabled last is
			// the one returned.
			Instance = this;
		}
	}
}
