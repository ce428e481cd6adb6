/*
 * Which way the player pushes the swing on the rope.
 */
public enum lineForceDir
{
    stop,
    left,
    right
}
