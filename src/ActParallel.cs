using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 并行行为列表
/// </summary>
public class ActParallel : ActList
{
    /// <summary>
    /// Emptied when a play starts and in Release.
    /// </summary>
    List<Act> m_finishChildAct = new List<Act>();//已经完成的子行为列表

    /// <summary>
    /// 子节点同时播放
    /// </summary>
    public override void Play()
    {
        if (m_playing)
        {
            Debug.LogError("行为正在播放中");
            return;
        }

        // An empty list only logs here. With no children there are no callbacks, so Finish is
        // never reached from them.
        if (m_childAct.Count < 1)
        {
            Debug.LogError("该行为没有子行为节点");
        }

        // The flags are reset and m_playing set before the children start, so a child finishing
        // during BeginPlay is not undone by either.
        base.Play();
        m_finishChildAct.Clear();
        m_playing = true;

        for (int i = 0; i < m_childAct.Count; i++)
        {
            if (m_childAct[i] == null)
            {
                continue;
            }

            m_childAct[i].BeginPlay();
        }

    }

    /// <summary>
    /// 停止演播
    /// </summary>
    public override void Stop()
    {
        base.Stop();

        for (int i = 0; i < m_childAct.Count; i++)
        {
            if (m_childAct[i] == null)
            {
                continue;
            }

            // Children that already finished are neither stopped again nor counted twice.
            if (m_finishChildAct.Contains(m_childAct[i]))
            {
                continue;
            }

            m_childAct[i].Stop();

            // Stopped children count as finished. Stop itself does not call Finish, so the parent
            // is not notified.
            m_finishChildAct.Add(m_childAct[i]);

        }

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
    /// 释放函数
    /// </summary>
    public override void Release()
    {
        base.Release();

        for (int i = 0; i < m_childAct.Count; i++)
        {
            if (m_childAct[i] == null)
            {
                continue;
            }

            m_childAct[i].Release();
        }
        m_childAct.Clear();
        m_finishChildAct.Clear();

        m_playing = false;
    }


    /// <summary>
    /// 当子节点播放完成的回调
    /// </summary>
    /// <param name="act"></param>
    public override void OnChildActFinishCallBack(Act act)
    {
        base.OnChildActFinishCallBack(act);

        if (act == null)
        {
            return;
        }

        // A repeated callback from the same child is ignored, so each child counts once.
        if (m_finishChildAct.Contains(act) == false)
        {
            m_finishChildAct.Add(act);

            if (IsAllFinish())
            {
                Finish();
            }
        }
    }

    /// <summary>
    /// 是否全部播放完成
    /// </summary>
    /// <returns></returns>
    bool IsAllFinish()
    {
        // For example, with 3 children, the third distinct callback makes 3 >= 3 and finishes the
        // list.
        return m_finishChildAct.Count >= m_childAct.Count;
    }
}
