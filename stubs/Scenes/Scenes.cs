// Stand-in for the editor-made scenes and prefabs: each is built in code with only the objects,
// components and Inspector values that the scripts look up or bind, and registered with the host
// under the name SceneManager loads or the path Resources.Load asks for.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Logo", BuildLogo);
        Host.RegisterScene("Main", BuildMain);
        Host.RegisterScene("Battle", BuildBattle);
        Host.RegisterScene("BattleTest", BuildBattleTest);
        Host.RegisterScene("Example", BuildExample);
        Host.RegisterPrefab("GUI/BattleCanvas", BattleCanvas);
        Host.RegisterPrefab("HUD/HUDText", HudText);
        Host.RegisterPrefab("Effects/Die", () => Node("DieEffect", null).AddComponent<ParticleSystem>().gameObject);
        Host.RegisterPrefab("Effects/Spawn", SpawnEffect);
        Host.RegisterPrefab("Effects/Ball", MagesBall);
        foreach (var unit in Characters) Host.RegisterPrefab("Characters/" + unit.Key, CharacterBuilder(unit.Key, unit.Value));
        Host.RegisterPrefab("UI/Panel/MessageTipUI", MessageTipUI);
        Host.RegisterPrefab("UI/Panel/MessageBoxUI", MessageBoxUI);
        Host.RegisterPrefab("UI/Panel/AdsPanel", AdsPanel);
        Host.RegisterPrefab("UI/Panel/RateUsPanel", RateUsPanel);
        Host.RegisterPrefab("UI/Panel/MessageAdsUI", MessageAdsUI);
        Host.RegisterPrefab("UI/Panel/MessageAdsTweenUI", MessageAdsTweenUI);
        Host.RegisterPrefab("UI/Item/SelviLinGameItem", SelviLinGameItem);
    }

    // ---------------------------------------------------------------- building blocks

    static GameObject Node(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    static Text Label(Transform parent, string name, string text)
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Btn(Transform parent, string name, string label = null)
    {
        var button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        if (label != null) Label(button.transform, "Text", label);
        return button;
    }

    // A screen-space canvas covers the screen, its centre at the screen's centre.
    static GameObject Canvas(string name, Transform parent)
    {
        var go = Node(name, parent);
        go.AddComponent<Canvas>();
        go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        return go;
    }

    static GameObject UICanvas(string name)
    {
        var go = Canvas(name, null);
        var ui = go.AddComponent<UIManager>();
        ui.canvasScaler = go.AddComponent<CanvasScaler>();
        ui.rootCanvas = go.GetComponent<Canvas>();
        return go;
    }

    static Sprite Icon(string name)
    {
        return Resources.Load<Sprite>("UI/Art/ICON/" + name);
    }

    static GameObject Camera(string name, bool main)
    {
        var go = Node(name, null);
        go.AddComponent<Camera>();
        if (main) go.tag = "MainCamera";
        return go;
    }

    // ---------------------------------------------------------------- the managers, kept across scenes

    // "Logo" holds them; a scene started on its own makes them when they are missing.
    static void Managers()
    {
        if (Object.FindObjectOfType<GameManager>() != null) return;
        var go = Node("Managers", null);
        var main = go.AddComponent<Main>();
        main.gameType = EGameType.WarOfHill;
        main.channelType = EChannelType.GooglePlay;

        var game = go.AddComponent<GameManager>();
        // The Inspector's test mode, which a developer turns on: GAME_TEST_MODEL=1.
        game.testModel = System.Environment.GetEnvironmentVariable("GAME_TEST_MODEL") == "1";
        var icons = new List<Sprite>();
        foreach (var unit in Resources.Load<UnitBaseAsset>("data/UnitBaseAsset").unitBaseList) icons.Add(Icon(unit.icon));
        for (int i = 1; i <= 8; i++) icons.Add(Icon("Unit_Tag_" + i));
        game.iconSprite = icons.ToArray();
        game.loadingPanel = Canvas("LoadingCanvas", go.transform);
        game.loadingPanel.AddComponent<LoadingPanel>().tipText = Label(game.loadingPanel.transform, "tip", "");
        game.loadingPanel.SetActive(false);

        go.AddComponent<DBManager>();
        go.AddComponent<SoundManager>();
        go.AddComponent<SGEventManager>();
    }

    static void BuildLogo()
    {
        Managers();
        var logo = Add<LogoPanel>("Logo", null);
        logo.logoDurTime = 2;
        logo.NextScene = "Main";
    }

    // ---------------------------------------------------------------- Main: the chapter map

    static void BuildMain()
    {
        Managers();
        Camera("Main Camera", true);
        var textureCamera = Camera("TextureCamera", false).GetComponent<Camera>();
        var maps = new GameObject[12];
        for (int i = 0; i < maps.Length; i++)
        {
            maps[i] = Node("Map" + (i + 1), null);
            maps[i].transform.position = new Vector3(90 * i, 0, 0);
        }

        var canvas = UICanvas("Canvas").transform;
        var ui = canvas.gameObject.AddComponent<MainUI>();
        ui.mapObject = maps;
        Label(canvas, "ChapterName", "");
        ui.startBtn = Btn(canvas, "StartBtn");
        ui.goText = Label(ui.startBtn.transform, "Text", "开始");
        ui.lockImage = Add<Image>("Lock", ui.startBtn.transform);
        ui.selectImage = Add<Image>("Select", ui.startBtn.transform);
        ui.leftBtn = Btn(canvas, "LeftBtn", "<");
        ui.rightBtn = Btn(canvas, "RightBtn", ">");
        ui.trialBtn = Btn(canvas, "TrialBtn", "试炼");

        var detail = LevelDetail(canvas);
        var chapter = Node("ChapterUI", canvas, false);
        ui.chapterPanel = chapter.AddComponent<ChapterUI>();
        ui.chapterPanel.textureCamera = textureCamera;
        ui.chapterPanel.levelDetialPanel = detail;
        Label(chapter.transform, "chapter name", "");
        Btn(chapter.transform, "back btn", "返回");
        var viewport = Node("Viewport", Node("Scroll View", chapter.transform).transform).transform;
        Add<GridLayoutGroup>("Content", viewport);
        var item = Btn(viewport, "Item").gameObject.AddComponent<LevelUIItem>();
        item.btn = item.GetComponent<Button>();
        item.levelDetialPanel = detail;
        item.maskImage = Add<Image>("mask", item.transform);
        item.ringImage = Add<Image>("ring", item.transform);
        item.clearedText = Label(item.transform, "cleared", "已通关");
        item.detial = Label(item.transform, "detial", "");
        item.selectImage = Add<Image>("select", item.transform);
        detail.transform.SetAsLastSibling();

        var qq = Btn(canvas, "JoinQQ", "加群");
        qq.gameObject.AddComponent<JoinQQ>().btn = qq;
    }

    static LevelDetialPanel LevelDetail(Transform canvas)
    {
        var go = Node("LevelDetialPanel", canvas, false);
        var t = go.transform;
        Label(t, "level name", "");
        Label(t, "level detial", "");
        Label(Node("gold count", t).transform, "Text", "");
        Label(t, "Max Level", "");
        Btn(t, "back btn", "返回");
        Add<Image>("tip", Btn(t, "start btn", "开始战斗").transform);

        var scroll = Node("Scroll View", Node("armyList", t).transform).transform;
        var army = Btn(scroll, "item");
        UnitSlot(army.transform);
        Add<Image>("selectTip", army.transform);
        Add<Image>("select_unit", army.transform);
        army.gameObject.AddComponent<DragMe>();
        Add<GridLayoutGroup>("Content", Node("Viewport", scroll).transform);

        var detial = Node("detial", t).transform;
        var icon = Node("icon", detial).transform;
        Add<Image>("icon", icon);
        Add<Image>("tag1", Add<Image>("tag1", icon).transform);
        Add<Image>("tag2", Add<Image>("tag2", icon).transform);
        foreach (var name in new[] { "lv", "type", "hp", "attack", "speed" }) Label(detial, name, "");
        var upgrade = Btn(detial, "upgrade").transform;
        Label(upgrade, "text", "");
        Label(upgrade, "cost", "");

        foreach (var side in new[] { "own", "enemy" })
        {
            var team = Node(side, t).transform;
            for (int i = 1; i <= 3; i++)
            {
                var slot = Btn(team, "item" + i).transform;
                UnitSlot(slot);
                if (side == "own") Btn(slot, "xbtn", "x");
            }
        }
        var guide = Add<Image>("Guide", t).gameObject;
        Btn(guide.transform, "hand", "☞");
        guide.SetActive(false);
        return go.AddComponent<LevelDetialPanel>();
    }

    static void UnitSlot(Transform slot)
    {
        Label(slot, "lv", "");
        Add<Image>("icon", slot);
    }
}
