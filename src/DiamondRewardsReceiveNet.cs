/// <summary>
/// Listens for server messages registered under "28", parses the level and rank diamond awards, and
/// opens DiamondRewardsWindow with those two amounts.
/// </summary>
public class DiamondRewardsReceiveNet : NetWorkReceiveBase
{
    public DiamondRewardsReceiveNet()
    {
        Register("28");
    }
    protected override void ReceviceMessage(System.Collections.Generic.Dictionary<string, object> mes)
    {
        int levelDiamondNum = int.Parse(mes["levelAward"].ToString());
        int endlessDiamondNum = int.Parse(mes["rankAward"].ToString());
        UIManager.Instance.OpenWindow<DiamondRewardsWindow>(win =>
        {
            (win as DiamondRewardsWindow).Initialize(levelDiamondNum, endlessDiamondNum);
        });
    }
}
