/*
 * Plays a game-over poster for one player as a coroutine. Show fills in the name, character, role,
 * winner and killed frames, and the killer icon, then yields Animate. Animate unrolls the poster
 * to MaxSizeY, retracts the bottom strip and enables the winner or killed particles. Hide reverses
 * the unroll and deactivates the object after 0.5 s.
 */
using Assets.Code.Manager;
using Assets.Code.Model;
using DG.Tweening;
using I2.Loc;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPlayerPosterUI : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public LocalizationParamsManager PlayerNameLocalize;
        public LocalizationParamsManager CharacterNameLocalize;
        public RectTransform WinnerFrame;
        public RectTransform KilledFrame;
        public Image PosterImage;
        public Image PlayerRoleIcon;
        public Image CharacterIcon;
        public Image KillerCharacterIcon;
        public RectTransform KillerCharacterParent;
        public Image BottomPoster;
        public RectTransform Poster;

        public ParticleSystem ParticleSystemWinner;
        public ParticleSystem ParticleSystemKilled;
    }

    public UI ui;
    /// <summary>
    /// Target height of the unrolled poster; Animate grows sizeDelta.y from 0 to this value.
    /// </summary>
    public float MaxSizeY = 255.6f;
    public Color KilledPlayerColor;

    public IEnumerator Show(Player player, bool isWinner = false, Player killer = null)
    {
        gameObject.SetActive(true);

        // Bots get no player-name label; only their character name is shown.
        ui.PlayerNameLocalize.gameObject.SetActive(!player.IsBot);
        ui.PlayerNameLocalize.SetParameterValue("PLAYER_NAME", player.Name);
        ui.CharacterNameLocalize.SetParameterValue("CHARACTER_NAME", player.DataCharacter.Name);
        ui.CharacterIcon.sprite = player.DataCharacter.AvatarIcon;
        ui.PlayerRoleIcon.sprite = ResourceManager.Instance.PlayerRoleSprite[player.Role];
        ui.KillerCharacterParent.gameObject.SetActive(killer != null);
        // Both particle systems stay off here; Animate turns the matching one on once the poster
        // has unrolled.
        ui.ParticleSystemWinner.gameObject.SetActive(false);
        ui.ParticleSystemKilled.gameObject.SetActive(false);

        ui.KilledFrame.gameObject.SetActive(player.IsDead);
        ui.WinnerFrame.gameObject.SetActive(isWinner);

        if (player.IsDead)
        {
            // If no killer is given, the killer icon's sprite is set to null; its parent is
            // already hidden in that case.
            ui.KillerCharacterIcon.sprite = killer?.DataCharacter.AvatarIcon;
            ui.PosterImage.color = KilledPlayerColor;
            ui.CharacterIcon.color = KilledPlayerColor;
        }
        yield return Animate(player, isWinner, killer);
    }

    public IEnumerator Hide()
    {
        SoundManager.Instance.PlayUnrollingPoster();
        ui.Poster.DOSizeDelta(new Vector2(ui.Poster.sizeDelta.x, 0), 0.5f);
        float delay = 0f;
        // Reverses the reveal: the bottom strip grows back to 55 and fades in while the poster
        // rolls up. The delay of 0 makes both start at once.
        ui.BottomPoster.rectTransform.DOSizeDelta(new Vector2(ui.BottomPoster.rectTransform.sizeDelta.x, 55), 0.2f).SetDelay(delay);
        ui.BottomPoster.DOFade(1, 0.2f).SetDelay(delay);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    private IEnumerator Animate(Player player, bool isWinner, Player killer)
    {
        // Height is reset to 0 first, so the unroll always starts from fully collapsed even if a
        // previous poster was left open.
        ui.Poster.sizeDelta = new Vector2(ui.Poster.sizeDelta.x, 0);
        // Animation ouverture poster
        ui.Poster.DOSizeDelta(new Vector2(ui.Poster.sizeDelta.x, MaxSizeY), 0.5f);
        SoundManager.Instance.PlayUnrollingPoster();
        ui.BottomPoster.color = new Color(1, 1, 1, 0);
        yield return ui.BottomPoster.DOFade(1, 0.1f);
        // After 0.2 s the bottom strip shrinks to zero height and fades out, in step with the
        // poster reaching full height.
        float delay = 0.2f;
        ui.BottomPoster.rectTransform.DOSizeDelta(new Vector2(ui.BottomPoster.rectTransform.sizeDelta.x, 0), 0.2f).SetDelay(delay);
        ui.BottomPoster.DOFade(0, 0.2f).SetDelay(delay);
        yield return new WaitForSeconds(0.5f);
        ui.ParticleSystemWinner.gameObject.SetActive(isWinner);
        ui.ParticleSystemKilled.gameObject.SetActive(player.IsDead);
        if (player.IsDead)
        {
           // Dead players get an extra 0.6 s, so Show waits about 1.1 s in total for them and
           // about 0.5 s otherwise.
           yield return new WaitForSeconds(0.6f);
        }
    }
}
