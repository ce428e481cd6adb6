/*
 * Checks the static event bus: a handler receives the dispatched arguments only for the exact enum
 * value it was added under and stops after removal, while a use-once registration fires one time
 * and a normal one keeps firing.
 */
using Xunit;

public class GlobalEventTests
{
    [Fact]
    public void DispatchReachesHandlersOfThatEnumValueUntilRemoved()
    {
        object[] got = null;
        EventHandle handle = args => got = args;
        GlobalEvent.AddEvent(EventEnum.LoginSucess, handle);
        // Dispatching a value from another enum must not reach the LoginSucess handler.
        GlobalEvent.DispatchEvent(NetworkEvent.ConnectSuccess, "other enum, same number");
        Assert.Null(got);
        GlobalEvent.DispatchEvent(EventEnum.LoginSucess, 1, "a");
        Assert.Equal(new object[] { 1, "a" }, got);
        got = null;
        GlobalEvent.RemoveEvent(EventEnum.LoginSucess, handle);
        GlobalEvent.DispatchEvent(EventEnum.LoginSucess, 2);
        Assert.Null(got);
    }

    [Fact]
    public void UseOnceHandlerRunsOnlyOnTheFirstDispatch()
    {
        int once = 0, always = 0;
        GlobalEvent.AddEvent(EventEnum.ShareSuccess, args => once++, true);
        GlobalEvent.AddEvent(EventEnum.ShareSuccess, args => always++);
        GlobalEvent.DispatchEvent(EventEnum.ShareSuccess);
        GlobalEvent.DispatchEvent(EventEnum.ShareSuccess);
        Assert.Equal(1, once);
        Assert.Equal(2, always);
    }
}
