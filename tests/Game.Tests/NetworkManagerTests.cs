// NetworkManager: incoming messages handed to the registered controllers.
using System.Collections.Generic;
using GALMETOR;
using UnityEngine;
using Xunit;

public class NetworkManagerTests : EngineTest
{
    class Counter : NetWorkReceiveBase
    {
        public int count;
        /// <summary>
        /// Both counters register for message code 38, and only their control type differs.
        /// </summary>
        public Counter(NetworkMessageControlType type) { Register("38"); messageControlType = type; }
        protected override void ReceviceMessage(Dictionary<string, object> mes) { count++; }
    }

    [Fact]
    public void ASingleControllerTakesOneMessageAndTheNextControllerStillSeesIt()
    {
        // Two messages with MC 38 are queued and the loop runs for 0.1 s. The Send_Receive
        // controller counts one and the Receive controller counts both, so the first controller
        // taking a message doesn't hide it from the next.
        Counter single = new Counter(NetworkMessageControlType.Send_Receive), always = new Counter(NetworkMessageControlType.Receive);
        NetworkManager.Instance.RegisterMessageController(single);
        NetworkManager.Instance.RegisterMessageController(always);
        NetworkManager.Instance.AddMessage(new Dictionary<string, object> { { "MC", 38 } });
        NetworkManager.Instance.AddMessage(new Dictionary<string, object> { { "MC", 38 } });
        EngineHost.Run(0.1f);
        Assert.Equal(1, single.count);
        Assert.Equal(2, always.count);
    }
}
