/*
 * How an animation player starts: Time plays it by itself when it starts or is enabled, Trigger only when code
 * calls Play.
 */
public enum TriggerMethod
{
    Time,
    Trigger
}
