/*
 * Shared constants: numeric unit tag, type and subtype codes, PlayerPrefs key strings, and the tag
 * names each side attacks.
 */
using System;

public class ConstVar
{

    public const int UNIT_TAG_SHORT_NORMAL = 1;		//近战
    public const int UNIT_TAG_SHORT_HEAVY = 2;		//重装
    public const int UNIT_TAG_MEAT = 3;				//肉盾
    public const int UNIT_TAG_FLY = 4;				//飞行系
    public const int UNIT_TAG_MAGIC = 5;			//法师
    public const int UNIT_TAG_LONG_NORMAL = 6;		//射手
    public const int UNIT_TAG_LONG_FIRE = 7;		//炮手
    public const int UNIT_TAG_SPEED = 8;

    public const String UM_PUSH_IN_APP_MESSAGE_MAIN = "MAIN";
    public const String UM_PUSH_IN_APP_MESSAGE_MAIN2 = "MAIN2";
    public const String UM_PUSH_IN_APP_MESSAGE_MAIN3 = "MAIN3";

    public const int UNIT_TYPE_GROUND = 1;
    public const int UNIT_TYPE_AIR = 2;

    public const int UNIT_SUB_TYPE_SHORT_RANGE = 1;
    public const int UNIT_SUB_TYPE_LONG_RANGE = 2;

    public const float WIN_DISTANCE = 1.5f;

    public const int INIT_GOLD = 200;

    /// <summary>
    /// Keys with {0} are templates for string.Format, giving one key per value, e.g. unit id 12
    /// gives "MY_UNIT_12_LEVEL".
    /// </summary>
    public const String PlayerPrefs_UNIT_LEVEL = "MY_UNIT_{0}_LEVEL";			//部队等级{0}:unitId
    public const String PlayerPrefs_GOLD = "PLAYER_GOLD";					//金币
    public const String PlayerPrefs_HIGHT_LEVEL = "HIGHT_LEVEL";				//当前最高有等级
    public const String PlayerPrefs_CHAPTER_TRIAL_HIGHT_LEVEL = "CHAPTER_{0}_TRIAL_HIGHT_LEVEL";//每章节试炼最远关卡{0}:chapterId
    /// <summary>
    /// {0} is the slot index in the team, e.g. slot 0 gives "OWN_TEAM_0_ID".
    /// </summary>
    public const String PlayerPrefs_OWN_TEAM_LIST = "OWN_TEAM_{0}_ID"; //{0}:idx 						//玩家队伍部队{0}:顺序
    public const string PlayerPrefss_Guide = "NEWBEGUIDE";//新手教学
    public const string PlayerPrefss_Battle_Guide = "BATTLE_GUIDE";

    /// <summary>
    /// These strings must equal the project's tag names exactly.
    /// </summary>
    public const String OWN_ATTACK_TAG = "Enemy";
    /// <summary>
    /// The own side attacks "Enemy" and "Enemy Castle", the enemy side attacks "Knight" and "Player
    /// Castle", so each pair names the other side's units and building.
    /// </summary>
    public const String OWN_ATTACK_BUILDING_TAG = "Enemy Castle";
    public const String ENEMY_ATTACK_TAG = "Knight";
    public const String ENEMY_ATTACK_BUILDING_TAG = "Player Castle";

    public const String BATTLE_RESULT_GO_LEVEL_ID = "BATTLE_RESULT_GO_LEVEL_ID";//完成一局官方的时候检查当前玩法，是否意味着需要出去教学

}
