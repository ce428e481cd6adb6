// The server stand-in, started in-process on the ports of ServerURLConfig, through the client's own message classes.
extern alias GameServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GALMETOR;
using UnityEngine;
using Xunit;

public class GameServerTests : EngineTest, IDisposable
{
    readonly GameServer::GameServerHost server = new GameServer::GameServerHost(23333, 23334, 23380);

    public GameServerTests()
    {
        server.Start();
        UserData.IsLoginSucess = false;
        SignInWindow.isOpen = true; // no UI here: the player info leaves the daily sign-in window closed
        new GameObject("GameLogicManager").AddComponent<GameLogicManager>();
        NetworkManager.Instance.Initialize(IPEndPortType.Auto);
        Until(() => NetworkManager.Instance.networkState == NetworkState.Connected);
    }

    public void Dispose()
    {
        NetworkManager.Instance.CloseConnect();
        server.Stop();
        SignInWindow.isOpen = false;
    }

    [Fact]
    public void NewPlayerLogsInThenGetsPlayerInfo()
    {
        Login("YK_new");
        Assert.True(UserData.IsRegister);
        UserData.DiamondNumber = 0;
        bool got = false;
        NetworkManager.Instance.GetMessageController<LoginMessageNet>().GetPlayerInfo(() => got = true);
        Until(() => got);
        Assert.Equal("YK_new", UserData.ID);
        Assert.Equal(20, UserData.DiamondNumber);
    }

    [Fact]
    public void SpendBeyondTheBalanceIsRefused()
    {
        Login("YK_spend");
        Assert.False(BuyStamina(21));
        Assert.True(BuyStamina(20));
    }

    [Fact]
    public void TwoPvpPlayersAreMatchedAndGivenAResult()
    {
        Login("YK_pvp1");
        WireClient other = new WireClient();
        other.Ask(1, "ID", "YK_pvp2", "nickName", "Bob", "platform", "YK");
        Dictionary<string, object> matched = null, result = null;
        NetworkManager.Instance.GetMessageController<PVPMatchNet>().StartMatching(5, 1, mes => matched = mes);
        other.Send(35, "bet", 5, "SkinID", 2);
        Until(() => matched != null);
        Assert.Equal("YK_pvp2", Entries(matched, "matchData")[0]["ID"]);
        Assert.Equal("YK_pvp1", Entries(other.Wait("35"), "matchData")[0]["ID"]);
        other.Ask(38, "highScore", 300);
        GameRuntimeData.HighScore = 900;
        NetworkManager.Instance.GetMessageController<PVPMatchNet>().PVPComplete(mes => result = mes);
        Until(() => result != null);
        Assert.Equal(new[] { "YK_pvp1:9", "YK_pvp2:-5" }, Entries(result, "PVPInfo").Select(e => e["ID"] + ":" + e["AwardDiamond"]).OrderBy(e => e));
        Assert.Equal(GALMETOR.MiniJSON.Json.Serialize(result), GALMETOR.MiniJSON.Json.Serialize(other.Wait("38")));
        other.Close();
    }

    static List<Dictionary<string, object>> Entries(Dictionary<string, object> message, string key)
    {
        return ((List<object>)message[key]).Cast<Dictionary<string, object>>().ToList();
    }

    static void Login(string id)
    {
        Dictionary<string, object> login = new Dictionary<string, object> { { "ID", id }, { "nickName", "Zoë & co" }, { "platform", "YK" } };
        NetworkManager.Instance.GetMessageController<LoginMessageNet>().Login(login);
        Until(() => UserData.IsLoginSucess);
    }

    static bool BuyStamina(int cost)
    {
        bool? bought = null;
        NetworkManager.Instance.GetMessageController<StaminaChangeNet>().BuyStamina(5, cost, ok => bought = ok);
        Until(() => bought != null);
        return bought.Value;
    }

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            EngineHost.Step();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    /// <summary>A second player on the wire, framed and encrypted as NetWorkTool and NetworkManager do.</summary>
    class WireClient
    {
        readonly TcpClient client = new TcpClient("127.0.0.1", 23333);
        string pending = string.Empty;

        public Dictionary<string, object> Ask(int mc, params object[] pairs)
        {
            Send(mc, pairs);
            return Wait(mc.ToString());
        }

        public void Send(int mc, params object[] pairs)
        {
            Dictionary<string, object> message = new Dictionary<string, object> { { "MC", mc } };
            for (int i = 0; i < pairs.Length; i += 2) message[(string)pairs[i]] = pairs[i + 1];
            byte[] data = Encoding.UTF8.GetBytes(EncryptionService.Encrypt(GALMETOR.MiniJSON.Json.Serialize(message).Replace("&", "<SCP:AND>")) + "&");
            client.GetStream().Write(data, 0, data.Length);
        }

        public Dictionary<string, object> Wait(string mc)
        {
            byte[] buffer = new byte[65536];
            while (true)
            {
                int end = pending.IndexOf('&');
                if (end >= 0)
                {
                    string frame = WWW.UnEscapeURL(EncryptionService.Decrypt(pending.Substring(0, end))).Replace("<SCP:AND>", "&");
                    pending = pending.Substring(end + 1);
                    Dictionary<string, object> message = GALMETOR.MiniJSON.Json.Deserialize(frame) as Dictionary<string, object>;
                    if (message["MC"].ToString() == mc) return message;
                    continue;
                }
                pending += Encoding.UTF8.GetString(buffer, 0, client.GetStream().Read(buffer, 0, buffer.Length));
            }
        }

        public void Close()
        {
            client.Close();
        }
    }
}
