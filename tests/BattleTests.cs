/*
 * Plays the battle scene through the Host driver and checks combat numbers, targeting, summons,
 * gold, recorded results, the result and reward screens, speed and pause controls, test-mode
 * buttons, the ad popup and the BattleTest scene. Most tests call Battle to load a level with a
 * fixed team, add units by hand with Own and Enemy, then advance time with Host.Run, Host.Frame or
 * RunUntil and read unit fields, PlayerPrefs, Log or UI text. Click presses a button and then runs
 * one frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The battle, its controls, its result, the ad popup, and the BattleTest scene.
public class BattleTests : GameTest
{
    /// <summary>
    /// Prefix of every battle UI path; the canvas carries the (Clone) suffix that Instantiate gives
    /// a copied object.
    /// </summary>
    const string UI = "BattleCanvas(Clone)/";

    // Loads the battle scene for a level with the team 1, 2, 3, as the detail panel's start button does.
    static BattleManager Battle(int level, bool firstBattle = false)
    {
        PlayerPrefs.SetInt("OWN_TEAM_1_ID", 1);
        PlayerPrefs.SetInt("OWN_TEAM_2_ID", 2);
        PlayerPrefs.SetInt("OWN_TEAM_3_ID", 3);
        PlayerPrefs.SetInt("MY_UNIT_3_LEVEL", 1);
        if (!firstBattle) PlayerPrefs.SetInt("BATTLE_GUIDE", 1);
        Host.LoadScene("Battle");
        Game.CurLevel = level;
        Host.Run(0.1f);
        return Singleton<BattleManager>.Instance;
    }

    /// <summary>
    /// The unit just added is the last one in MyUnitList, which is what the helper returns; Enemy
    /// does the same with EnemyUnitList.
    /// </summary>
    static Unit Own(BattleManager battle, int id, int level, Vector3 at)
    {
        battle.AddUnit(id, level, at);
        return battle.MyUnitList.Last();
    }

    static Unit Enemy(BattleManager battle, int id, int level, Vector3 at)
    {
        battle.AddEnemy(id, level, at);
        return battle.EnemyUnitList.Last();
    }

    /// <summary>
    /// Tests done before each frame and stops as soon as it holds; time is counted in steps of
    /// Host.FrameTime, and done is tried once more after the last step, so a condition met on the
    /// final frame still passes.
    /// </summary>
    static bool RunUntil(System.Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += Host.FrameTime)
        {
            if (done()) return true;
            Host.Frame();
        }
        return done();
    }

    [Fact]
    public void LevelOneIsWonByWaitingWithTheStartingTeam()
    {
        PlayerPrefs.SetInt("NEWBEGUIDE", 1);
        Load("Main");
        foreach (int id in new[] { 1, 2 }) Game.UpdateOwnTeam(id);
        Game.UpdateUnitLevelDic(3, 1);
        Game.UpdateOwnTeam(3);
        Click("Canvas/StartBtn");
        Click("Canvas/ChapterUI/Scroll View/Viewport/Content/Item(Clone)");
        Host.Run(0.6f);
        Click("Canvas/LevelDetialPanel/start btn");
        Host.Run(0.7f);

        Assert.Equal("BGM_NORMAL_1", Singleton<SoundManager>.Instance.musicChannel.clip.name);
        // The rule screen holds time at scale 0, and closing it resumes at 1.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Host.Find(UI + "BattleRuleUI"));
        Click(UI + "BattleRuleUI/close btn");
        Assert.Equal(1, Time.timeScale);

        BattleManager battle = Singleton<BattleManager>.Instance;
        Host.Run(3.5f);
        // After 3.5 s only unit id 1 has been spawned on our side, and the first slot's cooldown
        // image is refilling.
        Assert.Equal(new[] { 1 }, battle.MyUnitList.Select(u => u.UnitId).Distinct());
        Assert.True(Find<Image>(UI + "BattleUI/own/item1/cd").fillAmount < 1);
        bool hit = false;
        // hit is latched with |=, so a damage number seen on any frame counts even though such
        // numbers are destroyed soon after they appear.
        Assert.True(RunUntil(() => (hit |= Object.FindObjectOfType<HUDText>() != null) && battle.BattleState == BattleState.Finish, 90));
        Assert.True(battle.EnemyUnitList.All(u => u.UnitId == 10));
        Host.Run(1.1f);
        Assert.Equal("YOU WIN", Text(UI + "BattleResultUI/bg/result"));
        // Coins start at 200, as the gold test shows, so the win paid something.
        Assert.True(Game.Coin > 200);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void CountersAndHealthShiftDamageBothWays()
    {
        BattleManager battle = Battle(1);
        // Called before any unit is added; the exact hit points expected below assume only the
        // hand-called attacks land.
        battle.SetBattleEnd();
        Unit mage = Own(battle, 4, 1, new Vector3(0, 0, 1));
        Unit griffin = Enemy(battle, 5, 1, new Vector3(0, 0, 5));
        Host.Frame();
        mage.TargetUnit = griffin;
        griffin.TargetUnit = mage;

        mage.AttackTarget();
        // The mage (4) hits the griffin (5) for 16 × 1.3 = 20.8, leaving 99.2; the number shows
        // -20, the fraction dropped.
        Assert.Equal(120 - 16 * 1.3f, griffin.CurHp, 3);
        var number = Object.FindObjectOfType<HUDText>();
        Assert.Equal("-20", number.text.text);
        float y = number.transform.position.y;
        griffin.AttackTarget();
        // The griffin hits back at 0.65 of its 20: 80 - 13 = 67.
        Assert.Equal(80 - 20 * 0.65f, mage.CurHp, 3);
        mage.AttackTarget();
        // The mage's next hit is 16 × 1.4 = 22.4, more than before now that it has lost health,
        // leaving the griffin at 76.8.
        Assert.Equal(120 - 16 * 1.3f - 16 * 1.4f, griffin.CurHp, 3);
        Host.Run(0.3f);
        Assert.True(number.transform.position.y > y);
        Host.Run(0.3f);
        // The number has risen, and by about 0.6 s it is destroyed; == null is true for a
        // destroyed Unity object.
        Assert.True(number == null);
    }

    [Fact]
    public void SplashHitsNearbyAllowedTargetsAtSixtyPercent()
    {
        BattleManager battle = Battle(1);
        battle.SetBattleEnd();
        // Raises unit 1's splash radius on the shared database entry: the near enemy stands 1 from
        // the target, the far one 6.
        Singleton<DBManager>.Instance.GetUnitBaseById(1).aoeRadius = 3;
        Unit sword = Own(battle, 1, 1, new Vector3(0, 0, 0.1f));
        Unit target = Enemy(battle, 10, 1, new Vector3(0, 0, 2));
        Unit near = Enemy(battle, 10, 1, new Vector3(1, 0, 2));
        Unit air = Enemy(battle, 5, 1, new Vector3(0, 0, 3));
        Unit far = Enemy(battle, 10, 1, new Vector3(0, 0, 8));
        Host.Frame();
        sword.TargetUnit = target;
        sword.AttackTargetAOE();
        // Type 10 has 50 hit points at level 1: the target takes 18 (to 32) and the near one,
        // inside the radius, 60 % of that, 10.8 (to 39.2); the griffin, though in range, is
        // airborne and untouched, as is the distant enemy.
        Assert.Equal(new[] { 32f, 39.2f, 120f, 50f }, new[] { target, near, air, far }.Select(u => (float)System.Math.Round(u.CurHp, 3)));
    }

    [Fact]
    public void GroundMeleeUnitsLeaveAirUnitsToRangedAndAirUnits()
    {
        BattleManager battle = Battle(1);
        Unit sword = Own(battle, 1, 1, new Vector3(0, 0, 1));
        Unit archer = Own(battle, 2, 1, new Vector3(3, 0, 1));
        Unit griffin = Enemy(battle, 5, 1, new Vector3(0, 0, 5));
        Host.Run(0.2f);
        // The ground melee sword takes no target while only the griffin is there; the ranged
        // archer does, and the griffin picks the sword.
        Assert.True(sword.TargetUnit == null);
        Assert.Same(griffin, archer.TargetUnit);
        Assert.Same(sword, griffin.TargetUnit);
    }

    [Fact]
    public void RangedUnitsFireBallsThatHitTheirTarget()
    {
        BattleManager battle = Battle(1);
        Unit mage = Own(battle, 4, 1, new Vector3(0, 0, 1));
        Unit target = Enemy(battle, 1, 1, new Vector3(0, 0, 7));
        bool fired = false;
        Assert.True(RunUntil(() => (fired |= Object.FindObjectOfType<Ball>() != null) && target.CurHp < target.MaxHp, 5));
        // The mage has not moved, so it fired from where it was placed.
        Assert.True(mage.transform.position == new Vector3(0, 0, 1));
    }

    [Fact]
    public void SummonersSummonTenLevelsBelowThemselvesButAtLeastLevelOne()
    {
        BattleManager battle = Battle(1);
        // Summoner levels 14 and 8 give summons at 14 - 10 = 4 and at 1 instead of 8 - 10 = -2; in
        // 10 s each summoned twice, giving the sorted 1, 1, 4, 4.
        Own(battle, 8, 14, new Vector3(0, 0, -20));
        Own(battle, 8, 8, new Vector3(5, 0, -20));
        Host.Run(10);
        var summoned = battle.MyUnitList.Where(u => u.UnitId == 9).Select(u => u.Level).OrderBy(l => l);
        Assert.Equal(new[] { 1, 1, 4, 4 }, summoned);
        Assert.NotNull(Object.FindObjectOfType<PlayAudio>());
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void OnlyEnemyDeathsPayGoldAndTheDeadLeaveTheBattle()
    {
        BattleManager battle = Battle(1);
        Unit enemy = Enemy(battle, 10, 3, new Vector3(0, 0, 10));
        Unit own = Own(battle, 1, 1, new Vector3(0, 0, -10));
        // 0 kills the enemy, and 0.5 is also low enough for the own unit to die.
        enemy.CurHp = 0;
        own.CurHp = 0.5f;
        Host.Frame();
        // Only the level 3 enemy paid, 18 gold on top of the starting 200; both dead units are
        // destroyed and dropped from the lists, and the gold label reads :218.
        Assert.Equal(200 + 18, Game.Coin);
        Assert.True(enemy == null && own == null);
        Assert.Empty(battle.EnemyUnitList);
        Assert.Empty(battle.MyUnitList);
        Assert.Equal(":218", Text(UI + "BattleUI/gold count/Text"));
    }

    [Fact]
    public void ResultsAreRecordedForStoryAndTrialLevelsAndAdsOnlyAfterLevel3()
    {
        // Winning level 3 leaves the record at 4, logs no interstitial, and sets the next level to
        // go to as 4.
        PlayerPrefs.SetInt("HIGHT_LEVEL", 4);
        BattleManager battle = Battle(3);
        battle.TriggerResult(Camp.OWN);
        Assert.Equal(4, Game.HightLevel);
        Assert.DoesNotContain("interstitial", Log.ToString());
        Host.Run(1.1f);
        Assert.Equal(4, PlayerPrefs.GetInt("BATTLE_RESULT_GO_LEVEL_ID"));

        battle = Battle(5);
        battle.TriggerResult(Camp.OWN);
        Assert.Equal(5, Game.HightLevel);
        // Winning 5 raises the record to 5, logs a finish and sets the admob flag to 1; the two
        // losses after it leave the flag at 0, log a failure, and keep the next level at 5.
        Assert.Contains("UmSDK finish level 5", Log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("admob"));
        battle.TriggerResult(Camp.ENEMY);
        battle.TriggerResult(Camp.ENEMY);
        Assert.Equal(0, PlayerPrefs.GetInt("admob"));
        Assert.Contains("UmSDK fail level 5", Log.ToString());
        Host.Run(1.1f);
        Assert.Equal("YOU LOSE", Text(UI + "BattleResultUI/bg/result"));
        Assert.Equal(5, PlayerPrefs.GetInt("BATTLE_RESULT_GO_LEVEL_ID"));

        // Pairs of level played and next level recorded: the last story level, 60, stays 60; trial
        // level 1003 leads to 1004; 1005 stays 1005.
        foreach (var next in new[] { new[] { 60, 60 }, new[] { 1003, 1004 }, new[] { 1005, 1005 } })
        {
            battle = Battle(next[0]);
            battle.TriggerResult(Camp.OWN);
            Host.Run(1.1f);
            Assert.Equal(next[1], PlayerPrefs.GetInt("BATTLE_RESULT_GO_LEVEL_ID"));
        }
        // Trial wins raise the chapter's trial record, not the story record, which stays at 60.
        Assert.Equal(60, Game.HightLevel);
        Assert.Equal(1005, Game.ChapterTrialHightLevel(1));
    }

    [Fact]
    public void WinningReopensTheChapterListOnTheNextLevelAndALateLevelIsLost()
    {
        BattleManager battle = Battle(1);
        battle.TriggerResult(Camp.OWN);
        Host.Run(1.1f);
        // Level 1's result has no ads button, and pressing ok plays one button sound.
        Assert.Null(Host.Find(UI + "BattleResultUI/bg/grid/ads btn"));
        Click(UI + "BattleResultUI/bg/grid/ok btn");
        Assert.Equal(1, Playing("UI_BUTTON"));
        Host.Run(0.6f);
        Assert.Equal(1, Game.HightLevel);
        // The chapter list reopens with its second item, the next level, selected.
        Assert.True(Find<LevelUIItem>("Canvas/ChapterUI/Scroll View/Viewport/Content/Item(Clone)#2").selectImage.enabled);

        // With the starting team the level 60 battle ends in a loss within 90 s; the loss keeps
        // the record at 59 and points back at level 60.
        PlayerPrefs.SetInt("HIGHT_LEVEL", 59);
        battle = Battle(60);
        Assert.True(RunUntil(() => battle.BattleState == BattleState.Finish, 90));
        Host.Run(1.1f);
        Assert.Equal("YOU LOSE", Text(UI + "BattleResultUI/bg/result"));
        Assert.Equal(59, Game.HightLevel);
        Assert.Equal(60, PlayerPrefs.GetInt("BATTLE_RESULT_GO_LEVEL_ID"));
    }

    [Fact]
    public void OnlyAfterLevel10DoesTheResultSometimesOfferAnotherGame()
    {
        const string item = UI + "BattleResultUI/SelviLinGameItemContainer/SelviLinGameItem(Clone)";
        foreach (int level in new[] { 10, 1011 })
        {
            Battle(level);
            var result = Object.FindObjectOfType<BattleUI>().battleResultUI;
            // Ten calls give an offer that shows only sometimes many chances; only the level above
            // 1000 ever shows one, and the container still holds a single item.
            for (int i = 0; i < 10; i++) result.Show(true);
            Host.Frame();
            Assert.Equal(level > 1000, Host.Find(item) != null);
        }
        Assert.Contains(Find<SelviLinGameItem>(item).name.text, new[] { "孤山远征", "小贱出宫" });
        Assert.Equal(1, Find<Transform>(UI + "BattleResultUI/SelviLinGameItemContainer").childCount);
    }

    [Fact]
    public void RewardedVideoPaysOnlyWhenAnAdIsReadyAndWatched()
    {
        BattleManager battle = Battle(1);
        var ads = Singleton<UnityAdsSDK>.Instance;
        // Test hooks make an ad ready and report it watched to the end.
        ads.testReady = true;
        ads.testResult = UnityEngine.Advertisements.ShowResult.Finished;
        battle.TriggerResult(Camp.OWN);
        Host.Run(1.1f);
        Click(UI + "BattleResultUI/bg/grid/ads btn");
        // The tip first invites watching, then confirms the reward after command is pressed; the
        // second press pays out to 3200 coins and removes the ads button.
        Assert.Equal("观看视频你将获得金币", Text(UI + "BattleResultUI/RewardTip/BG/Tip"));
        Click(UI + "BattleResultUI/RewardTip/BG/command");
        Assert.Equal("看完视频恭喜获得金币", Text(UI + "BattleResultUI/RewardTip/BG/Tip"));
        Click(UI + "BattleResultUI/RewardTip/BG/command");
        Assert.Equal(3200, Game.Coin);
        Assert.Null(Host.Find(UI + "BattleResultUI/bg/grid/ads btn"));
    }

    [Fact]
    public void ControlsPickTheSlotChangeSpeedPauseAndKeepSoundSettings()
    {
        BattleManager battle = Battle(1, true);
        Assert.Equal(0, Time.timeScale);
        Click(UI + "BattleRuleUI/guanxi btn");
        var badges = Find<Transform>(UI + "BattleRestraintUI/bg").GetComponentsInChildren<RestraintItem>();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, badges.Select(b => b.tag));
        Assert.All(badges, b => Assert.Equal("Unit_Tag_" + b.tag, b.transform.Find("tag1").GetComponent<Image>().sprite.name));
        Click(UI + "BattleRestraintUI/bg/close btn");
        Click(UI + "BattleRuleUI/close btn");
        Assert.Equal(1, Time.timeScale);

        Click(UI + "BattleUI/own/item2");
        // Picking slot 2 makes it the spawn slot; two seconds later its cooldown image is about
        // half full and equals GetCurSpawnRate.
        Assert.Equal(2, battle.OwnCurSpawnIndex);
        Host.Run(2);
        Assert.Equal(0.5f, Find<Image>(UI + "BattleUI/own/item2/cd").fillAmount, 1);
        Assert.Equal(battle.GetCurSpawnRate(), Find<Image>(UI + "BattleUI/own/item2/cd").fillAmount);

        Click(UI + "BattleUI/SpeedBtn");
        // The speed button toggles between 1.5, labelled x2, and 1; the settings screen pauses at
        // 0 and continue returns to the speed that was set.
        Assert.Equal(1.5f, Time.timeScale);
        Assert.Equal("x2", Text(UI + "BattleUI/SpeedBtn/Text"));
        Click(UI + "BattleUI/SettingBtn");
        Assert.Equal(0, Time.timeScale);
        Click(UI + "BattleSettingUI/continue btn");
        Assert.Equal(1.5f, Time.timeScale);
        Click(UI + "BattleUI/SpeedBtn");
        Assert.Equal("x1", Text(UI + "BattleUI/SpeedBtn/Text"));

        Click(UI + "BattleUI/SettingBtn");
        Click(UI + "BattleSettingUI/sound btn");
        Click(UI + "BattleSettingUI/music btn");
        // Both labels now show the off state; after exiting to Main and restarting on the same
        // prefs file both settings are still off, so they were saved.
        Assert.Equal("音效:关", Text(UI + "BattleSettingUI/sound btn/Text"));
        Assert.Equal("音乐:关", Text(UI + "BattleSettingUI/music btn/Text"));
        Click(UI + "BattleSettingUI/exit btn");
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.6f);
        Assert.NotNull(Object.FindObjectOfType<MainUI>());
        Restart("Main");
        Assert.False(Singleton<SoundManager>.Instance.SoundOpen || Singleton<SoundManager>.Instance.MusicOpen);
    }

    [Fact]
    public void TestModeShowsWinLoseAndTimeScaleButtons()
    {
        Load("Main");
        Game.testModel = true;
        Battle(1);
        // Test mode has no speed button; add and sub step the time scale by 1 from 1, and LoseBtn
        // ends the battle in a loss.
        Assert.Null(Host.Find(UI + "BattleUI/SpeedBtn"));
        Click(UI + "BattleUI/add");
        Click(UI + "BattleUI/add");
        Click(UI + "BattleUI/add");
        Assert.Equal(3, Time.timeScale);
        Click(UI + "BattleUI/sub");
        Assert.Equal(2, Time.timeScale);
        Click(UI + "BattleUI/LoseBtn");
        Host.Run(1.1f);
        Assert.Equal("YOU LOSE", Text(UI + "BattleResultUI/bg/result"));
    }

    [Fact]
    public void TheAdPopupSlidesInOnSAndBackAfterTwoSeconds()
    {
        Battle(1);
        var popup = Object.FindObjectOfType<SGAdsPanel>();
        // The popup starts hidden; pressing S slides it in, and after 2.1 s it lies between -500
        // and 620.
        Assert.DoesNotContain("SGAdsPanel/adsBtn", Host.Screen());
        Host.Key(KeyCode.S);
        Host.Run(2.1f);
        float x = popup.rectTransform.localPosition.x;
        Assert.True(x >= -500 && x <= 620);
        Assert.Contains("SGAdsPanel/adsBtn [button]", Host.Screen());
        Click(UI + "SGAdsPanel/adsBtn");
        // With no ad ready, pressing the button opens no reward tip.
        Assert.Null(Host.Find(UI + "SGAdsPanel/RewardTip"));
        Host.Run(4.1f);
        // Back at 720 after two more seconds.
        Assert.Equal(720, popup.rectTransform.localPosition.x, 3);
        Assert.DoesNotContain("SGAdsPanel/adsBtn", Host.Screen());

        Singleton<UnityAdsSDK>.Instance.testReady = true;
        Singleton<UnityAdsSDK>.Instance.testResult = UnityEngine.Advertisements.ShowResult.Finished;
        Host.Key(KeyCode.S);
        Host.Run(2.1f);
        Click(UI + "SGAdsPanel/adsBtn");
        Click(UI + "SGAdsPanel/RewardTip/command");
        // With an ad ready and watched, the popup's reward also pays out to 3200 coins.
        Assert.Equal(3200, Game.Coin);

        // A timed check that finds the battle not running is followed by later ones, which find it
        // running (with no units and no spawns here, so it lasts) and slide the popup in.
        var battle = Singleton<BattleManager>.Instance;
        battle.BattleState = BattleState.Ready;
        Host.Run(25);
        // Through 25 s in the Ready state the popup never slides in.
        Assert.Equal(720, popup.rectTransform.localPosition.x, 3);
        battle.enabled = false;
        foreach (Unit unit in battle.MyUnitList.Concat(battle.EnemyUnitList).ToList()) Object.Destroy(unit.gameObject);
        battle.BattleState = BattleState.Running;
        Assert.True(RunUntil(() => popup.rectTransform.localPosition.x < 720, 60));
    }

    [Fact]
    public void InTheBattleTestSceneTheTwoUnitsFightUntilOneDies()
    {
        Load("BattleTest");
        var test = Object.FindObjectOfType<BattleTest>();
        Unit first = test.unit1, second = test.unit2;
        // The scene's on-screen GUI includes this instruction line.
        Assert.Contains("gui:   - click spheres", Host.Screen());
        Assert.True(RunUntil(() => first == null, 30));
        // The second unit is at full health, so it came out of the fight with no lasting damage.
        Assert.True(second != null && second.CurHp == second.MaxHp);
    }
}
