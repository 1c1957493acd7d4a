/// <summary>
/// Animations a player's avatar can play, from idle and shooting to jail, healing, death and
/// victory.
/// </summary>
public enum PlayerAnimation
{
    Idle,
    Shoot,
    Missed,
    Fail,
    Success,
    JailEntering,
    JailExiting,
    Heal,
    Hit,
    Death,
    Win,
    EquipWeapon,
    Aggressive,
    Damage,
    Alive,
}
