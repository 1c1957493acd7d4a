/*
 * Receives named calls, such as Unity animation events on the same object, and forwards each one
 * to the linked PlayerUI. PlayerUI must be assigned, or every call throws.
 */
using Assets.Code.Model.UI;
using UnityEngine;

public class PlayerAnimationEvent : MonoBehaviour
{
    public PlayerUI PlayerUI;

    public void ContinueGame()
    {
        PlayerUI.ContinueGame();
    }

    public void StartParticles(string particlesName)
    {
        PlayerUI.StartParticles(particlesName);
    }

    public void StopParticles(string particlesName)
    {
        PlayerUI.StopParticles(particlesName);
    }

    public void PlaySound(string soundName)
    {
        PlayerUI.PlaySound(soundName);
    }

    public void PlayVoice(string soundName)
    {
        // Passes the player's character data along, so the voice line is chosen for that
        // character.
        PlayerUI.PlayVoice(PlayerUI.Player.DataCharacter, soundName);
    }

    public void Deactivate()
    {
        // Hides only the character mesh object; this component's own GameObject stays active.
        PlayerUI.CharacterMesh.gameObject.SetActive(false);
    }
}
