/*
 * Holds the child acts of a composite act and keeps that list fixed while it plays; ActParallel
 * and ActSerial derive from it and drive the children. AddChildAct points each child's finish
 * callback at OnChildActFinishCallBack, which is empty here and overridden by those subclasses to
 * track progress. m_playing is set by the subclasses' Play and cleared by their Finish, Stop and
 * Release, and while it is true every add and remove is refused with an error log.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 行为列表，一个行为列表下面可以包含有很多的行为节点
/// 行为列表可以跟随行为播完而结束
/// </summary>
public class ActList : Act
{
    public List<Act> m_childAct = new List<Act>();  //行为子节点
    public bool m_playing = false;                  //子节点播放

    /// <summary>
    /// 增加子行为节点
    /// </summary>
    /// <param name="act"></param>
    public void AddChildAct(Act act)
    {
        if (act == null)
        {
            Debug.LogError("行为节点为空");
            return;
        }

        if (m_playing)
        {
            Debug.LogError("行为正在播放中，不能新增子节点");
            return;
        }

        // Duplicates are skipped, so each child is listed and wired once; the subclasses'
        // completion checks compare against m_childAct.Count.
        if (m_childAct.Contains(act) == false)
        {
            act.SetFinishCallBack(OnChildActFinishCallBack);    //设置子节点完成回调
            m_childAct.Add(act);

            Debug.Log("新增行为节点");
        }
    }

    /// <summary>
    /// 增加子行为节点列表
    /// </summary>
    /// <param name="actList"></param>
    public void AddChildAct(List<Act> actList)
    {
        if (actList == null)
        {
            Debug.LogError("行为节点列表为空");
            return;
        }

        if (m_playing)
        {
            Debug.LogError("行为正在播放中，不能新增子节点列表");
            return;
        }

        // Each item goes through the single-item overload, so a null entry is logged and skipped
        // without stopping the rest.
        for (int i = 0; i < actList.Count; i++)
        {
            AddChildAct(actList[i]);
        }

    }
    /// <summary>
    /// 移除行为节点
    /// </summary>
    /// <param name="act"></param>
    public void RemoveChildAct(Act act)
    {
        if (act == null)
        {
            Debug.LogError("要移除的子节点为null");
            return;
        }

        if (m_playing)
        {
            Debug.LogError("行为正在播放，不能移除子节点");
            return;
        }

        if (m_childAct.Contains(act))
        {
            m_childAct.Remove(act);
        }
    }

    /// <summary>
    /// 移除行为节点列表
    /// </summary>
    /// <param name="listAct"></param>
    public void RemoveChildAct(List<Act> listAct)
    {
        if (listAct == null)
        {
            Debug.LogError("行为节点列表为空");
            return;
        }

        if (m_playing)
        {
            Debug.LogError("行为正在播放中，不能移除子节点列表");
            return;
        }

        for (int i = 0; i < listAct.Count; i++)
        {
            RemoveChildAct(listAct[i]);
        }
    }

    /// <summary>
    /// 当子行为播放完成的回调
    /// </summary>
    /// <param name="act"></param>
	public virtual void OnChildActFinishCallBack(Act act)
    {

    }

}
