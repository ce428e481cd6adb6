/*
 * Unlockable player parts; the names equal the playerPartType strings of the config tables.
 */
public enum PlayerPartType
{
    HeadIcon,
    RoleSkin,
    TrailEffect
}
