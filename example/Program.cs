// An example of a caller using the reusable parts that the game itself never calls: the message box,
// ads, rate-us and message-ads panels, UI action sequences, the event manager, object pools, and the
// "Example" scene's curve, image shadow and drag panel, driven through the host API. It prints one line
// for each thing that happened; Debug output goes to standard error.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    static void Say(string line) { System.Console.WriteLine(line); }

    public static void Main()
    {
        string prefs = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".json");
        Scenes.Register();
        Host.Reset(prefs);
        Host.LoadScene("Main");
        Host.Frame();
        UIManager ui = Singleton<UIManager>.Instance;

        // Main's JoinQQ button opens the group's url.
        Say("click Canvas/JoinQQ: " + (Host.Click("Canvas/JoinQQ") ?? "clicked"));

        // A two-button message box: OK runs its callback, then the box destroys itself.
        bool okRan = false, cancelRan = false;
        MessageBoxUI box = ui.GetMessageBoxUI();
        box.ShowMessageTwoBtn("Leave the chapter?", "OK", "Cancel", () => okRan = true, () => cancelRan = true);
        Host.Frame();
        Say("message box: \"" + box.contentText.text + "\" [" + box.okText.text + "] [" + box.cancelText.text + "]");
        string okPath = Host.PathOf(box.okButton.gameObject);
        Say("click " + okPath + ": " + (Host.Click(okPath) ?? "clicked"));
        Host.Frame();
        Say("OK callback ran: " + okRan + ", cancel callback ran: " + cancelRan + ", box destroyed: " + (box == null));

        // The ads carousel: the right button pages through UIManager.adsDataArray and wraps around.
        AdsPanel ads = ui.GetPanel<AdsPanel>("AdsPanel");
        Host.Frame();
        ads.ShowAds();
        Host.Frame();
        Say("ads panel shown: " + ads.IsShow() + ", " + ui.adsDataArray.Length + " entries; showing " + AdsEntry(ads));
        for (int i = 0; i < ui.adsDataArray.Length + 1; i++)
        {
            Host.Click(Host.PathOf(ads.rightButton.gameObject));
            Host.Frame();
            Say("right button: showing " + AdsEntry(ads));
        }
        Host.Click(Host.PathOf(ads.freePlayButton.gameObject));
        Host.Frame();
        Say("free-play button clicked; ads panel closed (destroyed): " + (ads == null));

        // Rate us: the button opens the store page of Main's game for its channel.
        RateUsPanel rate = ui.GetPanel<RateUsPanel>("RateUsPanel");
        Host.Frame();
        rate.Show();
        Say("rate-us panel says: " + rate.contentText.text);
        Host.Click(Host.PathOf(rate.rateButton.gameObject));
        Host.Frame();

        // Message ads: a plain panel, and one that tweens into place once its tween is enabled.
        MessageAdsUI message = ui.GetPanel<MessageAdsUI>("MessageAdsUI");
        Host.Frame();
        message.Show();
        Say("message-ads panel shown: " + message.IsShow());
        Host.Click(Host.PathOf(message.closeBtn.gameObject));
        Host.Frame();
        Say("its close button hides it: shown " + message.IsShow());
        MessageAdsTweenUI tween = ui.GetPanel<MessageAdsTweenUI>("MessageAdsTweenUI");
        Host.Frame();
        tween.Show();
        Say("tween panel after Init: tween enabled " + tween.tweenPosition.enabled + ", localPosition " + tween.transform.localPosition
            + " (fromPos " + tween.fromPos + ", toPos " + tween.toPos + ")");
        tween.tweenPosition.enabled = true;
        for (int i = 0; i < 4; i++)
        {
            Host.Run(0.3f);
            Say(string.Format("  after {0:0.0} s: localPosition {1}, tween enabled {2}", 0.3f * (i + 1), tween.transform.localPosition, tween.tweenPosition.enabled));
        }

        // Action sequences on an image: a serial list plays its children in turn, a parallel one together.
        Image image = new GameObject("ActImage").AddComponent<Image>();
        image.transform.SetParent(ui.transform, false);
        RectTransform rect = image.rectTransform;
        var serial = new ActSerial();
        Add(serial, new UIActScale(rect, 1, 2, 0.3f), "scale");
        Add(serial, new UIActPosition(rect, Vector3.zero, new Vector3(50, 0, 0), 0.3f), "position");
        Add(serial, new UIActColor(rect, Color.white, Color.red, 0.3f), "color");
        serial.SetFinishCallBack(a => Say(string.Format("  {0:0.00} s: serial finished: scale {1}, localPosition {2}, color {3}",
            Time.time, rect.localScale, rect.localPosition, image.color)));
        Say(string.Format("serial of scale, position, color (0.3 s each) starts at {0:0.00} s", Time.time));
        serial.BeginPlay();
        Host.Run(1.5f);
        var parallel = new ActParallel();
        Add(parallel, new UIActScale(rect, 2, 1, 0.2f), "scale back");
        Add(parallel, new UIActPosition(rect, new Vector3(50, 0, 0), Vector3.zero, 0.5f), "position back");
        parallel.SetFinishCallBack(a => Say(string.Format("  {0:0.00} s: parallel finished", Time.time)));
        Say(string.Format("parallel of scale back (0.2 s) and position back (0.5 s) starts at {0:0.00} s", Time.time));
        parallel.BeginPlay();
        Host.Run(1f);

        // Events: a handler registered for a string event gets the sender and the arguments pushed.
        Singleton<EventManager>.Instance.Register("coins changed", (sender, e) =>
            Say("event handler got: type " + e.type + ", sender " + sender + ", args " + string.Join(", ", e.eventArgs.args)));
        Singleton<EventManager>.Instance.PushEvent("coins changed", "shop", 120, "gold");

        // Pools: recycled objects wait inactive under the pool's root; Get hands back the oldest first.
        new GameObject("PoolManager");
        Singleton<PoolManager>.Instance.Init();
        GameObjectPool pool = Singleton<PoolManager>.Instance.EffectControler.GetPool("spark");
        GameObject first = new GameObject("spark1"), second = new GameObject("spark2");
        pool.Recycle(first);
        pool.Recycle(second);
        Host.Frame();
        Say("recycled: " + Host.PathOf(first) + " active " + first.activeSelf + ", " + Host.PathOf(second) + " active " + second.activeSelf);
        GameObject got = pool.Get();
        Say("first Get: " + got.name + " (oldest first: " + (got == first) + "), active again " + got.activeSelf + "; then " + pool.Get().name);

        // The "Example" scene: the curve's bars, an image's shadow and a draggable panel.
        Host.LoadScene("Example");
        Host.Frame();
        CuruePanel curve = Host.Find("Canvas/CuruePanel").GetComponent<CuruePanel>();
        List<float> before = BarHeights(curve);
        Host.Key(KeyCode.U);
        Host.Frame();
        List<float> after = BarHeights(curve);
        int changed = 0;
        for (int i = 0; i < before.Count; i++) if (before[i] != after[i]) changed++;
        Say("curve: " + before.Count + " bars, first heights " + string.Join(" ", before.GetRange(0, 5)) + "; after U: "
            + string.Join(" ", after.GetRange(0, 5)) + " (" + changed + " of " + after.Count + " heights changed)");

        GameObject shadowed = Host.Find("Canvas/ShadowImage"), shadow = Host.Find("Canvas/ShadowImage_shadow");
        shadowed.transform.position = new Vector3(400, 300, 0);
        Host.Frame();
        Say("image moved to " + shadowed.transform.position + "; shadow at " + shadow.transform.position
            + ", offset " + (shadow.transform.position - shadowed.transform.position));

        Vector3 dragStart = Host.Find("Canvas/DragPanel").transform.localPosition;
        Say("drag Canvas/DragPanel by (100, 50): " + (Host.Drag("Canvas/DragPanel", 100, 50) ?? "dragged"));
        Host.Run(0.2f);
        Say("drag panel localPosition before " + dragStart + ", after " + Host.Find("Canvas/DragPanel").transform.localPosition);
        Say("script exceptions logged: " + Host.Exceptions);
        File.Delete(prefs);
    }

    // The free-play label and the background sprite show which entry is up.
    static string AdsEntry(AdsPanel ads)
    {
        Sprite sprite = ads.background.GetComponent<Image>().sprite;
        return "\"" + ads.freeButtonText.text + "\" over " + (sprite == null ? "no picture" : sprite.name);
    }

    // Adding a child gives it the list's callback; this one prints its name, then hands on to the list.
    static void Add(ActList list, Act act, string name)
    {
        list.AddChildAct(act);
        act.SetFinishCallBack(a =>
        {
            Say(string.Format("  {0:0.00} s: {1} finished", Time.time, name));
            list.OnChildActFinishCallBack(a);
        });
    }

    static List<float> BarHeights(CuruePanel curve)
    {
        var heights = new List<float>();
        foreach (CurueItem bar in curve.grid.GetComponentsInChildren<CurueItem>()) heights.Add(bar.barImage.rectTransform.sizeDelta.y);
        return heights;
    }
}
