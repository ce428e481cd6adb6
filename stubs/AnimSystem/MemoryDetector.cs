// Stand-in for MyUnityFrameWork's MemoryDetector, an on-screen memory readout: nothing is drawn, so Init does nothing.
public class MemoryDetector
{
    public void Init() { }
}
