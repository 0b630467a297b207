using UnityEngine;
public class Act
{
    /// <summary>
    /// The callback receives the finishing act, so one parent handler can serve many children.
    /// </summary>
    public delegate void OnFinishCallBack(Act act);

    OnFinishCallBack m_finishCallBack = null;                   //完成回调函数
    float m_delayTime = 0;                                      //延时时间

    bool m_finish = false;                                      //是否调用过完成的回调函数
    bool m_release = false;                                     //是否调用过释放函数

    vp_Timer.Handle m_timer = new vp_Timer.Handle();            //计时器

    /// <summary>
    /// 开始演播行为
    /// </summary>
    public void BeginPlay()
    {
        vp_Timer.In(m_delayTime, Play, m_timer);                //通过计时器延时播放
    }

    /// <summary>
    /// 播放行为
    /// </summary>
    public virtual void Play()
    {
        // Clearing both flags lets Finish and Release run again for this play.
        m_finish = false;
        m_release = false;
    }

    /// <summary>
    /// 停止演播
    /// </summary>
    public virtual void Stop()
    {
        // Cancels a delayed Play that is still pending.
        if (m_timer != null && m_timer.Active)             //如果计时器活动则进行终止，加速跳转到后面的行为
        {
            m_timer.Cancel();
        }
    }

    /// <summary>
    /// 演播结束
    /// </summary>
    public virtual void Finish()
    {
        // The finish callback fires at most once per play.
        if (m_finish)
        {
            return;
        }
        m_finish = true;

        if (m_finishCallBack != null)
        {
            m_finishCallBack(this);
        }
    }

    /// <summary>
    /// 释放函数
    /// </summary>
    public virtual void Release()
    {
        // Release drops the callback, so after it the parent is no longer notified, and cancels a
        // delayed Play that is still pending.
        if (m_release)
        {
            return;
        }
        m_release = true;

        m_finishCallBack = null;
        m_timer.Cancel();
        m_delayTime = 0;
    }

    /// <summary>
    /// 设置行为结束回调
    /// </summary>
    /// <param name="callBack"></param>
    public void SetFinishCallBack(OnFinishCallBack callBack)
    {
        m_finishCallBack = callBack;
    }

    /// <summary>
    /// 设置延时播放
    /// </summary>
    /// <param name="delyTime"></param>
    public void SetDely(float delyTime)
    {
        m_delayTime = delyTime;
    }
}
