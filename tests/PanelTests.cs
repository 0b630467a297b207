/*
 * Runs the UI layer on the loaded main scene. Panels come from the UIManager singleton, and each
 * fetch is followed by one Host.Frame so the new panel's first frame has run before its fields are
 * read. Opened links appear as "open url:" lines in Out, and each test compares all of Out at the
 * end, so every link it opened must appear in order and any extra line fails.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Store links and cross-promotion, the panels, and the widgets.
public class PanelTests : GameTest
{
    static UIManager UI { get { return Singleton<UIManager>.Instance; } }

    /// <summary>
    /// Fetches by name and type, then runs one frame so the panel's startup has run before the
    /// caller reads its fields.
    /// </summary>
    static T Panel<T>(string name)
    {
        T panel = UI.GetPanel<T>(name);
        Host.Frame();
        return panel;
    }

    /// <summary>
    /// Turns a component into its hierarchy path so Click presses it by path, through the same
    /// route a player's click takes.
    /// </summary>
    static string Path(Component c) { return Host.PathOf(c.gameObject); }

    [Fact]
    public void StoreLinksOpenTheGroupTheRatingPageAndAnotherGamesPage()
    {
        Load("Main");
        // The group button yields the first expected line, and the rate button yields the second,
        // this game's store page.
        Click("Canvas/JoinQQ");
        var rate = Panel<RateUsPanel>("RateUsPanel");
        rate.Show();
        Assert.Equal("留下你的宝贵意见", rate.contentText.text);
        Click(Path(rate.rateButton));
        var item = UI.GetGameItem(UI.transform);
        Host.Frame();
        // For another game the item shows that game's name, icon and free-play label, and its
        // button opens that game's page, the third line.
        item.Init(Singleton<Main>.Instance.GetSelviLinGameData(EGameType.ToiletSuccess));
        Assert.Equal(new[] { "小贱出宫", "免费玩" }, new[] { item.name.text, item.btnText.text });
        Assert.Equal("小贱出宫", item.icon.sprite.name);
        Click(Path(item.btn));
        // For the current game the same item switches its button label to the rating text.
        item.Init(Singleton<Main>.Instance.GetCurSelviLinGameData());
        Assert.Equal("评价", item.btnText.text);
        // With an id, the market link takes the app-store form built from that id, the last line.
        Util.OpenOnMarket("123");
        Assert.Equal(new[]
        {
            "open url: https://group.example/join?k=GROUP_KEY",
            "open url: https://play.google.com/store/apps/details?id=com.selvilin.safari",
            "open url: https://play.google.com/store/apps/details?id=com.selvilin.toilet.success",
            "open url: itms-apps://itunes.apple.com/app/id123",
        }, Out.ToString().Trim().Split('\n').Select(l => l.Trim()));
    }

    [Fact]
    public void EachChannelOpensItsOwnPageAndNoneOpensNothing()
    {
        Load("Main");
        var main = Singleton<Main>.Instance;
        var game = main.GetCurSelviLinGameData();
        // Each channel opens its own URL field of the game data, and None opens nothing, so four
        // calls yield three lines; null data only logs.
        foreach (var channel in new[] { EChannelType.TapTap, EChannelType.CoolApk, EChannelType.HYKB, EChannelType.None })
        {
            main.channelType = channel;
            main.OpenGameOnMarket(game);
        }
        main.OpenGameOnMarket(null);
        Assert.Equal(new[] { game.android_TAP_URL, game.android_COOL_URL, game.android_3839_URL },
            Out.ToString().Trim().Split('\n').Select(l => l.Trim().Substring("open url: ".Length)));
        Assert.Contains("data is null", Log.ToString());
    }

    [Fact]
    public void AdsCarouselWrapsBothWaysAndOpensByTipType()
    {
        Load("Main");
        UI.adsDataArray = new[]
        {
            new AdsPanelData(ETipType.OPEN_URL, EGameType.WarOfHill, "1", "https://a.example", "GuShanYuanZheng"),
            new AdsPanelData(ETipType.QUN, EGameType.None, "2", "https://b.example", "QQ"),
            new AdsPanelData(ETipType.APP_STORE, EGameType.None, "77", "https://c.example", "QQ"),
        };
        // Each time from the group entry: left twice wraps back to the last, right twice wraps on to the first.
        foreach (var clicks in new[] { new[] { 0, 2 }, new[] { 0, 0 }, new[] { 2, 0 } })
        {
            // Fetched anew on each pass, because pressing free play closes and destroys the panel,
            // as the null check after the click confirms.
            var ads = Panel<AdsPanel>("AdsPanel");
            ads.ShowAds();
            Assert.True(ads.IsShow() && ads.background.GetComponent<Image>().sprite != null);
            Host.Frame();
            while (ads.freeButtonText.text != "加群") Click(Path(ads.rightButton));
            // From the group entry (index 1): two lefts wrap 1 to 0 to 2, the app-store entry;
            // none stays on the group; two rights wrap 1 to 2 to 0, the open-URL entry.
            for (int i = 0; i < clicks[0]; i++) Click(Path(ads.rightButton));
            for (int i = 0; i < clicks[1]; i++) Click(Path(ads.leftButton));
            Click(Path(ads.freePlayButton));
            Assert.True(ads == null);
        }
        // The app-store entry builds its link from the id field and ignores its URL, while the
        // group and open-URL entries open their URL as given.
        Assert.Equal(new[] { "itms-apps://itunes.apple.com/app/id77", "https://b.example", "https://a.example" },
            Out.ToString().Trim().Split('\n').Select(l => l.Trim().Substring("open url: ".Length)));
    }

    [Fact]
    public void PanelsAreCachedUntilClosedAndReplacingOneDestroysTheOld()
    {
        Load("Main");
        Assert.Equal(new Vector2(1334, 750), UI.canvasScaler.referenceResolution);
        // While a panel is open the cache returns the same instance, asking for it under the wrong
        // type gives null, and panels are parented to the manager.
        var tip = Panel<MessageTipUI>("MessageTipUI");
        Assert.Same(tip, Panel<MessageTipUI>("MessageTipUI"));
        Assert.Null(Panel<RateUsPanel>("MessageTipUI"));
        Assert.Same(UI.transform, tip.transform.parent);

        // A second tip at 0.5 s restarts the one-second display: it still shows 0.7 s later and is
        // hidden 1.1 s after the second call.
        tip.ShowTip("one", 1);
        Host.Run(0.5f);
        tip.ShowTip("two", 1);
        Host.Run(0.7f);
        Assert.True(tip.IsShow());
        Assert.Equal("two", tip.content.text);
        Host.Run(0.4f);
        Assert.False(tip.IsShow());

        // Closing destroys the panel and drops it from the cache, so the next fetch builds a fresh
        // one.
        tip.OnClose();
        Host.Frame();
        var fresh = Panel<MessageTipUI>("MessageTipUI");
        Assert.True(tip == null && fresh != null);

        var other = Panel<MessageAdsUI>("MessageAdsUI");
        // Adding under a name already in use destroys the previous panel and replaces the entry.
        UI.AddPanel("MessageTipUI", other);
        Host.Frame();
        Assert.True(fresh == null);
        Assert.Same(other, UI.panelDic["MessageTipUI"]);
        // Removing destroys the panel; an unknown name raises nothing.
        UI.RemovePanel("MessageTipUI");
        UI.RemovePanel("none");
        Host.Frame();
        Assert.True(other == null);

        var tween = Panel<MessageAdsTweenUI>("MessageAdsTweenUI");
        Assert.True(tween.transform.localPosition == tween.fromPos);
    }

    [Fact]
    public void MessageBoxRunsItsCallbackThenClosesAndKeepsThePrefabsLabelsWhenGivenNone()
    {
        Load("Main");
        var calls = new List<string>();
        // Message boxes are not cached: every call returns a new box.
        var one = UI.GetMessageBoxUI();
        Assert.NotSame(one, UI.GetMessageBoxUI());
        // An empty OK label leaves the prefab's text, and the one-button form hides cancel.
        one.ShowMessageOneBtn("sure?", () => calls.Add("ok"), "");
        Host.Frame();
        Assert.Same(UI.transform, one.transform.parent);
        Assert.False(one.cancelButton.gameObject.activeSelf);
        Assert.Equal(new[] { "sure?", "确定" }, new[] { one.contentText.text, one.okText.text });
        // OK runs its callback and then destroys the box.
        Click(Path(one.okButton));
        Assert.True(one == null);

        var two = UI.GetMessageBoxUI();
        // The given OK label replaces the prefab's, while null for cancel keeps the prefab's
        // cancel text.
        two.ShowMessageTwoBtn("leave?", "是", null, () => calls.Add("yes"), () => calls.Add("no"));
        Host.Frame();
        Assert.Equal(new[] { "是", "取消" }, new[] { two.okText.text, two.cancelText.text });
        // Cancel runs only the cancel callback and hides the root; the yes callback never ran.
        Click(Path(two.cancelButton));
        Assert.Equal(new[] { "ok", "no" }, calls);
        Assert.False(two.rootRect.gameObject.activeSelf);
    }

    [Fact]
    public void BackgroundFitsTheHeightTheWidthOrThePortraitWidth()
    {
        Load("Main");
        var ads = Panel<AdsPanel>("AdsPanel");
        ads.ShowAds();
        Host.Frame();
        var fitter = ads.background;
        var rect = fitter.GetComponent<RectTransform>();
        // A 2:1 image on the 1334×750 canvas is wider than the screen, so it fits the height: 750
        // tall, 1500 wide, centred.
        fitter.SetImageSize(Resources.Load<Sprite>("UI/Art/AdsImage/QQ"));
        Assert.Equal(new[] { new Vector2(1500, 750), new Vector2(0.5f, 0.5f) }, new[] { rect.sizeDelta, rect.pivot });
        // A square icon fits the width instead, 1334 by 1334, pinned to the top by its pivot.
        fitter.SetImageSize(Resources.Load<Sprite>("UI/Art/ICON/Unit_Tag_1"));
        Assert.Equal(new[] { new Vector2(1334, 1334), new Vector2(0.5f, 1) }, new[] { rect.sizeDelta, rect.pivot });
        // On a portrait canvas 750 wide the 2:1 image fits the width, 750 by 375, centred.
        UI.GetRectTransform().sizeDelta = new Vector2(750, 1334);
        fitter.SetImageSize(Resources.Load<Sprite>("UI/Art/AdsImage/QQ"));
        Assert.Equal(new[] { new Vector2(750, 375), new Vector2(0.5f, 0.5f) }, new[] { rect.sizeDelta, rect.anchorMin });
    }

    [Fact]
    public void ExampleWidgetsRedrawFollowAndDrag()
    {
        Load("Example");
        var curve = Object.FindObjectOfType<CuruePanel>();
        // The curve panel builds 100 bars; pressing U redraws each bar at twice its value.
        var bars = curve.grid.GetComponentsInChildren<CurueItem>();
        Assert.Equal(100, bars.Length);
        Host.Key(KeyCode.U);
        Host.Frame();
        Assert.All(curve.valueList, (v, i) => Assert.Equal(v * 2, bars[i].barImage.rectTransform.sizeDelta.y));
        // A list shorter than the bars does not redraw them: bar 0 is not at 1 × 2.
        curve.UpdateItems(new List<float> { 1, 2 });
        Assert.NotEqual(2, bars[0].barImage.rectTransform.sizeDelta.y);

        var image = Host.Find("Canvas/ShadowImage");
        var shadow = Find<Image>("Canvas/ShadowImage_shadow");
        // The shadow copy is put first among its siblings, so it is drawn behind the image, in 30%
        // black.
        Assert.Same(shadow.transform, shadow.transform.parent.GetChild(0));
        Assert.Equal(new Color(0, 0, 0, 0.3f), shadow.color);
        image.transform.position += new Vector3(10, 20, 0);
        Host.Frame();
        // After a move the shadow follows on the next frame with a (3, 3) offset.
        Assert.True(shadow.transform.position == image.transform.position + new Vector3(3, 3, 0));
        Object.Destroy(image);
        Host.Frame();
        // Two frames pass before the shadow is gone once its image is destroyed.
        Host.Frame();
        Assert.True(shadow == null);

        // With no target set, dragging moves the panel itself by the drag delta.
        Assert.Null(Host.Drag("Canvas/DragPanel", 100, 50));
        Host.Frame();
        Assert.True(Host.Find("Canvas/DragPanel").transform.localPosition == new Vector3(100, 50, 0));
        var target = Host.Find("Canvas/CuruePanel").transform;
        Host.Find("Canvas/DragPanel").GetComponent<uTools.uDragObject>().target = (RectTransform)target;
        // With a target set, the drag moves the target and leaves the panel where it was.
        Host.Drag("Canvas/DragPanel", 10, 0);
        Host.Frame();
        Assert.True(target.localPosition == new Vector3(10, 0, 0) && Host.Find("Canvas/DragPanel").transform.localPosition == new Vector3(100, 50, 0));

        // A bar made under a scaled canvas keeps its unit local scale.
        Host.Find("Canvas").transform.localScale = new Vector3(0.5f, 0.5f, 1);
        // The new bar is the 101st child, index 100, after the existing 100.
        curve.CreateItems(new List<float> { 1 });
        Assert.True(curve.grid.transform.GetChild(100).localScale == Vector3.one);
    }

    [Fact]
    public void OwnedUnitsDragAnIconAndUnownedOnesDoNot()
    {
        PlayerPrefs.SetInt("NEWBEGUIDE", 1);
        Load("Main");
        Click("Canvas/StartBtn");
        Click("Canvas/ChapterUI/Scroll View/Viewport/Content/Item(Clone)");
        Host.Run(0.6f);
        const string army = "Canvas/LevelDetialPanel/armyList/Scroll View/Viewport/Content/";
        var owned = Find<DragMe>(army + "1");
        // Starting a drag on an owned unit makes an icon named by its id under the canvas, at the
        // pointer, with the unit's sprite; it follows the drag and is destroyed at the end.
        var pointer = new PointerEventData { position = new Vector2(300, 200) };
        owned.OnBeginDrag(pointer);
        var icon = Host.Find("Canvas/1");
        Assert.True(icon.transform.position == new Vector3(300, 200, 0));
        Assert.Same(owned.GetComponent<Image>().sprite, icon.GetComponent<Image>().sprite);
        pointer.position = new Vector2(400, 250);
        owned.OnDrag(pointer);
        Assert.True(icon.transform.position == new Vector3(400, 250, 0));
        owned.OnEndDrag(pointer);
        Host.Frame();
        Assert.True(icon == null);

        // Unit 3 is unowned on a fresh save, so no icon appears.
        Find<DragMe>(army + "3").OnBeginDrag(pointer);
        Assert.Null(Host.Find("Canvas/3"));
    }

    [Fact]
    public void LoadingShowsATipWithItsColourEachTimeItOpens()
    {
        Load("Main");
        var game = Game;
        var tips = new Dictionary<string, Color>();
        // Tips are gathered over twenty opens and keyed by text, so repeats overwrite; the asserts
        // need each of the three tips to have appeared with its colour.
        for (int i = 0; i < 20; i++)
        {
            game.LoadingPanel(true);
            var tip = game.loadingPanel.GetComponent<LoadingPanel>().tipText;
            tips[tip.text] = tip.color;
            game.LoadingPanel(false);
        }
        Assert.Equal(Color.green, tips["尝试一下其他兵种哟"]);
        Assert.Equal(Color.green, tips["攒金币给小兵升级哟~"]);
        Assert.Equal(new Color(1, 90 / 255f, 90 / 255f), tips["注意:卸载游戏进度会丢失"]);
    }
}
