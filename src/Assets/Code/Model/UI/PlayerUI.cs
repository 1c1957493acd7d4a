/*
 * Drives one player's slice of the round table. It builds the slice meshes and character model
 * once, turns the slice by seat index, tints a glow by range, hover and player role, and plays
 * character animations for life, jail, shooting and abilities. Pointer events highlight the slice
 * while a card is held or a player is being chosen, and clicks go to GameView.PickPlayer. Refresh
 * and RefreshSliceMaterial use the latest Player and must follow Init, which sets the meshes,
 * Animator and props. The glow color lives in a MaterialPropertyBlock that is rebuilt on each
 * refresh and driven by a DOTween tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Manager;
using Assets.Code.Model.Cards.CardBehaviours;
using Assets.Code.View;
using Assets.Code.View.UI;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Code.Model.UI
{

	public class PlayerUI : ObjectAnimationEvent
	{
		
		public Player Player;
		[Header("UI")]
		public Carousel LocalCarouselInHand;
		public Carousel LocalCarouselInReserve;
		public Transform CharacterAnchor;
		public Transform BulletAnchor;
		public Transform CharacterMesh;
		public PlayerAnimationEvent PlayerAnimationEvent;
		public ObjectAnimationEvent Tombstone;
		public ObjectAnimationEvent Jail;
		public ObjectAnimationEvent Ability;
		/// <summary>
		/// CardItems must hold an AvoidDamage entry, because RefreshSymboleHightlight reads it by
		/// key.
		/// </summary>
		public Dictionary<SymboleCard, CardItemUI> CardItems;
		public Transform UIAnchor;
		public int Index;
		public List<SpriteRenderer> PropsOnGround;
		public EventTrigger EventTrigger;

		[Title("Slice Mesh")]
		public MeshRenderer SliceRender;
		public MeshFilter SliceMeshFilter;
		public MeshRenderer SliceGlowRender;
		public MeshFilter SliceGlowMeshFilter;
		public MeshCollider SliceCollider;
		[Title("Slice parameters")]
		public List<PositionOnSlice> PositionOnSliceObjects;
		
		[Title("Properties")]
		public bool IsHighlighted;
		public bool IsInRange;
		/// <summary>
		/// These three flags feed the glow and the AvoidDamage symbol, and SetNotInRange clears all
		/// of them.
		/// </summary>
		public bool IsMissedSymboleHighlighted;
		
		
		/// <summary>
		/// Set by Init so that its setup runs once per instance; later calls only swap Player.
		/// </summary>
		private bool _isInitialized;

		private MaterialPropertyBlock _propertyBlock;
		private Tweener _sliceGlowTweener;

		public Carousel CarouselInHand
		{
			// The local player's hand shows in GameView's shared mini carousel, while other
			// players use this slice's own carousel; the cast needs GameView to be the active
			// view.
			get { return (Player.IsLocalPlayer == false) ? LocalCarouselInHand : ((GameView) GameViewManager.GameView).ui.MiniCarousel; }
		}

		public Carousel CarouselInReserve
		{
			get { return (Player.IsLocalPlayer == false) ? LocalCarouselInReserve : ((GameView) GameViewManager.GameView).ui.MiniCarouselOnTable; }
		}

		public void OnPointerEnter(BaseEventData baseEventData)
		{
			// Detect touch / mouse
			PointerEventData pointerEventData = baseEventData as PointerEventData;
			Touch touchEventData = InputManager.Instance.GetFirstTouch();
			// Events from a pointer other than the first touch are ignored, and a null
			// PointerEventData skips this check.
			if (pointerEventData != null && touchEventData.fingerId != pointerEventData.pointerId) return;

			// Is not main player
			if (Assets.Code.Manager.GameplayManager.GameplayLogic.State == BangStates.ChoosePlayer && Player.IsCurrentPlayer) return;

			// Highlighting needs a held card or the ChoosePlayer state, plus IsInRange; during
			// ChoosePlayer, hovering the current player's slice does nothing.
			if (InputManager.Instance.CurrentCard != null || Assets.Code.Manager.GameplayManager.GameplayLogic.State == BangStates.ChoosePlayer)
			{
				if (IsInRange) SetHighlighted();
			}
		}

		public void OnPointerExit(BaseEventData baseEventData)
		{
			// Detect touch / mouse
			PointerEventData pointerEventData = baseEventData as PointerEventData;
			if (InputManager.Instance.GetFirstTouch().fingerId != pointerEventData.pointerId) return;

			// Leaving the slice unhighlights it only while the mouse button is held or a player is
			// being chosen.
			if (Input.GetMouseButton(0) == true || Assets.Code.Manager.GameplayManager.GameplayLogic.State == BangStates.ChoosePlayer)
			{
			  SetUnHighlighted();
			}
		}
		
		public void OnPointerClick(BaseEventData baseEventData)
		{
			// Detect touch / mouse
			PointerEventData pointerEventData = baseEventData as PointerEventData;
			if (InputManager.Instance.GetFirstTouch().fingerId != pointerEventData.pointerId) return;

			((GameView)GameViewManager.GameView).PickPlayer(this);
		}

		public void SetHighlighted()
		{
            IsHighlighted = true;
            RefreshSliceMaterial();
        }

		public void SetUnHighlighted()
		{
            IsHighlighted = false;
            RefreshSliceMaterial();
		}

		public void SetInRange()
		{
            IsInRange = true;
            RefreshSliceMaterial();
		}

		public void SetNotInRange()
		{
            // Leaving range also drops hover and the AvoidDamage highlight, then both visuals are
            // refreshed.
            IsInRange = false;
            IsHighlighted = false;
            IsMissedSymboleHighlighted = false;
            RefreshSliceMaterial();
		    RefreshSymboleHightlight();
        }

		public void SetMissedSymboleHighlighted()
		{
		    IsMissedSymboleHighlighted = true;
		    RefreshSymboleHightlight();
		}

		public void Init(Player player, Mesh mesh, int index)
		{
			// Refresh properties
            Player = player;
			// Player is updated on every call, but the block below runs only the first time.
			if (_isInitialized == false)
			{
				Index = index;

				// Display
				gameObject.SetActive(true);

				// Slice
				SliceMeshFilter.sharedMesh = mesh;
				SliceCollider.sharedMesh = mesh;
				SliceGlowMeshFilter.sharedMesh = mesh;

				// Character mesh
				if (CharacterAnchor.childCount == 0)
				{
					// The model is instantiated only when the anchor is empty, and the added
					// PlayerAnimationEvent gets a back reference to this slice.
					CharacterMesh = GameObject.Instantiate(Player.DataCharacter.Prefab).transform;
					CharacterMesh.SetParent(CharacterAnchor, worldPositionStays: false);
					PlayerAnimationEvent = CharacterMesh.gameObject.AddComponent<PlayerAnimationEvent>();
					PlayerAnimationEvent.PlayerUI = this;
					CharacterMesh.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off; // because we use shadow caster looking down

					Animator = CharacterMesh.GetComponent<Animator>();
					Animator.runtimeAnimatorController = ResourceManager.Instance.CharacterAnimatorController;
					// Seeding from the current millisecond, then picking a random start phase from
					// 0 to 1 and a speed from 0.3 to 1, gives each character its own idle phase
					// and pace.
					UnityEngine.Random.InitState(DateTime.Now.Millisecond);
					Animator.Play("StandardIdle", 0, UnityEngine.Random.Range(0f, 1f));
					Animator.SetFloat("Speed", UnityEngine.Random.Range(0.3f, 1f));
				}
				
				_isInitialized = true;	

				// Set rotation
				float anglePer1Player = 360f / GameplayManager.GameplayLogic.GameState.PlayerSeats.Count;
				// With 4 seats each slice spans 90°, so the mesh turns by 45° and seat 2 faces
				// 2*90+90 = 270° about Y.
				SliceMeshFilter.transform.localRotation = Quaternion.Euler(90, anglePer1Player / 2, 0);
				transform.localRotation = Quaternion.Euler(0, anglePer1Player * index + 90, 0);
				
				// Random props on the ground
				PropsOnGround.ForEach(p => p.sprite = ResourceManager.Instance.PropsOnGround.FindRandom());
				
				// Prepare position on slice objects
				PositionOnSliceObjects.ForEach(pos =>
				{
					pos.Update();
					// Each marker runs its Update once, after the rotation is set, and is then
					// disabled.
					pos.enabled = false; // disable Monobehaviour after
				});
				
				// Refresh
				Refresh(Player);
			}
		}

		public void Refresh(Player player)
		{
            // A dead player (Life 0) shows the tombstone instead of the model, while a living one
            // gets the Alive animation, which clears the Death flag and the hit stars.
            Player = player;
			// Material
			RefreshSliceMaterial();

			// Mesh
			if (Player.Life == 0)
			{
                CharacterMesh?.gameObject.SetActive(false);
				Tombstone.gameObject.SetActive(true);
			}
			else
			{
				CharacterMesh?.gameObject.SetActive(true);
				Tombstone.gameObject.SetActive(false);
				StartCoroutine(PlayAnimation(PlayerAnimation.Alive));
				this.StopParticles("HitStars");
			}

			// Jail
			if (Player.IsInJail == true && Jail.gameObject.activeSelf == false)
			{
               // Jail is shown or hidden only on a change of state, so repeated refreshes do not
               // replay the jail entry.
               StartCoroutine(ShowJail());
			}
			else if (Player.IsInJail == false && Jail.gameObject.activeSelf == true)
			{
				Jail.gameObject.SetActive(false);
			}
		}

        public void RefreshSliceMaterial(Player player = null)
        {
            if (player != null) Player = player;

			// Glow priority runs in order: in range and highlighted, then in range, then target
			// player, then main player; black means no glow.
			Color glowColor = Color.black;
			if (IsInRange && IsHighlighted)
			{
				glowColor = ResourceManager.Instance.SliceHighlightedColor;
			}
			else if (IsInRange)
			{
                glowColor = ResourceManager.Instance.SliceInRangeColor;
            }
			else if (Player.IsTargetPlayer)
            {
                glowColor = ResourceManager.Instance.SliceTargetPlayerColor;
            }
            else if (Player.IsMainPlayer)
            {
                glowColor = ResourceManager.Instance.SliceMainPlayerColor;
            }

		    if (glowColor != Color.black)
		    {
		        // Display mesh
		        SliceGlowRender.gameObject.SetActive(true);

		        // Create color property block
		        _propertyBlock = new MaterialPropertyBlock();
		        // A fresh block read from the renderer gives the tween the color currently shown.
		        SliceGlowRender.GetPropertyBlock(_propertyBlock);

                // From current color
                Color previousColor = GetColor();
		        // From a hidden glow (alpha 0), the tween starts at the new color's RGB with alpha
		        // 0, so it fades in rather than blending from the old hue.
		        if (previousColor.a == 0)
		        {
                    previousColor = new Color(glowColor.r, glowColor.g, glowColor.b, 0);
                }

                // To new color
                Color colorToAchieve = glowColor;

                // Transition
		        _sliceGlowTweener?.Kill();
		        // The running tween is killed first so that only one tween writes the color, and
		        // each change takes 0.3 s.
		        _sliceGlowTweener = DOTween.To(() => previousColor, x => SetColor(x), colorToAchieve, 0.3f);
            }
		    else
		    {
		        // Hide mesh
		        if (SliceGlowRender.gameObject.activeSelf == true)
		        {
                    // Create color property block
		            _propertyBlock = new MaterialPropertyBlock();
		            SliceGlowRender.GetPropertyBlock(_propertyBlock);

                    // From current color
                    Color previousColor = GetColor();

		            // To new color
		            Color colorToAchieve = new Color(previousColor.r, previousColor.g, previousColor.b, 0f);

		            // Transition
		            _sliceGlowTweener?.Kill();
		            // Hiding fades alpha to 0 over 0.3 s and deactivates the glow object on
		            // completion; an already inactive glow is left alone.
		            _sliceGlowTweener = DOTween.To(() => previousColor, x => SetColor(x), colorToAchieve, 0.3f)
		                                       .OnComplete(() => SliceGlowRender.gameObject.SetActive(false));
		        }
            }
        }

        /// <summary>
        /// Both helpers use the _propertyBlock that RefreshSliceMaterial created, and SetColor
        /// pushes it back to the renderer on each tween step.
        /// </summary>
        private Color GetColor()
        {
            return _propertyBlock.GetColor("_Color");
        }

        private void SetColor(Color color)
        {
            _propertyBlock.SetColor("_Color", color);
		    SliceGlowRender.SetPropertyBlock(_propertyBlock);
        }

        private void RefreshSymboleHightlight()
        {
            CardItems[SymboleCard.AvoidDamage].RefreshHighlight(IsMissedSymboleHighlighted);
        }
        
        /// <summary>
        /// Runs action after delay seconds on this component's coroutines, and a null action is
        /// skipped.
        /// </summary>
        public void Invoke(Action action, float delay)
        {
            StartCoroutine(InvokeAsync(action, delay));
        }
        
        private IEnumerator InvokeAsync(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action?.Invoke();
        }

        #region Animations

        public IEnumerator ShowJail()
        {
            yield return Jail.Show();
            yield return PlayAnimation(PlayerAnimation.JailEntering);
        }

        public IEnumerator ShowAbility()
        {
            yield return Ability.Show();
        }

		public IEnumerator PlayAnimation(PlayerAnimation playerAnimation)
		{
            // States held as bools (jail, death, alive) skip the trigger, while other values fire
            // a trigger named after the enum, so Animator parameters must match those names.
            bool playGenericTrigger = true;

            // Custom animation
            switch (playerAnimation)
            {
                case PlayerAnimation.Shoot:
                    // WeaponType is set to 1 for a rifle and 0 otherwise, read from the equipped
                    // weapon card, before the Shoot trigger fires.
                    Animator.SetInteger("WeaponType", Player.DataCardWeapon.GetBehaviourOfType<IsWeapon>().DataWeapon.IsRiffle ? 1 : 0);
                    break;
                case PlayerAnimation.JailEntering:
                    Animator.SetBool("Jail", true);
                    playGenericTrigger = false;
                    break;
                case PlayerAnimation.JailExiting:
                    Animator.SetBool("Jail", false);
                    playGenericTrigger = false;
                    break;
                case PlayerAnimation.Death:
                    Animator.SetBool(playerAnimation.ToString(), true);
                    playGenericTrigger = false;
                    break;
                case PlayerAnimation.Alive:
                    Animator.SetBool(PlayerAnimation.Death.ToString(), false);
                    playGenericTrigger = false;
                    PlayerAnimationEvent.StopParticles("HitStars");
                    break;
            }

		    // Trigger generic animation
            if (playGenericTrigger == true) Animator.SetTrigger(playerAnimation.ToString());

		    // Wait until clip end
            yield return WaitUntilAnimationFinished();
		}


		public void EquipWeapon(Transform weapon)
		{
			Transform bonGun = CharacterMesh.FindChildRecursively("BoneGun");
			// Every child tagged Weapon under BoneGun is hidden before the new weapon is parented
			// there, keeping its local transform, and shown.
			for (int i = 0; i < bonGun.childCount; i++)
			{
				Transform child = bonGun.GetChild(i);
				if (child.tag == "Weapon") child.gameObject.SetActive(false);
			}
			
			
			weapon.SetParent(bonGun, worldPositionStays: false);
			weapon.gameObject.SetActive(true);
		}
		#endregion

        public override string ToString()
        {
            return name + " - " + Player + " ";
        }
    }
}
