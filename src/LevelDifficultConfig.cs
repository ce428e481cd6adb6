/// <summary>
/// Data row linking a difficulty key to a reached level number.
/// </summary>
public class LevelDifficultConfig : ConfigDataBase
{
    public int toLevel;//到达关卡编号
    public int key;
    public string describe;
}
