/// <summary>
/// Generic data row mapping a string key to an integer value.
/// </summary>
public class GameValueConfig : ConfigDataBase
{
    public string key;
    public int value;
    public string description;
}
