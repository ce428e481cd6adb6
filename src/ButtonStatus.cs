/*
 * How an on-screen control button behaves while the tutorial drives it.
 */
public enum ButtonStatus
{
    Press,
    Flicker,
    CanClick,
    NullOperation
}
