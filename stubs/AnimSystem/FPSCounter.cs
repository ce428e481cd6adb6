// Stand-in for MyUnityFrameWork's FPSCounter, an on-screen frame-rate readout: nothing is drawn, so Init does nothing.
public class FPSCounter
{
    public void Init() { }
}
