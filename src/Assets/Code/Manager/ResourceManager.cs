using System.Collections.Generic;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using UnityEngine;

namespace Assets.Code.Manager
{
	/// <summary>
	/// Manager referencing all game resource colors, sprites and materials
	/// </summary>
	public class ResourceManager : Sirenix.OdinInspector.SerializedMonoBehaviour
	{
		/// <summary>
		/// Singleton of ResourceManager
		/// </summary>
		public static ResourceManager Instance;
        
        /// <summary>
        /// Referancing all colors for techincal text card
        /// </summary>
        public Dictionary<TypeCard, Color> CardColorType;

        /// <summary>
        /// Sprites appearing on right corners of cards
        /// </summary>
        [Sirenix.OdinInspector.HideReferenceObjectPicker]
        public List<SymboleIconType> SymbolsSprites;

        /// <summary>
        /// Sprites referencing all type of card used in the game
        /// </summary>
        public Dictionary<CardValue, Sprite> CardValueSprite;
        
        /// <summary>
        /// Sprite referencing back card sprite during flip card animation
        /// </summary>
        public Sprite BackCard;

        /// <summary>
        /// Sprite referencing front card sprite during flip card animation
        /// </summary>
        public Sprite FrontCard;

        /// <summary>
        /// Sprites of player roles
        /// </summary>
        public Dictionary<PlayerRole, Sprite> PlayerRoleSprite;

        /// <summary>
        /// AnimatorController for character
        /// </summary>
		public RuntimeAnimatorController CharacterAnimatorController;
        
        /// <summary>
        /// Material to show environment
        /// </summary>
        public Material SliceGroundMaterial;

        /// <summary>
        /// Glow material of player slices
        /// </summary>
        public Material SliceGlowMaterial;
        
        /// <summary>
        /// Material for available players
        /// </summary>
        public Material SliceHighlightedMaterial;
        
        /// <summary>
        /// Material for players in range
        /// </summary>
        public Material SliceInRangeMaterial;
        
        /// <summary>
        /// Material for current players
        /// </summary>
        public Material SliceCurrentPlayerMaterial;
        
        /// <summary>
        /// Material for the main user player.
        /// If the user is not AI, then this material is used instead of SliceCurrentPlayerMaterial.
        /// </summary>
        public Material SliceMainPlayerMaterial;
        
        /// <summary>
        /// Material for playable card
        /// </summary>
        public Material CardAvailable;
        
        /// <summary>
        /// Material for unplayable card
        /// </summary>
        public Material CardUnavailable;
        
        /// <summary>
        /// Sprites of props visible on map depend on player event
        /// </summary>
        public List<Sprite> PropsOnGround;

        /// <summary>
        /// Color for available players
        /// </summary>
        public Color SliceHighlightedColor;
        
        /// <summary>
        /// Color for players in range
        /// </summary>
        public Color SliceInRangeColor;
        
        /// <summary>
        /// Color of targeted players
        /// </summary>
        public Color SliceTargetPlayerColor;
        
        /// <summary>
        /// Color for the main user player
        /// </summary>
        public Color SliceMainPlayerColor;

        /// <summary>
        /// Color of player slice if he died
        /// </summary>
        public Color SliceDeadColor;
        
        /// <summary>
        /// Color of card selection
        /// </summary>
        public Color CardSelectionColor;

        /// <summary>
        /// Life sprite on LifeBarBanner
        /// </summary>
        public Sprite LifeSprite;
        
        /// <summary>
        /// Lost life sprite on LifeBarBanner
        /// </summary>
        public Sprite LifeLostSprite;

        /// <summary>
        /// Instance is set in OnEnable, so it stays null until this component is first enabled.
        /// Code that reads it from an earlier Awake gets null. If several managers exist, the last
        /// one enabled wins.
        /// </summary>
        private void OnEnable()
		{
			// Disabling the component does not clear Instance. A disabled or destroyed manager can
			// still be reached through it.
			Instance = this;
		}

	}
}
