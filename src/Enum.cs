////////////////////////////////// Info /////////////////////////////////
public enum ANIMATION_TYPE { IDLE = 0, DAMAGE, DIE, JUMP };          // 캐릭터 모션 ( 대기, 피격, 죽음, 점프 )
/// <summary>
/// Values after the first are implicit, so inserting or reordering members shifts every later
/// number.
/// </summary>
public enum BLOCK_TYPE { NORMAL = 0, WEAK, MOVING, STRONG, 
    ATTACKER, ROLL, HIDE, TOWN, WALL };
public enum KNIGHT_SKILL { NONE = 0, BOSS_COIN_DOUBLE, IMMUNITY_TRAP,
    CRITICAL, CRITICAL40, GETCOIN_50, IMMUNITY_DEVIL, NOT_MIMIC, 
    WEAPON, WEAPON_15, WEAPON_10, WEAPON_5, BOSS_COIN_X_3, MISSILE,
    HIT_COIN_DOUBLE, BUFF_ANGEL, BOSS_ONEKILL, 
    BUFF_ATTACK, BUFF_COIN, BUFF_ONEPUNCH, BUFF_SHIELD, IMMUNITY_DOWN,
    IMMUNITY_REVERSE, IMMUNITY_WEEK, MAGIC
}; //챌린지 장착 스킬
public enum OBJECT_TYPE { KNIGHT = 0, MONSTER, BOSS, ANGEL,
    ATTACKER_ARROW, ATTACKER_ICE, ATTACKER_HIDE, ATTACKER_REVERSE
}; //블럭오브젝트중 캐릭터의 오브젝트타입
public enum BLOCK_OBJECT
{
    NONE = 0, MONSTER, CHEST, COIN, TRAP, BOSS, ANGEL,
    ATTACKER, SOLDIER, SOLDIER_STOP, HITMODE_MONSTER,
    SCARECROW, BUFF_SHOP, SWEET_KNIGHT, WARP, RANK,
    TIP, UPGRADE_SHOP, ACHIVEMENT,  PRESENT, GAMBLE, QUEST, EVENT, MANAGER, HEART_ANGEL
}; // 블럭 오브젝트 종류
/// <summary>
/// NONE is -1, so ONEPUNCH is 0 and DEVIL_MAX is 7.
/// </summary>
public enum PLAYER_BUFF { NONE = -1, ONEPUNCH, POWERUP, SHIELD,
    ALLGOLD, ANGEL_MAX, REVERSE, POWERDOWN, WEAK, DEVIL_MAX };//플레이어 버프/디버프
/// <summary>
/// Values follow declaration order, not coin amount. COIN_30000 comes after NEWBIE and is 15.
/// </summary>
public enum KNIGHT_ATTRIBUTE { NONE = 0, DEFAULT, NORMAL, HIDDEN, PAY, BUFF, HIDE,
    COIN_1000, COIN_5000, COIN_10000, COIN_20000, COIN_50000, COIN_100000, LIMITED, NEWBIE, COIN_30000,
    COIN1758_900, COIN1758_4500, COIN1758_9800, COIN1758_15000, COIN1758_30000, COIN1758_50700, COIN1758_101000 };//캐릭터분류
public enum DIRECTION_TYPE { LEFT = 0, RIGHT };                                  // 캐릭터 방향 ( 왼쪽, 오른쪽 )
/// <summary>
/// Death states start at 100, so DROP_DIE is 101, FIRE_DIE 102 and HIT_MODE_CLEAR 103. LIFE alone
/// is 0.
/// </summary>
public enum CHARACTER_STATE_TYPE { LIFE = 0, BLOCK_DIE = 100, DROP_DIE,
    FIRE_DIE, HIT_MODE_CLEAR
}; //캐릭터의 사망상태
public enum OPTION_IN_TYPE { MAINMENU =0, INGAME, DIEPOPUP, CHARACTER }; //옵션 팝업의 상태

public enum MAIN_MENU_BUTTON { FREE = 0, ACHIVE, OPTION, RANK, CHANGE, PAUSE,
    INGAME_FREE, GAME_END_POPUP2, GAME_END_POPUP3, GAME_END_POPUP4, GAME_END_POPUP5, GAME_END_POPUP6 };

/// <summary>
/// NORMAL is 0 and HITMODE 1.
/// </summary>
public enum GAME_MODE { NORMAL, HITMODE };

public enum RANK_TYPE { NONE = 0, TOTAL_RANK, WEEK_RANK, HONOR };  // 랭킹 종류 ( 전체, 주간, 명예)
/// <summary>
/// NONE is -1, leaving ANDROID 0 and IOS 1.
/// </summary>
public enum RANK_DEVICE_TYPE { NONE = -1, ANDROID, IOS };  // 랭킹 기기 종류 ( 안드로이드, ios )

public enum ACHIVEMENT_TYPE { NONE = 0, KILL, TAKE, ARRIVAL, GAMBLE , LOGIN, 
    COIN, UPGRADE, FAIL,AD, LESS_100, LESS_1000, BUY }; //업적이 달성하는 행동 종류

public enum MONSTER_HP_SIZE { SMALL =0, MEDIUM, LARGE, XLARGE, XXLARGE };

//게임 종료 후 또다시?다음?변경 선택창의 첫번째 버튼 설정[0=더많은코인, 1=룰렛, 2=광고]
public enum RESTART_FIRST_BTN_TYPE { GET_MORE_COIN = 0, GAMBLE, WACH_AD };

public enum DALILYQUEST_TYPE
{
    KILL = 0, REVIVE, TAKE_COIN, DIE, BUFF, HITMODE, UPGEADE,
    LEVEL, GAMBLE, ARRIVE, SHOP, TALK, WAIT, CHEST
}; //일일 퀘스트 가능한 행동 종류


public enum RANK_IndemnifyMedal { NONE = 0, GOLD, SILVER, BRONZE };

public enum SOUND_TYPE { EFFECT = 0, BGM };   // 사운드 종류 ( 효과음, 배경음 )
public enum TRAP_TYPE { FIRE = 0, PIKE };     // 함정 종류 ( 불, 가시 )
/// <summary>
/// Bit flags: a player holds several at once in ZGPlayer._shopBuff. The names are the daily quest
/// sheet's Target_Code.
/// </summary>
public enum SHOP_BUFF { ATTACK_10 = 1, MOVE_2 = 2, MOVE_3 = 4, MOVE_4 = 8, MOVE_5 = 16, MOVE_6 = 32, MOVE_7 = 64, MOVE_8 = 128 };  // 버프 상점
public enum enumGoogleAchivement { ach_Slime = 0, ach_Orc, ach_Dknight, ach_Mino,
    ach_100B, ach_500B, ach_1000B, ach_2500B, ach_TwoHidden, ach_FourHidden };  // 구글 업적
/// <summary>
/// The packet's name in the request; the game server answers each by it.
/// </summary>
public enum SERVER_PACKET { NONE = 0, GET_USER_INFO, SET_USER_INFO, NOTIFY, SET_NOTIFY, ERROR_LOG,
    TAKE_TIME_COIN, GET_HIT_MODE, SET_HIT_MODE, SET_LOGIN_REWARD, GET_FB_QUEST, SET_FB_QUEST,
    GET_FB_FRIEND, GET_LIMITED_EDITION, BUY_LIMITED_EDITION, GET_PRESENT, GET_RANK, GET_HONOR };  // 서버 패킷
