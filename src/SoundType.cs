/*
 * Sound channels of AudioManager; each name is also the name of its clip list under Audios/Json.
 */
public enum SoundType
{
    Music,
    SFX
}
