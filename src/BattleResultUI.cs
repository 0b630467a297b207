/*
 * Shows the end-of-battle screen. Show activates the panel, rewires the buttons through Init and
 * saves in PlayerPrefs the level id to go to next. It then sets the win or lose text, shows the ad
 * button only when an ad is ready, and may add a random game item. Watching an ad takes two clicks
 * on the reward tip's command button. The first click plays the ad with AdsHandleShowResult as
 * callback, which stores the outcome on UnityAdsSDK, and the next click reads that stored outcome
 * to grant coins or close the tip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class BattleResultUI : MonoBehaviour {

    Text resultText;
    Button okBtn;
    Button adBtn;  //看广告获取金币

    Button rewardTipBtn;  //广告回报 点击
    Text rewardTipText;  //广告回报 提示
    /// <summary>
    /// False means the next click on the tip's command button plays an ad; true means that click
    /// reads the stored ad result instead.
    /// </summary>
    bool showAds;
    GameObject rewardTipRoot;  //广告回报
    GameObject selvilinGameItemContainer;


    /// <summary>
    /// Created on the first qualifying ShowGameItem and reused afterwards, so repeated results do
    /// not add more items to the container.
    /// </summary>
    SelviLinGameItem selvilinGameItem;
    void Start() {
        Init();
    }

    /// <summary>
    /// Runs from Start and again on every Show; each button clears its listeners before adding.
    /// </summary>
    void Init() {
        resultText = transform.Find("bg/result").GetComponent<Text>();
        okBtn = transform.Find("bg/grid/ok btn").GetComponent<Button>();
        adBtn = transform.Find("bg/grid/ads btn").GetComponent<Button>();
        selvilinGameItemContainer = transform.Find("SelviLinGameItemContainer").gameObject;

        rewardTipBtn = transform.Find("RewardTip/BG/command").GetComponent<Button>();
        rewardTipText = transform.Find("RewardTip/BG/Tip").GetComponent<Text>();

        rewardTipRoot = transform.Find("RewardTip").gameObject;
        // Hidden on every Init so a tip left open from a previous result does not reappear when
        // Show runs again.
        rewardTipRoot.gameObject.SetActive(false);


        okBtn.onClick.RemoveAllListeners();
        okBtn.onClick.AddListener(() => {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);            
            Singleton<GameManager>.Instance.LoadingPanel(true, () => {
                SceneManager.LoadScene("Main");
            });
        });

        adBtn.onClick.RemoveAllListeners();
        adBtn.onClick.AddListener(() => {
            // Resetting the flag makes the first click on the tip play the ad, even if an earlier
            // ad had left it true.
            showAds = false;
            rewardTipRoot.SetActive(true);
            rewardTipText.gameObject.SetActive(true);
            rewardTipText.text = "观看视频你将获得金币";
        });

        rewardTipBtn.onClick.RemoveAllListeners();
        rewardTipBtn.onClick.AddListener(() => {
            if(!showAds) {
                //播放
                Singleton<UnityAdsSDK>.Instance.ShowUnityAds(AdsHandleShowResult);
                showAds = true;
            } else {
                // Reached only while showAds is true. A Finished result adds 3000 coins and hides
                // the ad button, so the reward is not offered again until the next Show.
                if(Singleton<UnityAdsSDK>.Instance.ShowResult == UnityEngine.Advertisements.ShowResult.Finished) {
                    Singleton<GameManager>.Instance.UpdateCoin(3000f);
                    rewardTipRoot.SetActive(false);
                    adBtn.gameObject.SetActive(false);
                } else if(Singleton<UnityAdsSDK>.Instance.ShowResult == UnityEngine.Advertisements.ShowResult.Failed) {
                    rewardTipRoot.SetActive(false);
                } else if(Singleton<UnityAdsSDK>.Instance.ShowResult == UnityEngine.Advertisements.ShowResult.Skipped) {
                    rewardTipRoot.SetActive(false);
                }
            }
        });
    }

    void ShowGameItem() {
        int levelId = BattleManager.levelId;
        // Ids above 1000 are folded back, so 1015 becomes 15. For ids above 10, Random.Range(0,
        // 10) gives 0 to 9 and only 4 to 9 pass, a 6 in 10 chance.
        if(levelId > 1000) {
            levelId -= 1000;
        }
        if(levelId > 10 && Random.Range(0, 10) > 3) {
            if(null == selvilinGameItem) {
                selvilinGameItem = Singleton<UIManager>.Instance.GetGameItem(selvilinGameItemContainer.transform);
            }
            selvilinGameItem.Init(Singleton<Main>.Instance.GetRandomSelviLinGameData());
        }
    }


    public void Show(bool result) {
        this.gameObject.SetActive(true);
        
        Init();

        if(result) {
            // Ids below 1000 advance by one but stop at 60: a win on 59 stores 60, and a win on 60
            // stores 60 again.
            if(BattleManager.levelId < 1000) {
                if(BattleManager.levelId < 60) {
                    PlayerPrefs.SetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, BattleManager.levelId + 1);
                } else {
                    PlayerPrefs.SetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, BattleManager.levelId);
                }
            } else {
                // Ids of 1000 and above move to the next id only when that design exists and
                // shares the current chapter; otherwise the current level is stored again.
                LevelDesign curLevelDesign = Singleton<DBManager>.Instance.GetLevelDesign(BattleManager.levelId);
                LevelDesign levelDesign = Singleton<DBManager>.Instance.GetLevelDesign(BattleManager.levelId + 1);
                if(null != levelDesign && curLevelDesign.ChapterId == levelDesign.ChapterId) {
                    PlayerPrefs.SetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, levelDesign.Id);
                } else {
                    PlayerPrefs.SetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, BattleManager.levelId);
                }
            }
            resultText.text = "YOU WIN";
            resultText.color = Color.green;
        } else {
            PlayerPrefs.SetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, BattleManager.levelId);
            resultText.text = "YOU LOSE";
            resultText.color = Color.red;
        }

        
        //广告是否有准备   
        adBtn.gameObject.SetActive(Singleton<UnityAdsSDK>.Instance.AdsIsReady());

        ShowGameItem();
    }


    /// <summary>
    /// Copies the outcome onto the UnityAdsSDK singleton for the command click handler. Skipped and
    /// Failed also reopen the tip and clear showAds so the next click tries another ad, while
    /// Finished leaves showAds true so the next click claims the reward.
    /// </summary>
    void AdsHandleShowResult(UnityEngine.Advertisements.ShowResult result) {
        if(result == UnityEngine.Advertisements.ShowResult.Finished) {
            Singleton<UnityAdsSDK>.Instance.ShowResult = UnityEngine.Advertisements.ShowResult.Finished;
            rewardTipText.text = "看完视频恭喜获得金币";
            Debug.LogError("Video completed - Offer a reward to the player");

        } else if(result == UnityEngine.Advertisements.ShowResult.Skipped) {
            Singleton<UnityAdsSDK>.Instance.ShowResult = UnityEngine.Advertisements.ShowResult.Skipped;
            rewardTipText.text = "视频跳过,获取失败";
            rewardTipRoot.SetActive(true);
            showAds = false;
            Debug.LogError("Video was skipped - Do NOT reward the player");


        } else if(result == UnityEngine.Advertisements.ShowResult.Failed) {
            Singleton<UnityAdsSDK>.Instance.ShowResult = UnityEngine.Advertisements.ShowResult.Failed;
            rewardTipText.text = "播放失败,获取失败";
            rewardTipRoot.SetActive(true);
            showAds = false;
            Debug.LogError("Video failed to show");
        }
    }
}
