/*
 * During a running battle, a panel slides in at random times offering a rewarded ad, then slides
 * back out. CheckLogic rolls every 15 to 29 seconds and calls Show, which tweens in from the right
 * edge. The tween's finish callback schedules Hide two seconds later while show is true; Hide
 * reverses the tween and clears show, so the next finish callback sets free again.
 * AdsHandleShowResult stores the ad result on the UnityAdsSDK singleton and opens the tip, whose
 * button reads that result back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using UnityEngine.Events;
using UnityEngine.Advertisements;
public partial class SGAdsPanel : MonoBehaviour
{
    public Button adsBtn;
    public RectTransform rectTransform;
    public Text rewardTipText;
    public Button rewardTipBtn;
    public GameObject rewardTipRoot;
    //弹框
    public uTweenPosition tweenPosition;
    UnityEvent TweenFinishCallBack;
    //计算范围 左下 和 右上角坐标
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    bool show;
    /// <summary>
    /// free is true only while the panel is idle; Show refuses to run until the slide-out has
    /// finished.
    /// </summary>
    bool free = true;
    void Start()
    {
        //从 可视区域 外进入
        maxX = rectTransform.localPosition.x;
        TweenFinishCallBack = new UnityEvent();
        TweenFinishCallBack.AddListener(() =>
        {
            if (show == false)
            {
                free = true;
            }
            else
            {
                Debug.Log("播放完成的回调");
                this.Invoke("Hide", 2);
            }
        });
        // When no ad is ready, the click does nothing.
        adsBtn.onClick.AddListener(() =>
        {
            if (Singleton<UnityAdsSDK>.Instance.AdsIsReady())
            {
                Singleton<UnityAdsSDK>.Instance.ShowUnityAds(AdsHandleShowResult);
            }
        });

        // The int overload of Random.Range is used, so the first check comes after 15 to 29 whole
        // seconds.
        float wait = UnityEngine.Random.Range(15, 30);
        this.Invoke("CheckLogic", wait);
        rewardTipRoot.SetActive(false);

        // Clearing first leaves this handler as the button's only listener.
        rewardTipBtn.onClick.RemoveAllListeners();
        // Only Finished grants the 3000 coins; Failed and Skipped just close the tip, and any
        // other result leaves it open.
        rewardTipBtn.onClick.AddListener(() =>
        {
            //判断结果
            if (Singleton<UnityAdsSDK>.Instance.ShowResult == ShowResult.Finished)
            {
                //给玩家奖励
                Singleton<GameManager>.Instance.UpdateCoin(3000);
                //关闭提示框
                rewardTipRoot.SetActive(false);
            }
            else if (Singleton<UnityAdsSDK>.Instance.ShowResult == ShowResult.Failed)
            {
                rewardTipRoot.SetActive(false);
            }
            else if (Singleton<UnityAdsSDK>.Instance.ShowResult == ShowResult.Skipped)
            {
                rewardTipRoot.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Stores the result on the singleton before opening the tip, so the tip button later acts on
    /// this result.
    /// </summary>
    private void AdsHandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Singleton<UnityAdsSDK>.Instance.ShowResult = ShowResult.Finished;
            rewardTipText.text = "看完视频恭喜获得金币";

            rewardTipRoot.SetActive(true);
            Debug.LogError("Video completed - Offer a reward to the player");

        }
        else if (result == ShowResult.Skipped)
        {
            Singleton<UnityAdsSDK>.Instance.ShowResult = ShowResult.Skipped;
            rewardTipText.text = "视频跳过,获取失败";
            rewardTipRoot.SetActive(true);
            Debug.LogError("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Singleton<UnityAdsSDK>.Instance.ShowResult = ShowResult.Failed;

            rewardTipRoot.SetActive(true);
            rewardTipText.text = "播放失败,获取失败";
            Debug.LogError("Video failed to show");
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            Show();
        }
        else if (Input.GetKeyDown(KeyCode.H))
        {

        }
    }

    void Show()
    {
        if (free)
        {
            show = true;
            free = false;
            //设置运动区域范围  随机位置
            float y = UnityEngine.Random.Range(minY, maxY);
            // The stop point is at least 100 units left of the start, so the panel always visibly
            // slides.
            float x = UnityEngine.Random.Range(minX, maxX - 100);
            rectTransform.localPosition = new Vector3(maxX, y, 0);

            //播放向左滑动 进入视野
            tweenPosition.Reset();
            tweenPosition.from = rectTransform.localPosition;
            tweenPosition.to = new Vector3(x, y, 0);
            tweenPosition.duration = 2;
            tweenPosition.onFinished = TweenFinishCallBack;
            tweenPosition.Play(PlayDirection.Forward);
        }
    }

    void Hide()
    {
        tweenPosition.Play(PlayDirection.Reverse);
        show = false;
    }

    void CheckLogic()
    {
        if (Singleton<BattleManager>.Instance.BattleState == BattleState.Running)
        {
            // Random.Range(1, 100) yields 1 to 99, so 69 of 99 values pass, about a 70% chance per
            // check.
            if (free && UnityEngine.Random.Range(1, 100) > 30)
            {
                Show();
            }
        }
        // Checks again after another 15 to 29 seconds, so a failed roll is not the last chance.
        this.Invoke("CheckLogic", UnityEngine.Random.Range(15, 30));
    }
}
