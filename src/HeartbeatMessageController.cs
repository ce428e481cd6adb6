/*
 * Sends a periodic heartbeat to the game server. Instance lazily creates a GameObject carrying
 * this component. StartRun schedules an unlimited repeating timer every repeatTime seconds, and
 * each tick sends a heartbeat only while NetworkManager reports connected. Stop ends that timer.
 */
using System.Collections.Generic;
using UnityEngine;
using GALMETOR;

/// <summary>
/// 心跳消息
/// </summary>
public class HeartbeatMessageController : MonoBehaviour
{
    private static HeartbeatMessageController instance = null;
    public static HeartbeatMessageController Instance
    {
        get 
        {
            // The first access creates the host object, so no scene setup is needed.
            if (instance == null)
            {
                GameObject go = new GameObject("HeartbeatMessageController");
                instance = go.AddComponent<HeartbeatMessageController>();
            }
            return instance; 
        }
    }


    TimerRunStript timer;

    /// <summary>
    /// Read only when StartRun schedules the timer; changing it later does not alter a running
    /// timer.
    /// </summary>
    public float repeatTime = 10f;

    public void StartRun()
    {
        timer = TimerCallBackUtility.SetTimerNoLimitRepeat(repeatTime, new TimerCallBack(() => {
            // Ticks while disconnected send nothing, but the timer keeps running and resumes
            // sending after reconnection.
            if (NetworkManager.Instance.networkState == NetworkState.Connected)
            {
                HeartbeatMessageNet heartbeatMessageNet = NetworkManager.Instance.GetMessageController<HeartbeatMessageNet>();
                heartbeatMessageNet.SendHeartbeatMessage();
            }
        }));
    }

    public void Stop()
    {
        // Skips the stop when StartRun has never been called.
        if (timer)
        {
            timer.StopTimer();
        }
    }

    /// <summary>
    /// 心跳接收发送
    /// </summary>
    public class HeartbeatMessageNet : NetWorkSendReceiveBase
    {
        public void SendHeartbeatMessage()
        {
            // The message carries only the "MC" key. SendMessage looks up the protocol from that
            // key, and an unknown key drops this controller.
            Dictionary<string, object> mes = new Dictionary<string, object>();
            mes.Add("MC", 0);
            SendMessage(mes);
        }
    }
}
