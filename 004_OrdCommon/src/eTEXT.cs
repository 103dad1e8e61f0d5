namespace Ord.Common
{
    /// <summary>
    /// テキストマスター
    /// </summary>
    public enum eTEXT
    {
        /// <summary>
        /// Unit名
        /// </summary>
        UNIT_NAME = 0x0000,

        /// <summary>
        /// 種族：１文最大 13全角で折り返し OFF
        /// </summary>
        RACE = UNIT_NAME + 1000,

        /// <summary>
        /// Each entry is the base ID of a text range; the amount added to the previous base is that
        /// range's size. For example RACE = 1000 and TYPE = 1100, so RACE holds 100 IDs.
        /// </summary>
        TYPE = RACE + 100,

        /// <summary>
        /// MAP_SUBTITLE = 1120 and POTE = 1620.
        /// </summary>
        MAP_SUBTITLE = TYPE + 20,

        /// <summary>
        /// 特性名
        /// </summary>
        POTE = MAP_SUBTITLE + 500,

        POTE_EFFECT = POTE + 1000,

        /// <summary>
        /// TIME = 3620 and HOMETOWN = 3650.
        /// </summary>
        TIME = POTE_EFFECT + 1000,

        HOMETOWN = TIME + 30,

        /// <summary>
        /// 私の思い出：１文最大 26全角で折り返し 行間 70(3 行/枠) もっと見る
        /// </summary>
        UNIT_EPISODE_COLLECTION = HOMETOWN + 100,

        UNIT_INFO_COLLECTTION = UNIT_EPISODE_COLLECTION + 1000,

        RARITY = UNIT_INFO_COLLECTTION + 1000,

        SKILL_NAME = RARITY + 20,

        /// <summary>
        /// ADVICE = 6770 and UNIT_WORDS_COLLECTION = 7000, so ADVICE holds 230 IDs.
        /// </summary>
        ADVICE = SKILL_NAME + 1000,

        /// <summary>
        /// ユニットのセリフ
        /// </summary>
        UNIT_WORDS_COLLECTION = ADVICE + 230,

        /// <summary>
        /// ユニットの国
        /// </summary>
        UNIT_COUNTRY_COLLECTION = UNIT_WORDS_COLLECTION + 1000,

        /// <summary>
        /// ACTIVE_1 = 8100 and UNIT_FULLNAME_COLLECTION = 8150.
        /// </summary>
        ACTIVE_1 = UNIT_COUNTRY_COLLECTION + 100,

        /// <summary>
        /// ユニットのフルネーム
        /// </summary>
        UNIT_FULLNAME_COLLECTION = ACTIVE_1 + 50,

        /// <summary>
        /// Element
        /// </summary>
        ELEMENT_S = UNIT_FULLNAME_COLLECTION + 1000,

        /// <summary>
        /// ユニットの作品紹介
        /// </summary>
        UNIT_AREA_EPISODE_COLLECTION = ELEMENT_S + 100,

        TARGET_AREA = UNIT_AREA_EPISODE_COLLECTION + 100,

        TARGET_SHAPE = TARGET_AREA + 100,

        /// <summary>
        /// TARGET_SHAPE_INFO = 9550. Because the next base is fixed at 9650, growing any earlier
        /// range past that point makes ranges overlap.
        /// </summary>
        TARGET_SHAPE_INFO = TARGET_SHAPE + 100,

        /// <summary>
        /// A fixed base. Everything after it counts from 9650, for example SKILL_INFO = 10650.
        /// </summary>
        UNLOCK_CONDITION_OF_PLAYER_TITLE = 9650,

        /// <summary>
        /// スキルinfo コマンド入力色 水
        /// </summary>
        SKILL_INFO = UNLOCK_CONDITION_OF_PLAYER_TITLE + 1000,

        BMISSION_JISEKI = SKILL_INFO + 1000,

        /// <summary>
        /// 祭壇ユニットツリー
        /// </summary>
        CRAFT_TREE_NAME = BMISSION_JISEKI + 1000,

        /// <summary>
        /// CRAFT_TREE_NAME = 12650, BMISSION_JISEKI_INFO = 13150 and ITEM_NAME = 14150.
        /// </summary>
        BMISSION_JISEKI_INFO = CRAFT_TREE_NAME + 500,

        /// <summary>
        /// アイテム名
        /// </summary>
        ITEM_NAME = BMISSION_JISEKI_INFO + 1000,

        /// <summary>
        /// 祭壇ユニットツリーinfo
        /// </summary>
        CRAFT_TREE_INFO = ITEM_NAME + 500,

        /// <summary>
        /// 注意事項
        /// </summary>
        NOTE = CRAFT_TREE_INFO + 500,

        /// <summary>
        /// BP名
        /// </summary>
        BP_NAME = NOTE + 100,

        /// <summary>
        /// PT名
        /// </summary>
        PT_NAME = BP_NAME + 200,

        /// <summary>
        /// Every range from here on is also relative, so changing any size shifts all the bases
        /// after it.
        /// </summary>
        AC_CAT = PT_NAME + 100,

        REWARD_TITLE = AC_CAT + 200,

        /// <summary>
        /// 難易度
        /// </summary>
        DIFFICULTY = REWARD_TITLE + 200,

        RELEASE = DIFFICULTY + 10,

        /// <summary>
        /// クエストサブタイトル
        /// </summary>
        QUEST_SUBTILTE = RELEASE + 10,

        /// <summary>
        /// 警告文
        /// </summary>
        WARRING_MESSAGE = QUEST_SUBTILTE + 300,

        /// <summary>
        /// ボックスinfo
        /// </summary>
        PRIZE_ITEM_INFO = WARRING_MESSAGE + 100,

        /// <summary>
        /// 共通win2
        /// </summary>
        COMMON_WINDOW = PRIZE_ITEM_INFO + 100,

        /// <summary>
        /// クエストタイトル
        /// </summary>
        QUEST_TITLE = COMMON_WINDOW + 1000,

        /// <summary>
        /// Mode名
        /// </summary>
        MODE_NAME = QUEST_TITLE + 500,

        /// <summary>
        /// プレイヤー名タイトル
        /// </summary>
        PLAYER_NAME_TITLE = MODE_NAME + 500,

        AREA_NAME = PLAYER_NAME_TITLE + 1000,

        VICTORY_CONDITION = AREA_NAME + 200,

        ERROR_MESSAGE = VICTORY_CONDITION + 300,

        EMOTION = ERROR_MESSAGE + 200,

        GOD_LEVEL = EMOTION + 500,

        NARRATION = GOD_LEVEL + 100,

        GIMMICK_NAME = NARRATION + 200,

        MAP_OBJECT_NAME = GIMMICK_NAME + 300,

        EVENT_NAME = MAP_OBJECT_NAME + 300,

        AWARRECORD_TABLE = EVENT_NAME + 500,

        AWARRECORD_NAME = AWARRECORD_TABLE + 100,

        GIMMICK_INFO = AWARRECORD_NAME + 200,

        /// <summary>
        /// アイテムボックスString
        /// </summary>
        ITEM_BOX_STRING = GIMMICK_INFO + 500,

        /// <summary>
        /// FB共有
        /// </summary>
        FB_SHARE_TITLE = ITEM_BOX_STRING + 500,

        /// <summary>
        /// FB_SHARE_TEXT holds 70 IDs, up to CHALLENGE_INFO.
        /// </summary>
        FB_SHARE_TEXT = FB_SHARE_TITLE + 60,

        CHALLENGE_INFO = FB_SHARE_TEXT + 70,

        /// <summary>
        /// ガチャ名
        /// </summary>
        GACHA_NAME = CHALLENGE_INFO + 70,

        BATTLE_LOG = GACHA_NAME + 100,

        QUEST_MISSION_NAME = BATTLE_LOG + 100,

        QUEST_CHAPTER_KIND = QUEST_MISSION_NAME + 1000,

        QUEST_CHAPTER_INFO = QUEST_CHAPTER_KIND + 50,

        TWITTER_TEXT = QUEST_CHAPTER_INFO + 100,

        /// <summary>
        /// COLLECTION_SUB_DATA holds 70 IDs, up to ILLUSTRATOR; ILLUSTRATOR holds 1000, up to ITEM_INFO.
        /// </summary>
        COLLECTION_SUB_DATA = TWITTER_TEXT + 10,

        /// <summary>
        /// ユニットの担当
        /// </summary>
        ILLUSTRATOR = COLLECTION_SUB_DATA + 70,

        /// <summary>
        /// アイテム説明
        /// </summary>
        ITEM_INFO = ILLUSTRATOR + 1000,

        /// <summary>
        /// BP説明
        /// </summary>
        BATTLEPOINT_EXPLAIN = ITEM_INFO + 500,

        /// <summary>
        /// フレーム名
        /// </summary>
        eFRAME = BATTLEPOINT_EXPLAIN + 200,

        /// <summary>
        /// The last range; nothing after it bounds its size.
        /// </summary>
        masterdata_data_base_window_text = eFRAME + 100,

        
    }
}
