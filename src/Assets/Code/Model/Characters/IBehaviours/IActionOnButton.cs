/*
 * Small character capability interfaces: extra scope, extra distance, and a button-triggered
 * ability whose availability ShowButton decides.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Code.Model.Characters.IBehaviours
{
    internal interface IExtendScope
    {
        int ExtraScope { get; }
    }

    internal interface IExtendDistance
    {
        int ExtraDistance { get; }
    }

    public interface IActionOnButton
    {
        bool ShowButton(Player player);

        IEnumerator ApplyAbility(Player player);
    }
}
