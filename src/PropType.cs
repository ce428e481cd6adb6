/*
 * Power-up kinds; the names are part of the prop_<name> prefab keys.
 */
public enum PropType
{
    None,
    BigPower,
    BigView,
    Invincible,
    Magnet,
    MoreCoin,
    Quickness,
    Shield,
    Shrink
}
