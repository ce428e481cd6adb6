/*
 * A player or game action recorded for replays and the tutorial.
 */
public enum OperaType
{
    Shoot,
    Shoot_left,
    Break,
    shrink,
    Extend,
    stay,
    swingLeft,
    swingRight,
    swingStop,
    resurgence,
    gameOver,
    playerDie
}
