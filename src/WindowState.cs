/*
 * Where a window is in its show/hide cycle.
 */
public enum WindowState
{
    Closed,
    Opening,
    ready,
    Closing
}
