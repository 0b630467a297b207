// Stand-in for the editor-made battle scenes and prefabs: the levels' battle scene, the battle canvas,
// a prefab for every unit model in the data with its effects, and the "BattleTest" scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Scenes
{
    // Every Model in data/UnitBaseAsset, with how it fights: melee, ranged (fires balls) or summoner.
    static readonly Dictionary<string, string> Characters = new Dictionary<string, string>
    {
        { "Swordsman", "melee" }, { "Archer", "ranged" }, { "Shieldman", "melee" }, { "Mage", "ranged" },
        { "Griffin", "melee" }, { "Cannoneer", "ranged" }, { "Rider", "melee" }, { "Summoner", "summoner" },
        { "Skeleton", "melee" }, { "Goblin", "melee" }, { "Dragon", "ranged" },
    };

    static Func<GameObject> CharacterBuilder(string model, string kind)
    {
        return () => Character(model, kind);
    }

    static GameObject Character(string model, string kind)
    {
        var go = Node(model, null);
        go.AddComponent<Unit>().dieEffect = Resources.Load<GameObject>("Effects/Die").GetComponent<ParticleSystem>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        var body = go.AddComponent<SphereCollider>();
        body.center = new Vector3(0, 1, 0);
        Add<Slider>("Healthbar", Node("Health", go.transform).transform);
        Node("selected object", go.transform);
        if (kind == "ranged")
        {
            var mages = go.AddComponent<Mages>();
            mages.ballSpawner = Node("ballSpawner", go.transform).transform;
            mages.ballSpawner.localPosition = new Vector3(0, 1.5f, 0.5f);
            mages.magesBall = Resources.Load<GameObject>("Effects/Ball");
            mages.animationBall = Node("animationBall", mages.ballSpawner, false);
            return go;
        }
        var melee = go.AddComponent<ShortRange>();
        melee.attackTime = 0.5f;
        if (kind == "summoner")
        {
            var summon = go.AddComponent<Summon>();
            summon.time = 0.5f;
            summon.spawnEffect = Resources.Load<GameObject>("Effects/Spawn");
        }
        return go;
    }

    static GameObject MagesBall()
    {
        var go = Node("Ball", null);
        go.AddComponent<Ball>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>().radius = 0.2f;
        return go;
    }

    static GameObject SpawnEffect()
    {
        var go = Node("SpawnEffect", null);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<PlayAudio>();
        return go;
    }

    static GameObject HudText()
    {
        var go = Node("HUDText", null);
        go.AddComponent<HUDText>().text = go.AddComponent<Text>();
        return go;
    }

    static void Hud()
    {
        var hud = Canvas("HUD", null);
        hud.AddComponent<HUDUI>();
        hud.AddComponent<bl_HUDText>().textPrefab = Resources.Load<GameObject>("HUD/HUDText").GetComponent<HUDText>();
    }

    // ---------------------------------------------------------------- the battle

    static void BuildBattle()
    {
        Managers();
        Camera("Main Camera", true);
        Node("enemySpawnPoint", null);
        Node("mySpawnPoint", null);
        var enemyCastle = Node("EnemyCastle", null);
        enemyCastle.tag = "Enemy Castle";
        enemyCastle.transform.position = new Vector3(0, 0, 31);
        var playerCastle = Node("PlayerCastle", null);
        playerCastle.tag = "Player Castle";
        playerCastle.transform.position = new Vector3(0, 0, -31);
        Add<BattleManager>("BattleManager", null);
        Hud();
    }

    static GameObject BattleCanvas()
    {
        var canvas = UICanvas("BattleCanvas");
        var t = canvas.transform;

        var ui = Add<BattleUI>("BattleUI", t);
        var b = ui.transform;
        Btn(b, "WinBtn", "胜利");
        Btn(b, "LoseBtn", "失败");
        Btn(b, "sub", "-");
        Btn(b, "add", "+");
        Btn(b, "SpeedBtn", "x1");
        Btn(b, "SettingBtn", "设置");
        Btn(b, "RuleBtn", "规则");
        Label(Node("gold count", b).transform, "Text", "");
        var own = Node("own", b).transform;
        for (int i = 1; i <= 3; i++)
        {
            var slot = Btn(own, "item" + i).transform;
            UnitSlot(slot);
            Add<Image>("cd", slot);
        }

        var setting = Node("BattleSettingUI", t, false).AddComponent<BattleSettingUI>();
        Btn(setting.transform, "continue btn", "继续");
        Btn(setting.transform, "exit btn", "退出");
        setting.soundBtn = Btn(setting.transform, "sound btn");
        setting.soundText = Label(setting.soundBtn.transform, "Text", "");
        setting.musicBtn = Btn(setting.transform, "music btn");
        setting.musicText = Label(setting.musicBtn.transform, "Text", "");

        var rule = Node("BattleRuleUI", t, false).AddComponent<BattleRuleUI>();
        Label(rule.transform, "Text", "兵种相互克制：克制对方时伤害+30%，被克制时-30%。率先攻入敌方城堡的一方获胜。");
        Btn(rule.transform, "close btn", "关闭");
        Btn(rule.transform, "guanxi btn", "克制关系");

        var restraint = Node("BattleRestraintUI", t, false).AddComponent<BattleRestraintUI>();
        var bg = Node("bg", restraint.transform).transform;
        Btn(bg, "close btn", "关闭");
        for (int tag = 1; tag <= 8; tag++)
        {
            var item = Add<Image>("item" + tag, bg).gameObject.AddComponent<RestraintItem>();
            item.tag = tag;
            Add<Image>("tag1", item.transform);
            Label(item.transform, "Text", tag.ToString());
        }
        rule.battleRestraintUI = restraint;

        var result = Node("BattleResultUI", t, false).AddComponent<BattleResultUI>();
        var resultBg = Node("bg", result.transform).transform;
        Label(resultBg, "result", "");
        var grid = Node("grid", resultBg).transform;
        Btn(grid, "ok btn", "确定");
        Btn(grid, "ads btn", "看视频得金币");
        Node("SelviLinGameItemContainer", result.transform);
        var tip = Node("BG", Node("RewardTip", result.transform).transform).transform;
        Btn(tip, "command", "确定");
        Label(tip, "Tip", "");

        // Waits off the right edge of the screen until it slides in.
        var ads = Add<SGAdsPanel>("SGAdsPanel", t);
        ads.rectTransform = ads.GetComponent<RectTransform>();
        ads.rectTransform.localPosition = new Vector3(720, 0, 0);
        ads.minX = -500;
        ads.minY = -300;
        ads.maxY = 300;
        ads.adsBtn = Btn(ads.transform, "adsBtn", "免费领金币");
        ads.rewardTipRoot = Node("RewardTip", ads.transform);
        ads.rewardTipText = Label(ads.rewardTipRoot.transform, "Tip", "");
        ads.rewardTipBtn = Btn(ads.rewardTipRoot.transform, "command", "确定");
        ads.tweenPosition = ads.gameObject.AddComponent<uTools.uTweenPosition>();
        ads.tweenPosition.enabled = false;

        ui.battleSettingUI = setting;
        ui.battleRuleUI = rule;
        ui.battleResultUI = result;
        return canvas;
    }

    // ---------------------------------------------------------------- BattleTest: two units in test mode

    static void BuildBattleTest()
    {
        Managers();
        Camera("Main Camera", true);
        var test = Add<BattleTest>("BattleTest", null);
        var prefab = Resources.Load<GameObject>("Characters/Swordsman");
        test.unit1 = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, -3), Quaternion.identity).GetComponent<Unit>();
        test.id1 = 1;
        test.level1 = 1;
        test.unit2 = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, 3), Quaternion.identity).GetComponent<Unit>();
        test.id2 = 1;
        test.level2 = 2;
        Hud();
        Add<bl_ExampleUI>("ExampleUI", null).Style = new GUIStyle();
    }
}
