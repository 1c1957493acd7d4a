using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Code.Model;
using UnityEngine.EventSystems;
using TMPro;
using Assets.Code.View;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Assets.Code.Manager
{
    /// <summary>
    /// The layout also runs in the editor. The -500 order makes this Awake run before scripts with
    /// the default order, so the camera rects are set before they start.
    /// </summary>
    [ExecuteInEditMode]
    [DefaultExecutionOrder(-500)]
    public class ScreenRatioManager : SerializedMonoBehaviour
    {
        public Camera GameCamera;
        public Camera LobbyCamera;
        public Button ToggleButton;
        public RectTransform LobbyPanel;
        private float _previousScreenRatio;
        public float ToggleButtonWidth = 0.05F; //pourcentage de la taille de l'Ecran
        public Canvas CanvasLobby;
        public Image ToggleButtonArrow;

        private bool _isLobbyVisible = false;



        /// <summary>
        /// The layout is computed once here, from the screen ratio at startup.
        /// </summary>
        void Awake()
        {
            UpdateScreen();
        }

        private void UpdateScreen()
        {
            float gameRatio = 16f / 9f; // 1.7778
            float currentRatio = (float)Screen.width / Screen.height;
            // A screen less than 0.005 below 16:9 (down to about 1.7728) counts as full 16:9, so
            // the lobby stays open instead of becoming a toggle strip.
            float EchelonSize = 0.005f; //empeche le swipe de los quand on es proche du ratio de jeu

            // Recalculer la largeur du bouton toggle par rapport à la nouvelle largeurt totale
            float ToggleButtonWidthAdjusted = ToggleButtonWidth * (gameRatio / currentRatio);

            

            // Calculer les largeurs des caméras lorsquel'été est ouvert
            float LobbyCameraWidth = (8f / 9f / 2f) / currentRatio;

            bool ToggleDesactiver = false;

            //ouvrir le lobby 
            float gameCameraWidth = 1f;
            float lobbyCameraWidth = 0f;
  
            // On narrower screens the game keeps the full width and only the toggle strip of the
            // lobby camera shows at the right edge.
            if (currentRatio < (gameRatio) - EchelonSize) //Swipe entre jeu ouvert et jeu fermé
            {
                gameCameraWidth = 1;
                lobbyCameraWidth = ToggleButtonWidthAdjusted;
  
            }
            else
            {
                lobbyCameraWidth = ToggleButtonWidthAdjusted + (LobbyCameraWidth);
                gameCameraWidth = 1 - (LobbyCameraWidth);

                // On wide screens the lobby stays open permanently, so the toggle button is
                // hidden.
                ToggleDesactiver = true;
            }

            ToggleButton.gameObject.SetActive(!ToggleDesactiver);

            // Calculer les rectangles de la caméra du jeu et de la caméra du lobby
            GameCamera.rect = new Rect(0f, 0f, gameCameraWidth, 1f);
            // x = 1 - width keeps the lobby camera anchored to the right edge.
            LobbyCamera.rect = new Rect(1-lobbyCameraWidth, 0f, lobbyCameraWidth, 1f);
        }


        /// <summary>
        /// These width formulas must match UpdateScreen, or the tween starts and ends at a
        /// different width than the static layout.
        /// </summary>
        public void ToggleLobby()
        {
            _isLobbyVisible = !_isLobbyVisible;

            
            //transition
            float currentRatio = (float)Screen.width / Screen.height;
            // endAlpha stays 0 when closing, so the background fades out.
            float startAnim = 0, endAnim = 0, endAlpha = 0;
            
            float ToggleButtonWidthAdjusted = ToggleButtonWidth * (16f / 9f / currentRatio);

            float LobbyCameraWidth = (8f / 9f / 2f) / currentRatio;

            if (_isLobbyVisible)
            {
                startAnim = ToggleButtonWidthAdjusted;
                endAnim = LobbyCameraWidth + ToggleButtonWidthAdjusted;
                endAlpha = 1;

                ((GameView)GameViewManager.GameView).ui.SemiTransparentBackgroundCanvasGroup.gameObject.SetActive(true);
            }
            else
            {
                startAnim = LobbyCameraWidth + ToggleButtonWidthAdjusted;
                endAnim = ToggleButtonWidthAdjusted;
            }
            

           // Déplacer la caméra du lobby pour l'animation
            GameView gameView = (GameView)GameViewManager.GameView;
            // The viewport width is tweened over 1 s, while the right edge stays at 1.
            DOTween.To(
                        x =>
                        {
                            LobbyCamera.rect = new Rect(1 - x, 0f, x, 1f);
                        }
                        ,
                        startAnim, endAnim, 1f);
            gameView.ui.SemiTransparentBackgroundCanvasGroup.DOFade(endAlpha, 0.5f).OnComplete(() => {
                ((GameView)GameViewManager.GameView).ui.SemiTransparentBackgroundCanvasGroup.gameObject.SetActive(_isLobbyVisible);
            }); 

            //block un peu le felch butto, resactive a la fin du tweening
            ToggleButton.interactable = false;

            //rotation du btn
            ToggleButtonArrow.transform.DOLocalRotate(new Vector3(0, 0, ToggleButtonArrow.transform.localRotation.eulerAngles.z + 180), 0.3f).SetDelay(0.8f).SetEase(Ease.OutBack).OnComplete
                        (() => {
                            // The button comes back only after the arrow turn ends: 0.8 s delay +
                            // 0.3 s = 1.1 s. That is after both the 1 s slide and the 0.5 s fade,
                            // so a second toggle cannot start mid-animation.
                            ToggleButton.interactable = true; 
                        });
        }
    }

}
