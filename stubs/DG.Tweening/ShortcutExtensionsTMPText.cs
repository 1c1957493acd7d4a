// Stand-in for DOTween Pro's TextMesh Pro shortcuts: the fade tween on TMP_Text.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this TMP_Text target, float endValue, float duration)
        {
            return Tweens.FadeTween(() => target.color, x => target.color = x, endValue, duration, target);
        }
    }
}
