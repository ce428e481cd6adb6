/*
 * Sends an end-of-run settlement to the server with message code 3. One overload reads the figures
 * from GameRuntimeData, and the other takes them as arguments and also sends madRunAward. The
 * reply goes straight to the base handler with no local processing.
 */
using System.Collections.Generic;

public class GameSettlementNet : NetWorkSendReceiveBase
{
	public GameSettlementNet ()
	{
	}
	
    /// <summary>
    /// 发送游戏结算数据
    /// </summary>

    public void SendGameSettlementToServer()
    {
        // Values are read at call time, so GameRuntimeData must already hold the finished run's
        // totals.
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 3);
        message.Add("timeCost", GameRuntimeData.TimeCost);
        message.Add("maxDistance", GameRuntimeData.MaxDistance);
        message.Add("highScore", GameRuntimeData.HighScore);
        message.Add("getCoinNum", GameRuntimeData.GetCoinNum);
        message.Add("getDiamondNum",GameRuntimeData.GetDiamondNum);
        SendMessage(message, false);
    }
    
    public void SendGameSettlementToServer(float timeCost,float maxDistance,int highScore,int getCoinNum, int getDiamondNum, int madRunAward)
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 3);
        message.Add("timeCost", timeCost);
        message.Add("maxDistance", maxDistance);
        message.Add("highScore", highScore);
        message.Add("getCoinNum",getCoinNum);
        message.Add("getDiamondNum",getDiamondNum);
        // Only this overload sends madRunAward; the parameterless one leaves the key out.
        message.Add("madRunAward",madRunAward);
        SendMessage(message, false);
    }
    
    protected override void ReceviceMessage(System.Collections.Generic.Dictionary<string, object> mes)
    {
        base.ReceviceMessage(mes);
    }
	
}
