/*
 * Holds one log entry's text, stack trace and Unity log type.
 */
using UnityEngine;
/// <summary>
/// 用于调试的log信息的类
/// </summary>
public class LogInfo
{
	public string m_logContent;
	public string m_logTrack;
	public UnityEngine.LogType m_logType;
}
