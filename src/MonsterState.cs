/*
 * Phases of the chasing monster, from the main menu to a timed-out run.
 */
public enum MonsterState
{
    mianMenu,
    ready,
    countDown,
    FirstNormal,
    Normal,
    BeforeMadRun,
    MadRun,
    stop,
    timeOut
}
