using System.Collections.Generic;
using Assets.Code.Domain.Player;
using Assets.Code.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Manager
{
	/// <summary>
	/// Manager referencing all lobby resource sqrites and colors
	/// </summary>
	public class LobbyResourceManager : Sirenix.OdinInspector.SerializedMonoBehaviour
	{
        /// <summary>
        /// Lobby player type sprites
        /// </summary>
		public Dictionary<PlayerType, Sprite> PlayerTypeSprites;
        
        /// <summary>
        /// Lobby player roles sprites
        /// </summary>
        public Dictionary<PlayerRole, Sprite> RoleSprites;

        /// <summary>
        /// Cartouche colors on LobbyScreen
        /// </summary>
        public List<Color> CartoucheColors;
        
        /// <summary>
        /// Random character icon sprite
        /// </summary>
        public Sprite RandomCharacterIcon;
        
        /// <summary>
        /// Empty slot sprite
        /// </summary>
        public Sprite AvatarEmptySlot;

        /// <summary>
        /// Singleton of LobbyResourceManager
        /// </summary>
        public static LobbyResourceManager Instance;

        /// <summary>
        /// Instance follows whichever component was enabled last. PlayerType aliases share values,
        /// so keys such as Human and Local in PlayerTypeSprites address the same entry.
        /// </summary>
        private void OnEnable()
		{
			Instance = this;
		}
	}
}
