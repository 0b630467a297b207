/*
 * Wraps uTools tweens as Act subclasses for the colour, position and scale of UI elements. UIAct
 * holds the ease type and loop style that each subclass copies onto its tween. Play adds a new
 * tween component to the target's GameObject, sets from, to and duration, and links the tween's
 * finish event to Finish. Stop disables the tween, and Release destroys it and drops the target.
 * Ease type and loop style must be set before Play, because they are only copied at that moment.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

/// <summary>
/// UI动作类很多操作是和特定ui关联的，目的是封装起来做时间管理
/// </summary>
class UIAct : Act
{
    /// <summary>
    /// Both values are copied onto a tween only when Play runs, so setting them afterwards does not
    /// reach a tween that is already running.
    /// </summary>
    public uTools.EaseType easeType;
    public uTools.LoopStyle loopStyle;

    //--------------------------------------------------------------------
    public void SetEaseType(uTools.EaseType _easeType)
    {
        easeType = _easeType;
    }

    //--------------------------------------------------------------------

    /// <summary>
    /// 设置功能动画播放形式
    /// </summary>
    public void SetLoopStyle(uTools.LoopStyle _loopStyle)
    {
        loopStyle = _loopStyle;
    }
}

//--------------------------------------------------------------------
/// <summary>
/// 动作播放变更颜色
///UI动作颜色变化
/// </summary>
partial class UIActColor : UIAct
{
    private RectTransform m_rectTransform;
    private Color m_startColor;
    private Color m_endColor;
    private float m_duration;

    /// <summary>
    /// The constructor only stores the arguments; the target is not touched until Play.
    /// </summary>
    public UIActColor(RectTransform _rectTransform, Color _startColor, Color _endColor, float _duration)
    {
        m_rectTransform = _rectTransform;
        m_startColor = _startColor;
        m_endColor = _endColor;
        m_duration = _duration;
    }

    private uTools.uTweenColor m_tweenColor;

    //--------------------------------------------------------------------
    public override void Play()//开始播放动画
    {
        base.Play();
        // BeginPlay's timer runs Play once, adding one tween component; playing again adds another,
        // and Release destroys only the last one added.
        m_tweenColor = m_rectTransform.gameObject.AddComponent<uTools.uTweenColor>();
        m_tweenColor.easeType = easeType;
        m_tweenColor.loopStyle = loopStyle;
        m_tweenColor.from = m_startColor;
        m_tweenColor.to = m_endColor;
        m_tweenColor.duration = m_duration;
        // When the tween reports that it has finished, the act runs Finish, so the act completes
        // at the same moment as its tween.
        m_tweenColor.onFinished.AddListener(
                delegate()
                {
                    Finish();
                }
            );
        m_tweenColor.Play(uTools.PlayDirection.Forward);
    }

    //--------------------------------------------------------------------
    public override void Stop()//停止动画
    {
        if (null != m_tweenColor)
        {
            // Disabling the component halts its updates and leaves the colour where it was; the
            // component itself stays until Release.
            m_tweenColor.enabled = false;
        }
        base.Stop();
    }

    //--------------------------------------------------------------------
    public override void Finish()//结束动画
    {
        base.Finish();
    }

    //--------------------------------------------------------------------
    public override void Release()//释放动画
    {
        base.Release();
        if (null != m_tweenColor)
        {
            UnityEngine.Object.Destroy(m_tweenColor);
        }
        // Once the target is dropped, Play can no longer be called on this act.
        m_rectTransform = null;
    }

    private void OnColorFinish()
    {
        Finish();
    }
}

//--------------------------------------------------------------------
/// <summary>
/// UI动作位置变化
/// </summary>
partial class UIActPosition : UIAct
{
    private RectTransform m_rectTransform;
    private Vector3 m_startPosition;   //UI动作开始位置
    private Vector3 m_endPosition;     //UI动作结束位置
    private float m_duration;        //UI动作时间

    public UIActPosition(RectTransform _rectTransform, Vector3 _startPosition, Vector3 _endPosition, float _duration)
    {
        m_rectTransform = _rectTransform;
        m_startPosition = _startPosition;
        m_endPosition = _endPosition;
        m_duration = _duration;
    }

    private uTools.uTweenPosition m_tweenPosition;

    //--------------------------------------------------------------------
    public override void Play()
    {
        base.Play();
        // Each Play adds another uTweenPosition to the target, and m_tweenPosition refers only to
        // the newest one.
        m_tweenPosition = m_rectTransform.gameObject.AddComponent<uTools.uTweenPosition>();
        m_tweenPosition.easeType = easeType;
        m_tweenPosition.loopStyle = loopStyle;
        m_tweenPosition.from = m_startPosition;
        m_tweenPosition.to = m_endPosition;
        m_tweenPosition.duration = m_duration;
        m_tweenPosition.onFinished.AddListener(
                delegate()
                {
                    Finish();
                }
            );
        m_tweenPosition.Play(uTools.PlayDirection.Forward);
    }

    //--------------------------------------------------------------------
    public override void Stop()
    {
        if (null != m_tweenPosition)
        {
            // Disabling the component leaves the element wherever the tween had moved it so far.
            m_tweenPosition.enabled = false;
        }
        base.Stop();
    }

    //--------------------------------------------------------------------
    public override void Finish()
    {
        base.Finish();
    }

    //--------------------------------------------------------------------
    public override void Release()
    {
        base.Release();
        if (null != m_tweenPosition)
        {
            // Only the tween component is destroyed, so the element stays at its last position.
            UnityEngine.Object.Destroy(m_tweenPosition);
        }
        m_rectTransform = null;
    }

    private void OnPositionFinish()
    {
        Finish();
    }
}

//--------------------------------------------------------------------
/// <summary>
/// 动作播放变更比例
/// UI动作比例变化
/// </summary>
class UIActScale : UIAct
{
    private RectTransform m_rectTransform;
    private float m_startScale;        //UI动作开始大小
    private float m_endScale;          //UI动作结束大小
    private float m_duration;          //UI动作时间

    /// <summary>
    /// The start and end scales are single factors that are applied to all three axes.
    /// </summary>
    public UIActScale(RectTransform _rectTransform, float _startScale, float _endScale, float _duration)
    {
        m_rectTransform = _rectTransform;
        m_startScale = _startScale;
        m_endScale = _endScale;
        m_duration = _duration;
    }

    //缩放缓动
    private uTools.uTweenScale m_tweenScale;

    //--------------------------------------------------------------------
    public override void Play()
    {
        base.Play();//基类的Play

        //设置缓动相关属性
        m_tweenScale = m_rectTransform.gameObject.AddComponent<uTools.uTweenScale>();//添加组件
        m_tweenScale.easeType = easeType;//设置Ease缓动
        m_tweenScale.loopStyle = loopStyle;//设置动画播放形式
        // A factor of 0.5 becomes (0.5, 0.5, 0.5), so the element scales evenly.
        m_tweenScale.from = Vector3.one * m_startScale;//设置初始的值
        m_tweenScale.to = Vector3.one * m_endScale;//设置目标值
        m_tweenScale.duration = m_duration;//设置持续时间
        // Unlike the colour and position acts, this one replaces the tween's finish event, which
        // drops any listeners it already had.
        m_tweenScale.onFinished = new UnityEvent();//创建Finish之后的时间处理
        m_tweenScale.onFinished.AddListener(//安装监听器
                delegate()
                {
                    Finish();
                }
            );
        m_tweenScale.Play(uTools.PlayDirection.Forward);//正向播放
    }

    //--------------------------------------------------------------------
    public override void Stop()
    {
        if (null != m_tweenScale)
        {
            // Disabling the component leaves the element at the scale it had reached.
            m_tweenScale.enabled = false;
        }
        base.Stop();
    }

    //--------------------------------------------------------------------
    public override void Finish()
    {
        base.Finish();
    }

    //--------------------------------------------------------------------
    public override void Release()
    {
        base.Release();
        if (null != m_tweenScale)
        {
            UnityEngine.Object.Destroy(m_tweenScale);
        }
        // Dropping the target ends this act's use, since Play reads it to add the next tween.
        m_rectTransform = null;
    }

    /// <summary>
    /// OnScaleFinish回调
    /// </summary>
    private void OnScaleFinish()
    {
        Finish();
    }
}
