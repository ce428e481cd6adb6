/// <summary>
/// Holds a player's ID, nickname, icon and time cost for one level.
/// </summary>
public class LevelHighScorePlayer  {

    public string id;
    public int levelID;
    public string nickName;
    public string headIcon;
    public int timeCost;

}
