// Stand-in for the editor-made panel and item prefabs that UIManager loads, and the "Example" scene
// holding the reusable widgets that no game scene uses.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // A panel's root object holds the script; rootRect is the part that Show and Hide toggle.
    static T Panel<T>(string name, bool shown, string close = "关闭") where T : BasePanelUI
    {
        var go = Node(name, null);
        var panel = go.AddComponent<T>();
        panel.rootRect = Node("root", go.transform, shown).GetComponent<RectTransform>();
        if (close != null) panel.closeBtn = Btn(panel.rootRect, "close btn", close);
        return panel;
    }

    static GameObject MessageTipUI()
    {
        var tip = Panel<MessageTipUI>("MessageTipUI", false, null);
        tip.bgImage = Add<Image>("bg", tip.rootRect);
        tip.content = Label(tip.rootRect, "content", "");
        tip.hideTime = 2;
        return tip.gameObject;
    }

    // The box's own RectTransform is its rootRect, which GetMessageBoxUI moves under the canvas.
    static GameObject MessageBoxUI()
    {
        var box = Add<MessageBoxUI>("MessageBoxUI", null);
        box.rootRect = box.GetComponent<RectTransform>();
        box.contentText = Label(box.rootRect, "content", "");
        box.okButton = Btn(box.rootRect, "ok btn");
        box.okText = Label(box.okButton.transform, "Text", "确定");
        box.cancelButton = Btn(box.rootRect, "cancel btn");
        box.cancelText = Label(box.cancelButton.transform, "Text", "取消");
        return box.gameObject;
    }

    // Its root starts shown, so the background's fitter has started by the time a caller shows an ad.
    static GameObject AdsPanel()
    {
        var ads = Panel<AdsPanel>("AdsPanel", true);
        var bg = Add<Image>("bg", ads.rootRect);
        ads.background = bg.gameObject.AddComponent<BackgroundFitter>();
        ads.leftButton = Btn(ads.rootRect, "left btn", "<");
        ads.rightButton = Btn(ads.rootRect, "right btn", ">");
        ads.freePlayButton = Btn(ads.rootRect, "free btn");
        ads.freeButtonText = Label(ads.freePlayButton.transform, "Text", "");
        return ads.gameObject;
    }

    static GameObject RateUsPanel()
    {
        var rate = Panel<RateUsPanel>("RateUsPanel", false);
        rate.contentText = Label(rate.rootRect, "content", "");
        rate.rateButton = Btn(rate.rootRect, "rate btn", "去评分");
        return rate.gameObject;
    }

    static GameObject MessageAdsUI()
    {
        var ads = Panel<MessageAdsUI>("MessageAdsUI", false);
        Label(ads.rootRect, "content", "更多好玩的游戏");
        return ads.gameObject;
    }

    // Rises from below the screen to its centre while its tween is enabled.
    static GameObject MessageAdsTweenUI()
    {
        var ads = Panel<MessageAdsTweenUI>("MessageAdsTweenUI", false);
        ads.adsBtn = Btn(ads.rootRect, "ads btn", "免费玩");
        ads.tweenPosition = ads.gameObject.AddComponent<uTools.uTweenPosition>();
        ads.fromPos = new Vector3(0, -600, 0);
        ads.toPos = Vector3.zero;
        return ads.gameObject;
    }

    static GameObject SelviLinGameItem()
    {
        var item = Add<SelviLinGameItem>("SelviLinGameItem", null);
        item.icon = Add<Image>("icon", item.transform);
        item.name = Label(item.transform, "name", "");
        item.introduce = Label(item.transform, "introduce", "");
        item.btn = Btn(item.transform, "btn");
        item.btnText = Label(item.btn.transform, "Text", "");
        return item.gameObject;
    }

    static void BuildExample()
    {
        Managers();
        var canvas = Canvas("Canvas", null).transform;
        var curve = Add<CuruePanel>("CuruePanel", canvas);
        curve.times = 2;
        curve.barColor = Color.green;
        curve.grid = Add<GridLayoutGroup>("grid", curve.transform);
        curve.itemObj = Node("CurueItem", curve.transform);
        var bar = curve.itemObj.AddComponent<CurueItem>();
        bar.barImage = Add<Image>("bar", bar.transform);
        bar.indexText = Label(bar.transform, "index", "");
        Add<Image>("ShadowImage", canvas).gameObject.AddComponent<UGuiImageShadow>();
        Add<Image>("DragPanel", canvas).gameObject.AddComponent<uTools.uDragObject>();
    }
}
