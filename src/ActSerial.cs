using UnityEngine;

/// <summary>
/// 串行行为列表
/// </summary>
public class ActSerial : ActList
{
    int m_curIndex = 0;               //当前节点index

    /// <summary>
    /// 开始播放行为节点
    /// </summary>
    public override void Play()
    {
        if (m_playing)
        {
            return;
        }
        // Every fresh play starts again from the first child. The flags are set before it
        // starts, so a list that finishes at once (an empty one) is not left playing.
        m_curIndex = 0;
        base.Play();

        m_playing = true;
        PlayNextAct();

    }

    /// <summary>
    /// 停止播放
    /// </summary>
	public override void Stop()
    {
        base.Stop();

        for (int i = 0; i < m_childAct.Count; i++)
        {
            // Children before the current index have already finished and are not stopped.
            if (i < m_curIndex)
            {
                continue;
            }

            if (m_childAct[i] == null)
            {
                continue;
            }

            m_childAct[i].Stop();
        }
        // Moving the index to the end makes IsAllFinish true. Stop does not call Finish.
        m_curIndex = m_childAct.Count;
        m_playing = false;
    }

    /// <summary>
    /// 播放完成
    /// </summary>
	public override void Finish()
    {
        base.Finish();
        m_playing = false;
    }

    /// <summary>
    /// 释放
    /// </summary>
	public override void Release()
    {
        base.Release();

        m_playing = false;

        for (int i = 0; i < m_childAct.Count; i++)
        {
            if (m_childAct[i] == null)
            {
                continue;
            }

            m_childAct[i].Release();
        }
        m_childAct.Clear();
    }

    /// <summary>
    /// 子行为播放完成回调
    /// </summary>
    /// <param name="act"></param>
	public override void OnChildActFinishCallBack(Act act)
    {
        base.OnChildActFinishCallBack(act);

        // Every callback advances by one, whichever child reported it.
        m_curIndex++;
        PlayNextAct();
    }

    /// <summary>
    /// 播放下一个子行为节点
    /// </summary>
    void PlayNextAct()
    {
        // A null child at the current index is not played and sends no callback, so the sequence
        // waits there.
        if (m_curIndex < m_childAct.Count && m_childAct[m_curIndex] != null)
        {
            m_childAct[m_curIndex].BeginPlay();
        }

        if (IsAllFinish())
        {
            Finish();
        }
    }

    /// <summary>
    /// 是否全部播放完成
    /// </summary>
    /// <returns></returns>
    bool IsAllFinish()
    {
        // For example, with 3 children, index 3 means all of them have played.
        return m_curIndex >= m_childAct.Count;
    }
}
