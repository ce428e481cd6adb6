/*
 * Drives the server link from the Unity main loop on top of NetWorkTool's static socket.
 * Initialize hooks the socket callbacks, builds a reconnect timer and starts an automatic connect.
 * Outgoing dictionaries are serialized, escaped, encrypted and queued; Update sends the head of
 * the queue and removes it only after the send succeeds. Incoming text arrives on the socket
 * thread through ReceveMessage, is decrypted and parsed into a locked queue, and Update hands one
 * message per frame to every registered controller whose CompareMessage matches. A failed connect
 * or send starts the repeating timer, which keeps calling AutoConnect until a connect succeeds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;


namespace GALMETOR
{
    public class NetworkManager : MonoBehaviour
    {
        /// <summary>
        /// Read by Update to decide whether to send; the connect callback, send failures and the
        /// "BreakConnect" text all change it.
        /// </summary>
        public NetworkState networkState = NetworkState.NoConnected;
        private List<NetWorkMessageControllBase> registerList = new List<NetWorkMessageControllBase>();
        /// <summary>
        /// Holds messages that are already escaped and encrypted; the head stays queued until its
        /// send is confirmed.
        /// </summary>
        private Queue<string> sendMessageQueue = new Queue<string>(); //发送消息队列
        /// <summary>
        /// The send callback changes sendMessageQueue on a pool thread, so every change to it is under
        /// this lock.
        /// </summary>
        private object sendMessageQueueLock = new object();
        /// <summary>
        /// Filled on the socket thread and drained on the main thread, so every access is under a
        /// lock on the queue itself.
        /// </summary>
        private Queue<Dictionary<string, object>> messageQueue = new Queue<Dictionary<string, object>>(); //信息队列

        private TimerRunStript reconnectTimer;

        /// <summary>
        /// Makes ReconnectNetworkEvent fire only once per outage; it is reset when a connect
        /// succeeds.
        /// </summary>
        private bool isRelogin = false;  //是否重新登录

        public IPEndPortType m_IPEndPortType;

        private static NetworkManager instance = null;
        /// <summary>
        /// Creates a GameObject with this component on first use, so Update runs from then on
        /// without any setup in a scene.
        /// </summary>
        public static NetworkManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("[NetworkManager]");
                    instance = go.AddComponent<NetworkManager>();
                }

                return instance;
            }
        }

        public void Initialize(IPEndPortType mIPEndPortType)
        {
            m_IPEndPortType = mIPEndPortType;

            // From here on, socket results reach this instance's methods, on NetWorkTool's pool
            // threads.
            NetWorkTool.ReceiveCallBack = ReceveMessage;
            NetWorkTool.ConnetResultCallBack = ConnetResultCallBack;

            // Repeats every 3 timer units with no limit; each tick dispatches the reconnect event
            // once per outage and then tries AutoConnect.
            reconnectTimer = TimerCallBackUtility.SetTimerNoLimitRepeat(3, () => 
            {
                if (!isRelogin)
                {
                    isRelogin = true;
                    GlobalEvent.DispatchEvent(NetworkEvent.ReconnectNetworkEvent);
                }
                AutoConnect();
            });

            // The timer is stopped at once and is started only after a failed connect or send.
            reconnectTimer.StopTimer();

            if (networkState != NetworkState.Connected)
            {
                AutoConnect();
            }
        }

        private void AutoConnect() //自动重连函数
        {
            networkState = NetworkState.Connecting;
            // ConnetResult stays true while an attempt is pending, so timer ticks during a slow
            // connect don't open a second socket.
            if (!ConnetResult)
            {
                ConnetResult = true;
                // The endpoint is chosen again from m_IPEndPortType on each attempt.
                System.Net.IPEndPoint ipep = IPAddresController.GetIP(m_IPEndPortType);
                NetWorkTool.Connect(ipep);
            }
        }

        private bool ConnetResult = false;
        private void ConnetResultCallBack(NetworkState state) { //连接服务器回调函数，只能用来设定Network Manager的状态，不能直接设置
            // Clearing the pending flag first lets the next timer tick start a new attempt after a
            // failure.
            ConnetResult = false;
            Debug.Log(" Connet Result : " + state.ToString());

            if (state != NetworkState.Connected)
            {
                networkState = NetworkState.FaildToConnect;
                // The failed socket is closed before the timer begins retrying.
                NetWorkTool.Close();
                reconnectTimer.StartTimer();
            }
            else
            {
                // Stops the retries and marks Connected, which lets Update start draining the send
                // queue.
                reconnectTimer.StopTimer();
                networkState = NetworkState.Connected;

                isRelogin = false;
                // Success is handed to GameLogicManager through receviceTheadEvent instead of
                // being handled on the socket thread here.
                GameLogicManager.instance.receviceTheadEvent(NetworkEvent.ConnectSuccess);
                Debug.Log("Connect to the server! IP: " + NetWorkTool.mIPaddress);
            }
        }

        /// <summary>
        /// Each call builds a new T and registers it, so calling twice registers two handlers for
        /// the same messages.
        /// </summary>
        public T GetMessageController<T>() where T : NetWorkMessageControllBase, new()
        {
            T instance = new T();
            RegisterMessageController(instance);
            return instance;
        }

        public void RegisterMessageController(NetWorkMessageControllBase resController)
        {
            registerList.Add(resController);
        }

        public void RemoveMessageController(NetWorkMessageControllBase resController)
        {
            // Removing a controller that is not registered does nothing.
            if (registerList.Contains(resController))
            {
                registerList.Remove(resController);
            }
        }

        public void CloseConnect()
        {
            // What is still queued (the logout on quit) is sent first; the reconnect timer is left as it was.
            lock (sendMessageQueueLock)
            while (networkState == NetworkState.Connected && sendMessageQueue.Count > 0 && NetWorkTool.sendMessage(sendMessageQueue.Dequeue())) { }
            NetWorkTool.Close();
            networkState = NetworkState.NoConnected;
        }

        public void SendMessage(Dictionary<string, object> data, bool isInMessageQueueFirst = false)
        {
            string str = MiniJSON.Json.Serialize(data);
            // A literal '&' would end the frame early on the wire, so it is replaced with a token
            // that ReceveMessage turns back into '&'.
            str = str.Replace("&", "<SCP:AND>");
            // Messages without an MC field, or with an MC of "0", are queued without logging.
            if (data.ContainsKey("MC") && data["MC"].ToString() != "0")
            {
                Debug.Log("Add Messsage : " + str);
            }
            str = EncryptionService.Encrypt(str);

            // Puts the message in front by rebuilding the queue; with an empty queue this is the
            // same as a plain enqueue.
            lock (sendMessageQueueLock)
            if (isInMessageQueueFirst && sendMessageQueue.Count > 0)
            {
                List<string> strList = new List<string>(sendMessageQueue.ToArray());
                strList.Insert(0, str);

                sendMessageQueue = new Queue<string>(strList.ToArray());
            }
            else
            {
                sendMessageQueue.Enqueue(str);
            }
        }

        private void Update()
        {
            if (networkState == NetworkState.Connected && sendMessageQueue.Count > 0)
            {
                // Peek instead of Dequeue keeps the message queued until the send callback
                // confirms it.
                string mes = sendMessageQueue.Peek();
                // While an earlier send is still running, this returns false and nothing happens;
                // the same head is tried again next frame.
                NetWorkTool.sendMessageAsync(mes, (end) => 
                {
                    if (end)
                    {
                        lock (sendMessageQueueLock)
                        {
                            // The sent message is taken out, not the head: a message put first while
                            // it was on its way is still to be sent.
                            List<string> strList = new List<string>(sendMessageQueue.ToArray());
                            strList.Remove(mes);
                            sendMessageQueue = new Queue<string>(strList.ToArray());
                        }
                    }
                    else
                    {
                        // Outside test mode the failed message stays queued and is sent again
                        // after reconnecting; in test mode it is dropped.
                        if (!UserData.TestModel)
                        {
                            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "netBreakConnect");
                        }
                        else
                        {
                            lock (sendMessageQueueLock)
                            {
                                List<string> strList = new List<string>(sendMessageQueue.ToArray());
                                strList.Remove(mes);
                                sendMessageQueue = new Queue<string>(strList.ToArray());
                            }
                        }
                        networkState = NetworkState.NoConnected;
                        reconnectTimer.StartTimer();
                    }
                });
            }

            // Incoming messages are handled every frame, whether or not the link is up.
            DealWithMessage();
        }
 

        private Dictionary<string, object> tempData;
        /// <summary>
        /// Handles at most one incoming message per frame.
        /// </summary>
        private void DealWithMessage()
        {
            // The lock covers only the dequeue, so controllers run outside the lock and the socket
            // thread can keep enqueueing.
            lock (messageQueue)
            {
                if (messageQueue.Count <= 0)
                {
                    return;
                }
                tempData = messageQueue.Dequeue();
            }
            for (int i = 0; i < registerList.Count; i++)
            {
                NetWorkMessageControllBase controller = registerList[i];
                if (controller.CompareMessage(tempData))
                {
                    controller.ReceviceMessageFromServer(tempData);
                    // A Single controller is unregistered after the first message it accepts; the
                    // index steps back so the controller that moves into its place still sees the message.
                    if (controller.messageControlType == NetworkMessageControlType.Send_Receive)
                    {
                        RemoveMessageController(controller);
                        i--;
                    }
                }
            }
        }

        public void ReceveMessage(string mes)
        {
            // Empty or whitespace pieces are ignored before decryption.
            if (mes == null || mes.Trim() == string.Empty)
            {
                return;
            }

            // Undoes SendMessage in reverse order: decrypt, then URL-unescape, then turn the
            // escape token back into '&', then parse the JSON.
            mes = EncryptionService.Decrypt(mes);
            Debug.Log("NetWorkTool.ReceveMessage:" + mes);
            if (mes == null)
            {
                return;
            }
            mes = WWW.UnEscapeURL(mes); //Unicode的utf8编码转换
            mes = mes.Replace("<SCP:AND>", "&");


            // Anything that is not a non-empty JSON object gives null or an empty dictionary and
            // falls through to the checks below.
            Dictionary<string, object> data = MiniJSON.Json.Deserialize(mes) as Dictionary<string, object>;
            if (data != null && data.Count > 0)
            {
                lock (messageQueue)
                {
                    messageQueue.Enqueue(data);
                }
            }
            else if (mes == "BreakConnect")
            {
                // "BreakConnect" comes from NetWorkTool.sendMessage when a blocking send throws,
                // and it starts the reconnect timer unless a connect is already under way.
                if (networkState != NetworkState.Connecting)
                {
                    networkState = NetworkState.NoConnected;
                    reconnectTimer.StartTimer();
                }
            }
            else
            {
                Debug.LogError("NetworkManager.ReceveMessage 解析消息失败！ Mes : " + mes);
            }
        }

        public void AddMessage(Dictionary<string, object> data)
        {
            Debug.Log("AddMessage");
            // Injects a locally built message into the same queue, so controllers handle it
            // exactly like a server message.
            lock (messageQueue)
            {
                messageQueue.Enqueue(data);
            }
        }
    }
}
