/*
 * An event raised on another thread, kept until the main thread dispatches it through GlobalEvent.
 */
using System;

public class TheadEvent
{
    public Enum type;
    public object[] args;
}
