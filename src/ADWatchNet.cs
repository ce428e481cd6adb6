/*
 * Reports a finished ad to the server with message code 43. When the reply arrives, it tells the
 * stored callback whether the ad succeeded and how many diamonds it awarded.
 */
using System.Collections.Generic;

public class ADWatchNet : NetWorkSendReceiveBase
{
   private CallBack< bool, int > callBack;

   /// <summary>
   /// 广告观看完成
   /// </summary>
   public void AdFinished( CallBack< bool, int > callBack )
   {
       Dictionary< string, object > mes = new Dictionary< string, object >();
       mes.Add( "MC", 43 );
       SendMessage( mes );
       this.callBack = callBack;
   }

   protected override void ReceviceMessage( Dictionary< string, object > mes )
   {
        // A Code of "0" means success, and AwardDiamond is parsed and passed on; any other code
        // gives the callback false and -1.
        if (mes["Code"].ToString() == "0")
        {
            int gem = int.Parse(mes["AwardDiamond"].ToString());
            callBack.Invoke(true, gem);
        }
        else
        {
            callBack.Invoke(false, -1);
        }

   }
}
