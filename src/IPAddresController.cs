/*
 * Chooses game server endpoints. GetIP builds a static endpoint list on first use from either the
 * live or the test server config, or one fixed local endpoint, and then hands the endpoints out in
 * round-robin order. DownLoadserDataList separately downloads a server list file and parses
 * parallel lists of addresses and weights before running its callback. All state is static and
 * shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using GALMETOR;


public class IPAddresController
{
    static string hostAddresses = string.Empty;

    /// <summary>
    /// Filled once by CreatIpList or GetLocalIP and reused by every later GetIP call.
    /// </summary>
    static List<IPEndPoint> ipList = new List<IPEndPoint>();
    static List<int> weightList;

    /// <summary>
    /// Round-robin cursor: the index of the endpoint GetIP returns next.
    /// </summary>
    static int ipIndex = 0;

    /// <summary>
    /// Stay null until creatIpWeight has parsed a downloaded server list; entries at the same index
    /// belong together.
    /// </summary>
    public static List<string> IPs = null;
    public static List<int> weights = null;

    static string hostPort;

    static string serverListData = string.Empty;


    private static void CreatIpList(bool isTestServer)
    {
        // Clearing first means a rebuild replaces the list rather than appending to it.
        ipList.Clear();
        string[] ipStrArray = null;
        string[] ip_v6_StrArray=null;
        string[] weightStrArray = null;

        if (isTestServer == false)
        {
            Debug.Log("线上服务器");
            List<ServerURLConfig> serverURLConfigs = ConfigDataManager.GetConfig<ServerURLConfig>();

            ServerURLConfig ipv4ServerURLConfig = Utils.GetItemFromFieldValue<ServerURLConfig>(serverURLConfigs, "key", "gameServer_ipv4");
            ServerURLConfig ipv6ServerURLConfig = Utils.GetItemFromFieldValue<ServerURLConfig>(serverURLConfigs, "key", "gameServer_ipv6");
            ServerURLConfig hostSetting = Utils.GetItemFromFieldValue<ServerURLConfig>(serverURLConfigs, "key", "gameServer");

            hostAddresses = hostSetting.URL;
            hostPort = hostSetting.port;//域名解析出来添加到ip列表中的端口

            // Only the first '|'-separated address of each entry is used, each with its own
            // entry's port. The list is therefore IPv4 then IPv6, and a malformed address or port
            // throws.
            ipStrArray = ipv4ServerURLConfig.URL.Split('|');
            ip_v6_StrArray = ipv6ServerURLConfig.URL.Split('|');
            ipList.Add(new IPEndPoint(IPAddress.Parse(ipStrArray[0]), int.Parse(ipv4ServerURLConfig.port)));

            ipList.Add(new IPEndPoint(IPAddress.Parse(ip_v6_StrArray[0]), int.Parse(ipv6ServerURLConfig.port)));

            weightStrArray= ipv4ServerURLConfig.userName.Split('|');

        }
        else
        {
            Debug.Log("测试服务器");
            List<TestServerURLConfig> serverURLConfigs = ConfigDataManager.GetConfig<TestServerURLConfig>();

            TestServerURLConfig ipv4ServerURLConfig = Utils.GetItemFromFieldValue<TestServerURLConfig>(serverURLConfigs, "key", "gameServer_ipv4");
			TestServerURLConfig ipv6ServerURLConfig = Utils.GetItemFromFieldValue<TestServerURLConfig>(serverURLConfigs, "key", "gameServer_ipv6");
            TestServerURLConfig hostSetting = Utils.GetItemFromFieldValue<TestServerURLConfig>(serverURLConfigs, "key", "gameServer");

            // Same lookups as the live branch but from the test config, so the list again holds
            // the IPv4 endpoint first and the IPv6 endpoint second.
            hostAddresses = hostSetting.URL;
            hostPort = hostSetting.port;//域名解析出来添加到ip列表中的端口

            ipStrArray = ipv4ServerURLConfig.URL.Split('|');
            ip_v6_StrArray = ipv6ServerURLConfig.URL.Split('|');

            Debug.Log("v4[0] : " + ipStrArray[0] + " (ipv4.port :" + ipv4ServerURLConfig.port);

            ipList.Add(new IPEndPoint(IPAddress.Parse(ipStrArray[0]), int.Parse(ipv4ServerURLConfig.port)));

            ipList.Add(new IPEndPoint(IPAddress.Parse(ip_v6_StrArray[0]), int.Parse(ipv6ServerURLConfig.port)));

            weightStrArray = ipv4ServerURLConfig.userName.Split('|');
        }

        

        List<string> wlist = new List<string>(weightStrArray);
        weightList = new List<int>();
        for (int i = 0; i < wlist.Count; i++)
        {
            weightList.Add(int.Parse(wlist[i]));
        }

    }

    private static void GetHostAddresses()
    {

        try
        {
            IPAddress[] hostAddres = Dns.GetHostAddresses(hostAddresses);
            for (int i = 0; i < hostAddres.Length; i++)
            {
                ipList.Add(new IPEndPoint(hostAddres[i], int.Parse(hostPort)));
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("解析域名失败 :" + ex.ToString());
        }
    }

    /// <summary>
    /// 得到当前IP地址加端口
    /// </summary>
    public static IPEndPoint GetIP(IPEndPortType ctype)
    {
        // The type matters only while the list is empty; later calls with another type reuse the
        // list already built.
        if (ipList.Count <= 0)
        {
            switch (ctype)
            {
                case IPEndPortType.Auto:
                    // Auto uses the test server only when the PlayerPrefs value "UserTestServer"
                    // is 1.
                    CreatIpList(PlayerPrefs.GetInt("UserTestServer", 0) == 1);
                    break;
                case IPEndPortType.TestServer:
                    CreatIpList(true);
                    break;
                case IPEndPortType.LocalServer:
                    GetLocalIP();
                    break;
            }
        }
        // Wraps the cursor. With [v4, v6], successive calls return v4, v6, v4, v6 and so on.
        if (ipIndex >= ipList.Count)
        {
            ipIndex = 0;
        }
        IPEndPoint ip = ipList[ipIndex];

        ipIndex++;
        return ip;
    }
    private static void GetLocalIP()
    {
        Debug.Log("本地服务器");
        // Replaces the list with a single endpoint, so every GetIP returns it.
        ipList.Clear();
        ipList.Add(new IPEndPoint(IPAddress.Parse("203.0.113.10"), 23333));
    }


    /// <summary>
    /// Fitness Proportionate Selection
    /// </summary>
    private static int GetRWS(List<int> P)
    {
        List<float> Ps = new List<float>();
        float m = 0.0f;
        for (int i = 0; i < P.Count; i++)
        {
            m += P[i];
            if (P[i] < 0)
            {
                Debug.LogError(P[i]);
            }
        }
        for (int j = 0; j < P.Count; j++)
        {
            Ps.Add(P[j] / m);
        }
        float s = 0;
        float r1 = UnityEngine.Random.Range(0, 10001);
        float r = r1 / 10000.0f;
        for (int i = 0; i < Ps.Count; i++)
        {
            s = s + Ps[i];
            if (r <= s + 0.001f)
            {
                return i;
            }
        }
        // 如果因为误差算法退出循环，返回一个随机数
        Debug.Log("error RWS m: " + s + " r1: " + r);

        for (int i = 0; i < Ps.Count; i++)
        {
            Debug.Log(Ps[i]);
        }

        return UnityEngine.Random.Range(0, P.Count);
    }
    /// <summary>
    /// 加载serverList文件
    /// </summary>
    public static void DownLoadserDataList(CallBack callBack)
    {
        Debug.Log("DownLoadserDataList");

        List<ServerURLConfig> serverData = ConfigDataManager.GetConfig<ServerURLConfig>();
        // Always reads the live config for the list address, even when endpoints come from the
        // test config.
        ServerURLConfig configData = Utils.GetItemFromFieldValue<ServerURLConfig>(serverData, "key", "gameServerList");


        HTTPService.Instance.DownLoadFile_Rqueset(configData.URL, new CallBack<string>((data) =>
        {
            Debug.Log("serverListData " + serverListData);
            serverListData = data;
            // An empty response skips parsing and leaves IPs and weights as they were, but the
            // callback still runs.
            if (serverListData != string.Empty)
            {
                creatIpWeight(callBack);
            }
            else
            {
                callBack();
            }
        }));
    }

    /// <summary>
    /// Expects {"serverList":[{"IPaddress":..., "weight":...}]} with the weight as a numeric
    /// string. A different shape throws before the callback, so the callback then never runs. Each
    /// call replaces both lists.
    /// </summary>
    private static void creatIpWeight(CallBack callBack)
    {
        Debug.Log("creatIpWeight");
        IPs = new List<string>();
        weights = new List<int>();
        Dictionary<string, object> serverDatas = (Dictionary<string, object>)GALMETOR.MiniJSON.Json.Deserialize(serverListData);
        List<object> serverLists = (List<object>)serverDatas["serverList"];
        for (int i = 0; i < serverLists.Count; i++)
        {
            Dictionary<string, object> serverData = (Dictionary<string, object>)serverLists[i];
            IPs.Add((string)serverData["IPaddress"]);
            weights.Add(int.Parse((string)serverData["weight"]));
        }
        callBack();
    }
}
