/*
 * The game server stand-in's record of one player, kept by GameRules (in its file when it has one).
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;

public class PlayerRecord
{
    public string ID;
    public string nickName = string.Empty;
    public string headIcon = "0";
    public string registerDate;
    public int diamonds;
    public int coins;
    public int stamina;
    public int highScore;
    /// <summary>From a login until a logout (MC 25); a dropped connection leaves it set.</summary>
    public bool loggedIn;
    public string signDate = string.Empty;
    public string shareDate = string.Empty;
    public string rewardDate = string.Empty;
    public List<int> skins = new List<int> { 0 };
    public List<int> trails = new List<int> { 0 };
    public List<int> headIcons = new List<int> { 0 };
    /// <summary>Key: map type (0 forest, 1 Hallowmas) and level id, as "0:3".</summary>
    public Dictionary<string, LevelRecord> levels = new Dictionary<string, LevelRecord>();
    /// <summary>Replays sent with MC 18, by their gameModel.</summary>
    public Dictionary<string, JsonObject> replays = new Dictionary<string, JsonObject>();

    /// <summary>Takes the amount off the balance, or refuses when it is beyond the balance.</summary>
    public bool Spend(int amount, bool inDiamonds = true)
    {
        if (amount < 0 || amount > (inDiamonds ? diamonds : coins)) return false;
        if (inDiamonds) diamonds -= amount; else coins -= amount;
        return true;
    }

    public class LevelRecord
    {
        public int missionID;
        public int star;
        public int timeCost;
    }
}
