/*
 * Drives the game's scenes through the shared GameTest host. Each test seeds PlayerPrefs, loads a
 * scene, clicks UI paths and advances simulated time with Host.Run, then checks the game's
 * singletons and the texts found under the canvas. The static helpers build the hierarchy paths
 * that repeat across tests, so list items, army entries and detail fields are reached the same way
 * everywhere. Order matters: prefs are written before Load because the assertions expect the
 * loaded state to reflect them, and a Host.Run follows every click whose result appears only after
 * a timed transition.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start, the chapter map, the level lists, the level detail with the team, the guide.
public class MainTests : GameTest
{
    /// <summary>
    /// Prefix shared by every path inside the level detail panel; it must match the scene
    /// hierarchy's spelling exactly.
    /// </summary>
    const string Panel = "Canvas/LevelDetialPanel/";

    /// <summary>
    /// Clones of one prefab share a name, so the nth same-named sibling is addressed with a "#n"
    /// suffix and the first takes none: Item(1) is the bare path, Item(3) ends in "Item(Clone)#3".
    /// </summary>
    static string Item(int n) { return "Canvas/ChapterUI/Scroll View/Viewport/Content/Item(Clone)" + (n > 1 ? "#" + n : ""); }
    /// <summary>
    /// Army entries are named after the unit id, not their place in the list, so Army(3) finds unit
    /// 3 however the list is sorted.
    /// </summary>
    static string Army(int id) { return Panel + "armyList/Scroll View/Viewport/Content/" + id; }
    /// <summary>
    /// Picks the last playing effect channel in channel order, or null when none plays; callers
    /// check it right after a click, while the clip is still running.
    /// </summary>
    static string LastSound()
    {
        var playing = Singleton<SoundManager>.Instance.audioChannels.Where(a => a.isPlaying).ToList();
        return playing.Count == 0 ? null : playing.Last().clip.name;
    }

    /// <summary>
    /// Opens the detail of the given level in the first chapter: the start button shows the level
    /// list, the item opens the detail, and 0.6 s covers the transition. With guided false the
    /// guide key starts unset, and the guide test shows the guide running in that case.
    /// </summary>
    void OpenDetail(int level, bool guided = true)
    {
        if (guided) PlayerPrefs.SetInt("NEWBEGUIDE", 1);
        Load("Main");
        Click("Canvas/StartBtn");
        Click(Item(level));
        Host.Run(0.6f);
    }

    [Fact]
    public void LogoGivesWayToMainWithTheManagersKeptAndTheSavedStateRestored()
    {
        // Music is muted in the prefs before the logo scene, so the final asserts show the saved
        // setting applied at startup.
        PlayerPrefs.SetInt("MusicKey", SoundManager.SOUND_MUTE);
        Load("Logo");
        // Captured in the logo scene so that Assert.Same after the switch proves the same manager
        // object carried over into the main scene.
        var managers = Object.FindObjectOfType<GameManager>().gameObject;
        // 1.5 s is too early for the main UI and 2.1 s in total is enough, which brackets the
        // logo's delay between the two runs.
        Host.Run(1.5f);
        Assert.Null(Object.FindObjectOfType<MainUI>());
        Host.Run(0.6f);
        Assert.NotNull(Object.FindObjectOfType<MainUI>());
        Assert.Same(managers, Object.FindObjectOfType<GameManager>().gameObject);
        Assert.Equal(2, Singleton<Main>.Instance.selvilinGameDataList.Count);
        // A fresh save: 200 coins, units 1 and 2 at level 1, unit 3 unowned at level 0, and all
        // three team slots empty.
        Assert.Equal(200, Game.Coin);
        Assert.Equal(new[] { 1, 1, 0 }, new[] { Game.UnitLevelDic[1], Game.UnitLevelDic[2], Game.UnitLevelDic[3] });
        Assert.Equal(new[] { 0, 0, 0 }, Game.OwnTeamDic.Values);
        Assert.Equal(8, Game.RestrainDic.Count);
        Assert.Equal(120, Singleton<DBManager>.Instance.LevelDesignList.Count);
        Assert.Equal("翠绿平原", Text("Canvas/ChapterName"));
        Assert.False(Singleton<SoundManager>.Instance.MusicOpen);
        Assert.True(Singleton<SoundManager>.Instance.musicChannel.mute);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ArrowsAndSwipesMoveBetweenChaptersAndLockedChaptersRefuse()
    {
        Load("Main");
        var camera = Camera.main.transform;
        var main = Object.FindObjectOfType<MainUI>();
        // The first chapter has no left arrow at all, so Find returns null.
        Assert.Null(Host.Find("Canvas/LeftBtn"));
        Click("Canvas/RightBtn");
        // The camera slides 90 units per chapter, so chapter 2 sits at x = 90 and chapter 3 at
        // 180, compared to three decimals.
        Host.Run(0.6f);
        Assert.Equal("幽暗森林", Text("Canvas/ChapterName"));
        Assert.Equal(90, camera.position.x, 3);
        Assert.Equal(new[] { true, true, true, false }, main.mapObject.Take(4).Select(m => m.activeSelf));
        // Chapter 2 is locked on a fresh save, so its go label is hidden and the lock shown.
        Assert.False(main.goText.enabled);
        Assert.True(main.lockImage.enabled);

        // Neither list opens for a locked chapter; the error sound is the only response.
        Click("Canvas/StartBtn");
        Click("Canvas/TrialBtn");
        Assert.Null(Host.Find("Canvas/ChapterUI"));
        Assert.Equal("ERROR_TIP", LastSound());

        // A 700-pixel leftward swipe moves on one chapter, exactly as the right arrow does.
        Assert.Null(Host.Drag("Canvas", -700, 0));
        Host.Run(0.6f);
        Assert.Equal("荒芜沙漠", Text("Canvas/ChapterName"));
        Assert.Equal(180, camera.position.x, 3);
        // A 300-pixel drag the other way leaves the camera at 180, so it changes no chapter.
        Host.Drag("Canvas", 300, 0);
        Host.Run(0.6f);
        Assert.Equal(180, camera.position.x, 3);
        // From chapter 3, nine more presses reach chapter 12, the last, where the right arrow is
        // gone and the left one remains.
        for (int i = 0; i < 9; i++) Click("Canvas/RightBtn");
        Assert.Equal("最终要塞", Text("Canvas/ChapterName"));
        Assert.Null(Host.Find("Canvas/RightBtn"));
        Assert.NotNull(Host.Find("Canvas/LeftBtn"));
    }

    [Fact]
    public void HighestOpenChapterFollowsTheNextLevelUntilLevel60()
    {
        Load("Main");
        // HightLevel is the highest cleared level, and the chapter follows the next level at five
        // per chapter: 0 and 4 give next levels 1 and 5, chapter 1; 5 gives level 6, chapter 2; 59
        // gives 60, chapter 12; 60 stays at 12, the last chapter.
        foreach (var pair in new[] { new[] { 0, 1 }, new[] { 4, 1 }, new[] { 5, 2 }, new[] { 59, 12 }, new[] { 60, 12 } })
        {
            Game.HightLevel = pair[0];
            Assert.Equal(pair[1], Game.HightChapterID());
        }
    }

    [Fact]
    public void StoryAndTrialListsShowLabelsAndClearedCurrentAndLockedLevels()
    {
        // Two levels cleared: items 1 and 2 show cleared, item 3 is the current one, and items 4
        // and 5 are masked with their buttons off.
        PlayerPrefs.SetInt("HIGHT_LEVEL", 2);
        Load("Main");
        Click("Canvas/StartBtn");
        Assert.Equal("翠绿平原", Text("Canvas/ChapterUI/chapter name"));
        // Captured once and read again after the trial list opens, which shows the list reuses the
        // same item components for trials.
        var items = Enumerable.Range(1, 5).Select(n => Find<LevelUIItem>(Item(n))).ToList();
        Assert.Equal(new[] { "1-1", "1-2", "1-3", "1-4", "1-5" }, items.Select(i => i.detial.text));
        Assert.Equal(new[] { true, true, false, false, false }, items.Select(i => i.clearedText.enabled));
        Assert.Equal(new[] { false, false, true, false, false }, items.Select(i => i.selectImage.enabled));
        Assert.Equal(new[] { true, true, true, false, false }, items.Select(i => i.btn.enabled));
        Assert.Equal(new[] { false, false, false, true, true }, items.Select(i => i.maskImage.enabled));
        // Host.Click refuses a disabled button and returns this message instead of clicking.
        Assert.Equal("button off at " + Item(4), Host.Click(Item(4)));
        Click("Canvas/ChapterUI/back btn");
        Assert.Null(Host.Find("Canvas/ChapterUI"));

        Click("Canvas/TrialBtn");
        Assert.Equal(new[] { "试炼1-1", "试炼1-2", "试炼1-3", "试炼1-4", "试炼1-5" }, items.Select(i => i.detial.text));
        // No trial cleared yet, so the record reads 1000; trial ids start there, which is why the
        // formula test filters them out with Id < 1000. Only the first trial is open and selected.
        Assert.Equal(1000, Game.ChapterTrialHightLevel(1));
        Assert.Equal(new[] { true, false, false, false, false }, items.Select(i => i.btn.enabled));
        Assert.True(items[0].selectImage.enabled);
        // 0.2 s lets the switch to the trial list settle before the item is clicked, and one click
        // sound is then playing.
        Host.Run(0.2f);
        Click(Item(1));
        Assert.Equal(1, Playing("UI_BUTTON"));
    }

    [Fact]
    public void AStoredTrialRecordIsKeptAndOnlyReplacedBelow1000()
    {
        // A stored record of 1003 is kept: trials 1 to 3 show cleared and trial 4 is the current
        // one.
        PlayerPrefs.SetInt(string.Format(ConstVar.PlayerPrefs_CHAPTER_TRIAL_HIGHT_LEVEL, 1), 1003);
        Load("Main");
        Click("Canvas/TrialBtn");
        Assert.Equal(1003, Game.ChapterTrialHightLevel(1));
        Assert.True(Find<LevelUIItem>(Item(4)).selectImage.enabled);
        Assert.True(Find<LevelUIItem>(Item(3)).clearedText.enabled);
    }

    [Fact]
    public void DetailBuysUpgradesAndFieldsUnitsWithinTheRulesAndStartsTheBattle()
    {
        OpenDetail(1);
        Assert.Equal("1-1", Text(Panel + "level name"));
        // The fresh balance of 200, with the level cap at 2 and unit 3 priced at 150 to buy.
        Assert.Equal(" : 200", Text(Panel + "gold count/Text"));
        Assert.Equal("限制等级:2", Text(Panel + "Max Level"));
        Assert.Equal("LV.1 剑士", Text(Panel + "detial/lv"));
        Assert.Equal("buy : 150 g", Text(Army(3) + "/lv"));

        // Unit 4 is unowned and its price is beyond 200 coins, so the purchase fails and its level
        // stays 0.
        Click(Army(4));
        Assert.Equal("购买", Text(Panel + "detial/upgrade/text"));
        Click(Panel + "detial/upgrade");
        Assert.Equal("金币不足", Text("Canvas/MessageTipUI(Clone)/root/content"));
        Assert.Equal(0, Game.UnitLevelDic[4]);
        // Buying unit 3 costs 150: 200 - 150 leaves 50.
        Click(Army(3));
        Click(Panel + "detial/upgrade");
        Assert.Equal(1, Game.UnitLevelDic[3]);
        Assert.Equal(" : 50", Text(Panel + "gold count/Text"));
        Assert.Equal("LV.1 盾兵", Text(Panel + "detial/lv"));

        // Upgrading unit 1 costs 20: 50 - 20 leaves 30, and unit 1 goes to level 2.
        Click(Army(1));
        Assert.Equal("20", Text(Panel + "detial/upgrade/cost"));
        Click(Panel + "detial/upgrade");
        Assert.Equal(2, Game.UnitLevelDic[1]);
        Assert.Equal(30, Game.Coin);
        // Level 2 is the cap, so this press changes nothing and costs nothing.
        Click(Panel + "detial/upgrade");
        Assert.Equal(2, Game.UnitLevelDic[1]);
        Assert.Equal("不能超过限制等级", Text("Canvas/MessageTipUI(Clone)/root/content"));

        // Clicking an owned unit fields it: units 1 and 2 are in, while unit 3 was clicked before
        // it was bought and never joined, so starting needs a third.
        Click(Army(2));
        Click(Panel + "start btn");
        Assert.Equal("请上阵三个兵种", Text("Canvas/MessageTipUI(Clone)/root/content"));
        // Unit 3 is owned now and fills slot 3; slot 1 shows unit 1 at its upgraded level.
        Click(Army(3));
        Assert.Equal(new[] { 1, 2, 3 }, Game.OwnTeamDic.Values);
        Assert.Equal("LV.2", Text(Panel + "own/item1/lv"));
        // The x on slot 2 empties that slot only, and clicking unit 2 again puts it back into the
        // first empty slot.
        Click(Panel + "own/item2/xbtn");
        Assert.Equal(new[] { 1, 0, 3 }, Game.OwnTeamDic.Values);
        Click(Army(2));
        Assert.Equal(new[] { 1, 2, 3 }, Game.OwnTeamDic.Values);

        // Starting shows the loading panel and sets the current level right away; the battle scene
        // exists after 0.6 s.
        Click(Panel + "start btn");
        Assert.True(Game.loadingPanel.activeSelf);
        Assert.Equal(1, Game.CurLevel);
        Host.Run(0.6f);
        Assert.NotNull(Object.FindObjectOfType<BattleManager>());
        Assert.Equal(0, Host.Exceptions);

        // Coins, unit levels and team survive a restart of the main scene, so each change was
        // written to the prefs.
        Restart("Main");
        Assert.Equal(30, Game.Coin);
        Assert.Equal(new[] { 2, 1, 1 }, new[] { Game.UnitLevelDic[1], Game.UnitLevelDic[2], Game.UnitLevelDic[3] });
        Assert.Equal(new[] { 1, 2, 3 }, Game.OwnTeamDic.Values);
    }

    [Fact]
    public void TheTeamIsAToggleOfThreeSlotsAndTheArmyListPutsItFirst()
    {
        // Units 4 and 5 at level 3, and unit 2 seeded into team slot 1, whose key is 1-based.
        PlayerPrefs.SetInt("MY_UNIT_5_LEVEL", 3);
        PlayerPrefs.SetInt("MY_UNIT_4_LEVEL", 3);
        PlayerPrefs.SetInt("OWN_TEAM_1_ID", 2);
        OpenDetail(1);
        // The team member comes first; in this seed the rest follow by falling level (4 and 5 at
        // 3, then 1, then the unowned) and only entries with IsShow > 0 appear. The detail opens
        // on the first entry, unit 2.
        Assert.Equal(new[] { 2, 4, 5, 1, 3, 6, 7, 8 }, Singleton<DBManager>.Instance.UnitBaseList.Where(u => u.IsShow > 0).Select(u => u.Id));
        Assert.Equal("LV.1 弓手", Text(Panel + "detial/lv"));

        // Units 1 and 4 fill slots 2 and 3; with all three slots full, unit 5 is ignored.
        foreach (int id in new[] { 1, 4, 5 }) Game.UpdateOwnTeam(id);
        Assert.Equal(new[] { 2, 1, 4 }, Game.OwnTeamDic.Values);
        // Toggling a fielded unit empties its slot; unit 5 then takes the first empty slot, slot
        // 2, and that slot's pref is written.
        Game.UpdateOwnTeam(1);
        Assert.Equal(new[] { 2, 0, 4 }, Game.OwnTeamDic.Values);
        Game.UpdateOwnTeam(5);
        Assert.Equal(new[] { 2, 5, 4 }, Game.OwnTeamDic.Values);
        Assert.Equal(5, PlayerPrefs.GetInt("OWN_TEAM_2_ID"));
    }

    [Fact]
    public void ATrialIsNamedAfterItsFirstEnemyAndLevel25IsFull()
    {
        // With unit 1 at 25 and no team it heads the list; 25 counts as full, so the button says
        // full and pressing it only shows a message.
        PlayerPrefs.SetInt("MY_UNIT_1_LEVEL", 25);
        PlayerPrefs.SetInt("NEWBEGUIDE", 1);
        Load("Main");
        Click("Canvas/TrialBtn");
        Click(Item(1));
        Host.Run(0.6f);
        Assert.Equal("哥布林-试炼", Text(Panel + "level name"));
        Assert.Equal("满级", Text(Panel + "detial/upgrade/text"));
        Click(Panel + "detial/upgrade");
        Assert.Equal("已经满级", Text("Canvas/MessageTipUI(Clone)/root/content"));
    }

    [Fact]
    public void TheGuideLeadsThroughTwoPicksAThirdUnitItsPurchaseAndFieldingIt()
    {
        // The guide key is unset when the panel opens and already 1 right after, so showing the
        // guide stores it.
        OpenDetail(1, false);
        Assert.Equal(1, PlayerPrefs.GetInt("NEWBEGUIDE"));
        // Five presses on the guide hand, each followed by 0.2 s for the next step to appear.
        for (int step = 0; step < 5; step++)
        {
            // The units the hand has passed and the bought unit's upgrade button keep their own handlers.
            if (step == 2)
            {
                Click(Army(1));
                Click(Army(2));
                Assert.Equal("LV.1 弓手", Text(Panel + "detial/lv"));
            }
            if (step == 4)
            {
                // By step 4 the guide has bought unit 3 for 150, leaving 50; taking 40 more leaves
                // 10, too little for unit 3's next upgrade, so the button refuses and the balance
                // ends at 10.
                Game.UpdateCoin(-40);
                Click(Panel + "detial/upgrade");
                Assert.Equal("金币不足", Text("Canvas/MessageTipUI(Clone)/root/content"));
            }
            Assert.NotNull(Host.Find(Panel + "Guide/hand"));
            Click(Panel + "Guide/hand");
            Host.Run(0.2f);
        }
        // After the fifth step the guide object is gone and the guided team is fielded.
        Assert.Null(Host.Find(Panel + "Guide"));
        Assert.Equal(new[] { 1, 2, 3 }, Game.OwnTeamDic.Values);
        Assert.Equal(1, Game.UnitLevelDic[3]);
        Assert.Equal(10, Game.Coin);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void SoundPlaysMusicAndEffectsOnFreeChannelsAndKeepsMuteAcrossARestart()
    {
        Load("Main");
        var sound = Singleton<SoundManager>.Instance;
        // On load the music channel plays the normal background track in a loop.
        Assert.Equal("BGM_NORMAL", sound.musicChannel.clip.name);
        Assert.True(sound.musicChannel.isPlaying && sound.musicChannel.loop);
        sound.PlayAudio("UI_BUTTON", false, 0.5f);
        // ChangePitch leaves the first channel, the one just used, at 0.7 and the second at 1.
        sound.ChangePitch();
        Assert.Equal(new[] { 0.7f, 1f }, sound.audioChannels.Take(2).Select(a => a.pitch));
        // Eleven effects are started back to back; by the eleventh no channel is free, and the
        // failure is only logged.
        for (int i = 0; i < 9; i++) sound.PlayAudio("ERROR_TIP", false);
        sound.PlayAudio("UI_BUTTON", false);
        Assert.Contains("null == audio source", Log.ToString());
        // The short clips end within 0.3 s, which frees a channel again.
        Host.Run(0.3f);
        Assert.NotNull(sound.FindAudioChannel());
        sound.ResumePitch();
        Assert.All(sound.audioChannels, a => Assert.Equal(1f, a.pitch));
        sound.ClearAllAudioClip();
        Assert.All(sound.audioChannels, a => Assert.Null(a.clip));

        // Stopping sound and music persists: after the restart both flags are off and every
        // channel is muted, and ResumeSound reopens only the effects.
        sound.StopSound();
        sound.StopMusic();
        Restart("Main");
        sound = Singleton<SoundManager>.Instance;
        Assert.False(sound.SoundOpen || sound.MusicOpen);
        Assert.True(sound.musicChannel.mute && sound.audioChannels.All(a => a.mute));
        sound.ResumeSound();
        Assert.True(sound.SoundOpen && !sound.audioChannels[0].mute);
    }

    [Fact]
    public void FormulasScaleWithLevelAsWritten()
    {
        var db = new GameObject().AddComponent<DBManager>();
        // The expected values are fixed outputs of the data formulas for these inputs; level 0
        // returns the base HP unchanged, and the level-up cost comes back as an integer.
        Assert.Equal(122.4f, db.CalculationHP(100, 10, 3), 3);
        Assert.Equal(100f, db.CalculationHP(100, 10, 0), 3);
        Assert.Equal(14.4f, db.CalculationAttack(10, 2, 3), 3);
        Assert.Equal(20.8f, db.CalculationDropGold(10, 4, 3), 3);
        Assert.Equal(212, db.CalculationLevelUpCost(100, 50, 3));
        Assert.Equal(11f, db.CalculationDefense(5, 2, 3), 3);
        Assert.Null(db.GetUnitBaseById(99));
        // Chapter 12 holds story levels 56 to 60, five per chapter, with the trial ids (1000 and
        // up) filtered out.
        Assert.Equal(new[] { 56, 57, 58, 59, 60 }, db.GetChapterLevelList(12).Where(l => l.Id < 1000).Select(l => l.Id));
    }

    [Fact]
    public void OnlyTheFirstEntryOfADayCountsAsFirst()
    {
        // The first call of the day returns true and records it, so an immediate second call is
        // false; overwriting the stored value makes the next call count as first again.
        Assert.True(Util.IsTodayFirstEnterGame());
        Assert.False(Util.IsTodayFirstEnterGame());
        PlayerPrefs.SetInt("TODAY_FIRST_ENTER_GAME", 20000101);
        Assert.True(Util.IsTodayFirstEnterGame());
    }
}
