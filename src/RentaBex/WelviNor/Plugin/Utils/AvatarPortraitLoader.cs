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
            Texture2D blank = Texture2D.whiteTexture;
            // The rect covers the whole texture, and the pivot sits at its centre.
            Sprite portrait = Sprite.Create(blank, new Rect(0, 0, blank.width, blank.height), new Vector2(0.5f, 0.5f));
            portrait.name = "avatar_" + player.w_w_w_id;
            target.sprite = portrait;
        }
    }
}
