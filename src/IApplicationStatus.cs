/*
 * Base class for app states: a subclass sets m_statusType and overrides the enter, exit, update
 * and test-data hooks, which all do nothing by default.
 */
using UnityEngine;


/// <summary>
/// ApplicationStatus 抽象基类，便于对程序进行状态管理
/// 继承该类，需要
///  1：需要设置正确的SatusType
///  2：实现相应委托 OnEnterStatus OnUpdateStatus OnExitStatus
/// </summary>
public class IApplicationStatus
{
    /// <summary>
    /// 状态类型      // Mark: 重要，不能删除
    /// </summary>
    public StatusType m_statusType;

    /// <summary>
    /// 进入状态时，测试数据
    /// </summary>
    public virtual void EnterStatusTestData()
    {

    }

	public virtual void OnEnterStatus()
	{

	}

	public virtual void OnExitStatus()
	{

	}

	public virtual void OnUpdate()
	{

	}
}
