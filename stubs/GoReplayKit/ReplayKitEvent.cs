// Stand-in for GoReplayKit's ReplayKitEvent: the screen-recording events the game sends through GlobalEvent.
// No recorder listens to them here.
namespace GoReplayKit
{
    public enum ReplayKitEvent
    {
        Init,
        StopAndPlay
    }
}
