using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.WelviNor.Plugin.Utils
{
    /// <summary>Puts a player's avatar portrait into an image.</summary>
    public static class AvatarPortraitLoader
    {
        public static void LoadPlayerAvatar(com.zenmerix.Player player, Image target)
        {
            if (player == null || target == null)
                return;
            // No avatar art ships with the game: the portrait is a blank placeholder named after the account.
            target.sprite = new Sprite { name = "avatar_" + player.w_w_w_id };
        }
    }
}
