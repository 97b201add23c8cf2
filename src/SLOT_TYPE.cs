/// <summary>
/// What a slot of the lucky wheel pays.
/// </summary>
public enum SLOT_TYPE
{
    COIN,
    WEAPON,
    HAT,
    PROTECTCHARM
}
