/*
 * Keeps a single static TCP socket to the game server and turns its byte stream into text
 * messages. A connect call stores the endpoint and opens the socket asynchronously.
 * connectedCallback reports the result through ConnetResultCallBack and, on success, starts a
 * receive loop that re-arms itself after every read. Incoming chunks are buffered by dealMessage
 * until a chunk ends with the '&' delimiter, and each complete message then goes to
 * ReceiveCallBack. Outgoing text gets the same delimiter, either sent blocking or with one
 * asynchronous send in flight at a time. The server address comes from a config default or from a
 * weighted random pick over a downloaded list.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Net;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using GALMETOR;

class NetWorkTool
{

    /// <summary>
    /// Holds the most recently decoded chunk only; whole messages are assembled in tempCacheString.
    /// </summary>
    static string stringData = string.Empty;
    /// <summary>
    /// A 1 MiB receive buffer reused by every BeginReceive, so only the first recv bytes of each
    /// completed read are valid.
    /// </summary>
    private static byte[] readData = new byte[1048576];
    private static Socket mSocket;
    /// <summary>
    /// Set true once EndConnect succeeds, and set false by Close and by send failures.
    /// </summary>
    public static bool isConnect = false;

    /// <summary>
    /// Called once per complete message, and also with the text "BreakConnect" when a blocking send
    /// throws.
    /// </summary>
    public static CallBack<string> ReceiveCallBack = null;
    /// <summary>
    /// Receives Connected or FaildToConnect, always on a pool thread when the result comes from the
    /// connect callback.
    /// </summary>
    public static CallBack<NetworkState> ConnetResultCallBack = null;

    public static string mIPaddress = string.Empty;
    public static int mPort = 0;
    public static IPEndPoint mIPEndPoint = null;

    // 构造函数
    public NetWorkTool() {
    }

    // 连接方式 1
    public static void Connect(string ipAdress, int port) {
        mIPaddress = ipAdress;
        mPort = port;
        // IPAddress.Parse runs outside requestConnect's try, so a malformed address throws to the
        // caller instead of reporting FaildToConnect.
        mIPEndPoint = new IPEndPoint(IPAddress.Parse(mIPaddress), port);
        requestConnect();
    }

    // 连接方式2
    public static void Connect(IPEndPoint ipe) { 
        mIPEndPoint = ipe;
        mIPaddress = ipe.Address.ToString ();
        mPort = ipe.Port;
        requestConnect();
    }

	// 关闭連接
	public static void Close()
	{
        // Cleared before closing so the flag already reads false while the socket shuts down.
        isConnect = false;
        if (mSocket != null)
        {
            // A zero timeout closes at once and drops any unsent data; nulling the field makes
            // sendMessage and sendMessageAsync return false afterwards.
            mSocket.Close(0);
            mSocket = null;
        }
	}

    // 發送請求連接
    private static void requestConnect() {

        try {
            Debug.Log("ip: " + mIPEndPoint.ToString() + " Socket.SupportsIPv4: " + Socket.SupportsIPv4);
            // Uses the endpoint's address family, so the same code opens IPv4 or IPv6 sockets.
            mSocket = new Socket(mIPEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // Returns at once; connectedCallback runs later on a thread-pool thread and gets the
            // socket back through AsyncState.
            mSocket.BeginConnect(mIPEndPoint, new AsyncCallback(connectedCallback), mSocket);
        } catch (Exception e) {
            // Only failures thrown while creating the socket or starting the connect are reported
            // here; a refused connection is reported from connectedCallback.
            if (ConnetResultCallBack != null) {
                ConnetResultCallBack (NetworkState.FaildToConnect);
            }
            UnityEngine.Debug.LogError(e.ToString());
        }
    }

    private static object lockObj_IsConnectSuccess = new object();

    // 连接回调
    private static void connectedCallback(IAsyncResult iar) {

        // The lock makes sure two connect completions never report their results at the same time.
        lock (lockObj_IsConnectSuccess) 
        {
            Socket client = (Socket)iar.AsyncState;

            try {
                // EndConnect rethrows any connection error, which sends control to the catch and a
                // FaildToConnect report.
                client.EndConnect(iar);
                isConnect = true;
                if (ConnetResultCallBack != null) {
                    ConnetResultCallBack(NetworkState.Connected);
                }
                // The receive loop starts only after a successful connect, so handlers never see
                // data before Connected is reported.
                startReceive();
            } catch (System.Exception e) {
                UnityEngine.Debug.LogError(e);
                if (ConnetResultCallBack != null) {
                    ConnetResultCallBack(NetworkState.FaildToConnect);
                }
                isConnect = false;
            }
        }
    }

    private static void startReceive() {
        // Reads into the shared buffer from offset 0 each time, so a chunk must be decoded before
        // the next read is issued.
        mSocket.BeginReceive(readData, 0, readData.Length, SocketFlags.None, new AsyncCallback(endReceive), mSocket);
    }

    private static void endReceive(IAsyncResult iar) {

        Socket client = (Socket)iar.AsyncState;
        // A return of 0 means the peer closed; the reading ends there, and the next send finds the break.
        int recv;
        // Unity only logs what a socket callback throws (a socket closed by Close); .NET would end the process.
        try { recv = client.EndReceive(iar); } catch (Exception e) { Debug.LogError(e); return; }
        if (recv == 0) return;
        if (recv > 0) {
            stringData = Encoding.UTF8.GetString(readData, 0, recv);
            if (ReceiveCallBack != null) {
                // Chunks are dropped rather than buffered while no ReceiveCallBack is set.
                dealMessage(stringData);
            }
        }
        try { startReceive(); } catch (Exception e) { Debug.LogError(e); }
    }

    public static bool sendMessage(string str) //发消息
    {
        try
        {
            if (mSocket == null)
            {
                return false;
            }
            // '&' marks the end of each message on the wire; NetworkManager escapes any literal
            // '&' in the payload before it reaches here.
            byte[] sendData = Encoding.UTF8.GetBytes((str + "&"));
            int len = mSocket.Send(sendData);
            // Send blocks until the data is handed to the socket; fewer than one byte written
            // counts as a lost connection.
            if (len < 1)
            {
                isConnect = false;
                return false;
            }
        }
        catch (Exception e)
        {
            isConnect = false;
            Debug.LogError(e);
            // The "BreakConnect" text is passed to the same handler as real messages, and
            // NetworkManager recognises it by value.
            ReceiveCallBack("BreakConnect");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Allows only one BeginSend in flight; it is set false while a send runs and set true again in
    /// SendCallBack or when BeginSend throws.
    /// </summary>
    private static bool isCanAnyncSend = true;

    public static bool sendMessageAsync(string str, CallBack<bool> callBack)
    {
        // A busy sender returns false without invoking the callback, so the caller has to try the
        // same message again later.
        if (!isCanAnyncSend)
        {
            return false;
        }
        try
        {
            if (mSocket == null)
            {
                return false;
            }
            isCanAnyncSend = false;
            // Only one callback slot exists, which is why the busy flag above has to stop a second
            // send from overwriting it.
            callbackStaticTmp = callBack;
            byte[] sendData = Encoding.UTF8.GetBytes((str + "&"));
            mSocket.BeginSend(sendData, 0, sendData.Length, SocketFlags.None, new AsyncCallback(SendCallBack), mSocket);
        }
        catch (Exception e)
        {
            isCanAnyncSend = true;
            isConnect = false;
            Debug.LogError(e);
            if (callBack != null)
            {
                callBack(false);
            }
            return false;
        }

        return true;
    }

    private static CallBack<bool> callbackStaticTmp;
    public static void SendCallBack(IAsyncResult ar)
    {
        // The flag is released before EndSend, so a caller reacting to the callback can start the
        // next send at once.
        isCanAnyncSend = true;
        SocketError sr;
        // The overload with an out SocketError reports socket failures through sr instead of
        // throwing. The send's own socket is ended (Close may have nulled mSocket meanwhile), and a
        // socket closed by Close throws, which Unity only logs; .NET would end the process.
        try { ((Socket)ar.AsyncState).EndSend(ar, out sr); } catch (Exception e) { Debug.LogError(e); return; }
        if (sr == SocketError.Success)
        {
            if (callbackStaticTmp != null)
            {
                callbackStaticTmp(true);
            }
        }
        else
        {
            Debug.LogError("Send Result : " + sr);
            if (callbackStaticTmp != null)
            {
                callbackStaticTmp(false);
            }
        }        
    }

    /// <summary>
    /// Collects chunks until one ends with '&amp;'. For example, "a&amp;b" followed by "c&amp;"
    /// builds "a&amp;bc&amp;", which splits into "a", "bc" and an empty piece, and the handler gets
    /// "a" and then "bc".
    /// </summary>
    private static string tempCacheString = string.Empty;
    public static void dealMessage(string s)
    {
        tempCacheString += s;

        // A chunk with no trailing delimiter is only buffered, because its last message may
        // continue in the next read.
        if (s.Substring(s.Length - 1, 1) != "&")
        {
            return;
        }

        string[] sA = tempCacheString.Split('&');

        try
        {
            for (int i = 0; i < sA.Length; i++)
            {
                // Skips the empty piece that always follows the trailing '&', and the empty pieces
                // made by doubled delimiters.
                if (sA[i] != string.Empty)
                {
                    ReceiveCallBack(sA[i]);
                }
            }
        }
        catch (Exception e)
        {
            // An exception in one handler call ends the loop, so the messages after it in the same
            // batch are not delivered.
            Debug.LogError(e);
        }

        // The buffer is cleared only after a delimited batch, including when a handler threw.
        tempCacheString = string.Empty;
    }

    // 获取服务器IP地址
    public static List<string> IPs = null;
    /// <summary>
    /// Parallel to IPs: weights[i] is the relative chance of picking IPs[i].
    /// </summary>
    public static List<int> weights = null;

    public static string GetServerIP()
    {
        // IPs stays null until creatIpWeight has run, and until then the configured
        // defaultGameServer URL is used.
        if (IPs == null)
        {
			List<ServerURLConfig> urlConfigList = ConfigDataManager.GetConfig<ServerURLConfig>();
			ServerURLConfig defaultGameServerURL = Utils.GetItemFromFieldValue<ServerURLConfig>(urlConfigList, "key", "defaultGameServer");
            Debug.Log("defaultGameServer: " + defaultGameServerURL.URL);
			return defaultGameServerURL.URL;
        }
        else
        {
            // Picks an index with GetRWS, so the address is chosen at random in proportion to its
            // weight on every call.
            string ip = IPs[GetRWS(weights)];
            Debug.Log("ip: " + ip);
            return ip;
        }
    }

    private static string serverListData = string.Empty;
    public static void DownLoadserDataList(CallBack callBack)
    {
        Debug.Log("DownLoadserDataList");

        List<ServerURLConfig> urlConfigList = ConfigDataManager.GetConfig<ServerURLConfig>();
        ServerURLConfig downLoadserDataListURL = Utils.GetItemFromFieldValue<ServerURLConfig>(urlConfigList, "key", "gameServerList");

        HTTPService.Instance.DownLoadFile_Rqueset(downLoadserDataListURL.URL,
            (string data) =>  {
                Debug.Log("serverListData " + serverListData);
                serverListData = data;
                // An empty download leaves IPs null, so GetServerIP keeps using the config
                // default; the callback runs in both cases.
                if (serverListData != string.Empty)
                {
                    creatIpWeight(callBack);
                }
                else
                {
                    callBack();
                }
        });
    }

    static void creatIpWeight(CallBack callBack)
    {
        Debug.Log("creatIpWeight");
        IPs = new List<string>();
        weights = new List<int>();
        // Expects {"serverList":[{"IPaddress":…,"weight":…}]} with weight stored as a JSON string,
        // because it is cast to string before int.Parse.
        var dict = (Dictionary<string, object>)GALMETOR.MiniJSON.Json.Deserialize(serverListData);
        List<object> objectList = (List<object>)dict["serverList"];

        for(int i = 0;i<objectList.Count;i++)
        {
            Dictionary<string, object> e = (Dictionary<string, object>)objectList[i];
            IPs.Add((string)e["IPaddress"]);
            weights.Add(int.Parse((string)e["weight"]));
        }
        callBack();
    }

    /// <summary>
    /// Roulette-wheel selection: each weight is turned into a share of the total, and the index is
    /// returned where the running sum of shares first reaches a random r in [0,1].
    /// </summary>
    static int GetRWS(List<int> P)
    {
        List<float> m_P = new List<float>();
        float sum = 0.0f;
        for (int i = 0; i < P.Count; i++)
        {
            sum += P[i];
            // Negative weights are only logged, and they still count in the sum and shares.
            if (P[i] < 0)
            {
                Debug.LogError(P[i]);
            }
        }
        for (int i = 0; i < P.Count; i++)
        {
            m_P.Add(P[i] / sum);
        }
        float m = 0;
        // The int overload of Random.Range excludes its upper bound, so r1 is 0 to 10000 and r
        // falls in [0,1] in steps of 0.0001.
        float r1 = UnityEngine.Random.Range(0, 10000 + 1);
        float r = r1 / 10000;

        for (int i = 0; i < m_P.Count; i++)
        {
            m += m_P[i];
            // The 0.001 margin covers float rounding of the running sum. For weights [1,3] the
            // shares are 0.25 and 0.75; r=0.5 fails at 0.251 and passes at 1.001, which returns 1.
            if (r <= m + 0.001f)
            {
                return i;
            }
        }
        Debug.Log("error RWS m: " + m + " r1: " + r);
        for (int i = 0; i < m_P.Count; i++)
        {
            Debug.Log(m_P[i]);
        }

        // Reached only when no running sum passed r, for example when all weights are 0 and every
        // share is NaN; the index is then picked uniformly.
        return UnityEngine.Random.Range(0, P.Count);
    }

}
