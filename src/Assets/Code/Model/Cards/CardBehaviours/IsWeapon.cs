/*
 * Weapon behaviour linking a weapon data asset with an attack range value.
 */
namespace Assets.Code.Model.Cards.CardBehaviours
{
    public class IsWeapon : CardBehaviour
    {
        public DataWeapon DataWeapon;
        public int RangeAttack;
    }
}
