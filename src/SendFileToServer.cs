/// <summary>
/// Holds an empty constructor and an empty static SendFile method.
/// </summary>
public class SendFileToServer
{
    public SendFileToServer()
    {
    }

    public static void SendFile()
    {
    }
}
