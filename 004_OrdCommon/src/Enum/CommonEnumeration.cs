/*
 * Defines nine enumerations of numeric codes for records, battle-log effects, battle points, quest
 * chapters and small-room profile data, with no methods or shared state. Every one of them pins
 * its first member to 1, so each later member is one more than the one above it, and a default
 * value of 0 matches no member. Every one ends in MAX, one past its last real member, which code
 * can use as an exclusive upper bound when looping or checking a range. Because the values come
 * from declaration order, inserting, removing or reordering a member renumbers everything after
 * it, MAX included.
 */
namespace Ord.Common.Enum
{
    #region MySetting

    /// <summary>
    /// 名誉度テーブルML(record_ml)のカラムENUM
    /// </summary>
    public enum eAWARRECORD_TABLE
    {
        /// <summary>
        /// D is pinned to 1, so RECORD_LEVEL is 2 and each record kind below counts up by one,
        /// ending with RECORD_AFFECTED_MEANS at 24.
        /// </summary>
        D = 1,
        /// <summary>レコード：レベル(Lv)</summary>
        RECORD_LEVEL,
        /// <summary>レコード：てっぺんへ</summary>
        RECORD_P_HISTORY,
        /// <summary>レコード：対戦結果(TR)</summary>
        RECORD_WB,
        /// <summary>レコード：バトルロイヤル1位(TR)</summary>
        RECORD_WB_RESULT,
        /// <summary>レコード：エース討伐</summary>
        RECORD_ACE,
        /// <summary>レコード：てっぺん挑戦イベント</summary>
        RECORD_EVENT,
        /// <summary>レコード：累計撃破数</summary>
        RECORD_U_CRUSH,
        /// <summary>レコード：月間撃破数</summary>
        RECORD_CRUSH_MEANS,
        /// <summary>レコード：種族撃破数</summary>
        RECORD_RACE_CRUSH,
        /// <summary>レコード：エリート撃破数</summary>
        RECORD_E_CRUSH,
        /// <summary>レコード：アビリティ撃破数</summary>
        RECORD_A_CRUSH,
        /// <summary>レコード：最高プレイヤー撃破数</summary>
        RECORD_P_CRUSH,
        /// <summary>レコード：バトルポイント獲得数</summary>
        RECORD_BUTTLEPOINT,
        /// <summary>レコード：戦闘バトルポイント獲得数</summary>
        RECORD_BP_COMBAT,
        /// <summary>レコード：補助バトルポイント獲得数</summary>
        RECORD_BP_SUPPORT,
        /// <summary>レコード：占拠バトルポイント獲得数</summary>
        RECORD_BP_HOLD,
        /// <summary>レコード：猫の手バトルポイント獲得数</summary>
        RECORD_BP_ETC,
        /// <summary>レコード：出撃数</summary>
        RECORD_SORTIE,
        /// <summary>レコード：種族出撃数</summary>
        RECORD_RACE_SORTIE,
        /// <summary>レコード：スキル利用数</summary>
        RECORD_SKILL,
        /// <summary>レコード：ワープ回数</summary>
        RECORD_MOVE,
        /// <summary>レコード：被撃破数</summary>
        RECORD_AFFECTED,
        /// <summary>レコード：月間被撃破数</summary>
        RECORD_AFFECTED_MEANS,
        /// <summary>
        /// MAX is 25, so a loop from RECORD_LEVEL while below MAX visits 23 members, and any member
        /// added above this line raises MAX by one.
        /// </summary>
        MAX
    };

    /// <summary>
    /// 期間の名称(CSV:escalation_dataテーブルデータ参照)
    /// </summary>
    public enum eAGE
    {
        /// <summary>
        /// D is 1, so ANCIENT is 2, OLD 3, ORE 4 and ORDER 5.
        /// </summary>
        D = 1,
        /// <summary>古代文明</summary>
        ANCIENT,
        /// <summary>つい先日</summary>
        OLD,
        /// <summary>少し前</summary>
        ORE,
        /// <summary>注文時</summary>
        ORDER,
        /// <summary>
        /// MAX is 6, one past ORDER.
        /// </summary>
        MAX
    };

    /// <summary>
    /// バトルログに表示する効果の種別
    /// </summary>
    public enum eB_LOG_TEXT
    {
        /// <summary>
        /// Unlike D in the other enums, the member fixed at 1 here is itself a named effect, so
        /// ATK_UP is 2 and the one-turn group runs through M_SEAL at 22.
        /// </summary>
        CURE_POST_STUN = 1,
        // １ターン持続
        /// <summary>?UP[1Tの攻撃力設定]</summary>
        ATK_UP,
        /// <summary>?UP[1Tの防御力設定]</summary>
        DEF_UP,
        /// <summary>?UP[1Tの攻撃値設定遠]</summary>
        S_ATK_UP,
        /// <summary>?UP[1Tの防御値設定遠]</summary>
        S_DEF_UP,
        /// <summary>?UP[1Tの移動力設定]</summary>
        MS_UP,
        /// <summary>?UP[1Tの移動回数設定]</summary>
        V_UP,
        /// <summary>?UP[1Tの遠距離ゲージ設定]</summary>
        S_GAUGE_UP,
        /// <summary>解除[自分の弱体化の解除]</summary>
        CLEAN,
        /// <summary>?回避[1Tの遠距離攻撃回避]</summary>
        S_ATK_AVO,
        /// <summary>?回避[1Tの攻撃回避]</summary>
        ATK_AVO,
        /// <summary>?DOWN[1Tのダウン状態攻撃力設定]</summary>
        ATK_DOWN,
        /// <summary>?DOWN[1Tのダウン状態防御力設定]</summary>
        DEF_DOWN,
        /// <summary>?DOWN[1Tのダウン状態攻撃値設定遠]</summary>
        S_ATK_DOWN,
        /// <summary>?DOWN[1Tのダウン状態防御値設定遠]</summary>
        S_DEF_DOWN,
        /// <summary>?DOWN[1Tのダウン状態移動力設定]</summary>
        MS_DOWN,
        /// <summary>?DOWN[1Tのダウン状態移動回数設定]</summary>
        V_DOWN,
        /// <summary>?DOWN[1Tの遠距離ゲージ設定]</summary>
        S_GAUGE_DOWN,
        /// <summary>スタン[行動不可状態設定]</summary>
        STUN,
        /// <summary>攻禁[攻撃使用不可設定]</summary>
        ATK_SEAL,
        /// <summary>毒状態[1Tの毎ターン開始時]</summary>
        POISON,
        /// <summary>スキル禁[マジック使用不可設定]</summary>
        M_SEAL,

        // 効果のみ
        /// <summary>回復[1Tの毎ターン開始時HP最大値の10%回復]</summary>
        HP_HEAL,
        /// <summary>兵力UP[最大兵力数変更設定]</summary>
        CAP_UP,
        /// <summary>兵力DOWN[最大兵力数変更設定]</summary>
        CAP_DOWN,
        /// <summary>効果時間UP[エフェクトの効果時間延長設定]</summary>
        S_EF_TIME_UP,
        /// <summary>効果時間DOWN[エフェクトの効果時間短縮設定]</summary>
        S_EF_TIME_DOWN,
        /// <summary>充填UP[ターン毎のCP充填値変更設定(割合)]</summary>
        S_CH_SP_UP,
        /// <summary>充填DOWN[ターン毎のCP充填値変更設定(割合)]</summary>
        S_CH_SP_DOWN,
        /// <summary>範囲UP[敵の弱体化の範囲拡大設定]</summary>
        S_AREA_UP,
        /// <summary>範囲DOWN[敵の弱体化の範囲縮小設定]</summary>
        S_AREA_DOWN,
        /// <summary>貫通[障害物を無視]</summary>
        IGNOR_AMOR,
        /// <summary>解除[敵の強化の解除]</summary>
        BUFF_CLEAR,
        /// <summary>移動後　効果[移動した敵に適用し効果を発動]</summary>
        EFFECT_WHILE_MOVING,
        /// <summary>
        /// The effect-only group runs from HP_HEAL at 23 to EFFECT_WHILE_MOVING at 34, so MAX is
        /// 35, and values from 23 up to but not including MAX fall in that group as long as the
        /// declared order is kept.
        /// </summary>
        MAX
    };

    /// <summary>
    /// 共闘統計情報テーブルML(record_cl)のカラムENUM
    /// </summary>
    public enum eCHALLENGE_INFO
    {
        /// <summary>
        /// D is 1, so the counters start with BATTLE_COUNT at 2 and run without gaps.
        /// </summary>
        D = 1,
        BATTLE_COUNT,
        BATTLE_WIN_COUNT,
        BATTLE_DEFEAT_COUNT,
        /// <summary>
        /// TOTAL_UNIT_SORTIE_COUNT is 5, while the per-type sortie counters are spread through the
        /// list: TANK at 6, ASSIST at 16, STRIKE at 17 and ELF at 24.
        /// </summary>
        TOTAL_UNIT_SORTIE_COUNT,
        TANK_UNIT_SORTIE_COUNT,
        SORTIE_MANA_COUNT,
        /// <summary>
        /// TOTAL_BATTLE_POINT_COUNT is 8, OCCUPY_BATTLE_POINT_COUNT 9, FIGHT_BATTLE_POINT_COUNT 11
        /// and SUPPORT_BATTLE_POINT_COUNT 14, so the battle point counters are not contiguous
        /// either.
        /// </summary>
        TOTAL_BATTLE_POINT_COUNT,
        OCCUPY_BATTLE_POINT_COUNT,
        OCCUPY_SUCCESS_COUNT,
        FIGHT_BATTLE_POINT_COUNT,
        INFIGHT_BEAT_COUNT,
        SKILL_BEAT_COUNT,
        SUPPORT_BATTLE_POINT_COUNT,
        PARTY_DESTROY_COUNT,
        ASSIST_UNIT_SORTIE_COUNT,
        STRIKE_UNIT_SORTIE_COUNT,
        NORMAL_ATTACK_COUNT,
        ATTACK_SKILL_COUNT,
        POWER_UP_BUFF_POINT_COUNT,
        HEAL_COUNT,
        DOUBLE_UNIT_KILL_COUNT,
        BATTLE_DEFENCE_POINT_COUNT,
        ELF_UNIT_SORTIE_COUNT,
        DAMEGE_ASSIST_POINT_COUNT,
        OCCUPY_ACHIEVEMENT_POINT_COUNT,
        /// <summary>
        /// MAX is 27, one past OCCUPY_ACHIEVEMENT_POINT_COUNT at 26.
        /// </summary>
        MAX
    }

    #endregion

    /// <summary>
    /// バトルポイントの分類
    /// </summary>
    public enum eBATTLEPOINT_CATEGORY
    {
        /// <summary>
        /// Here the member pinned to 1 is NONE, so CAPTURE_POINT is 2, BATTLE_POINT 3,
        /// SUPPORT_POINT 4 and ETC_POINT 5.
        /// </summary>
        NONE = 1,
        /// <summary>タワー占拠成功</summary>
        CAPTURE_POINT,
        /// <summary>戦闘各ポイント</summary>
        BATTLE_POINT,
        /// <summary>支援各ポイント</summary>
        SUPPORT_POINT,
        /// <summary>猫の手</summary>
        ETC_POINT,
        /// <summary>
        /// MAX is 6, so values from 2 up to but not including MAX are the real categories, and NONE
        /// is the only member below them.
        /// </summary>
        MAX
    };

    /// <summary>
    /// CSV:BattlepointMasterの名称としての列挙型(除く説明欄)
    /// </summary>
    public enum eBATTLEPOINT_NAME
    {
        /// <summary>
        /// D is 1, so a value obtained by casting can differ from the number written in its
        /// summary: CAPTURE_POINT_PER_SEC is 2 though marked 1, ACE_BUSTER is 12 though marked 11,
        /// and TOWER_GUARD is 17 though marked 18, while from BUFF_ASSIST at 13 onward many match
        /// again.
        /// </summary>
        D = 1,
        /// <summary>1.タワー占拠ポイント(1秒毎)</summary>
		CAPTURE_POINT_PER_SEC,
        /// <summary>2.タワー占拠ポイント(成功直後)</summary>
		CAPTURE_SUCCESS,
        /// <summary>3.タワー占拠阻止ポイント</summary>
		CAPTURE_COUNTER,
        /// <summary>4.最終タワー防衛ポイント</summary>
		SAVE_LAST_TOWER,
        /// <summary>5.タワー独占達成ポイント</summary>	
		MONOPOLY_BOUNS,
        /// <summary>6.撃破ポイント(通常ユニット)</summary>
		ENEMY_UNIT_DEFEAT,
        /// <summary>7.撃破アシストポイント</summary>
		ENEMY_DEFEAT_ASSIST,
        /// <summary>8.戦力壊滅ポイント</summary>
		ENEMY_PARTY_DESTROY,
        /// <summary>9.撃破ポイント(複数)</summary>
		ENEMY_DEFEAT_MULTIPLE,
        /// <summary>10.撃破ポイント(エリート兵)</summary>
		ELITE_BUSTER,
        /// <summary>11.撃破ポイント(エース)</summary>
		ACE_BUSTER,
        /// <summary>13.強化アシストポイント</summary>
		BUFF_ASSIST,
        /// <summary>14.弱体化アシストポイント</summary>
		DEBUFF_ASSIST,
        /// <summary>15.治療アシストポイント</summary>
		HEAL_ASSIST,
        /// <summary>16.連撃破ボーナス</summary>
		CHAIN_BOUNS,
        /// <summary>18.タワー防衛ポイント</summary>
		TOWER_GUARD,
        /// <summary>19.撃破ポイント(プレイヤー)</summary>
		PLAYER_KILL,
        /// <summary>20.撃破ポイント(複数撃破)</summary>
		PLURAL_BLOW,
        /// <summary>21.囮撤退ポイント</summary>
		DECOY_RETREAT,
        /// <summary>22.スキル蓄積ポイント</summary>
		SKILL_STORAGE,
        /// <summary>23.占拠維持ポイント</summary>
		CAPTURE_KEEP,
        /// <summary>24.マナ解放ポイント</summary>
		MANA_LIBERATION,
        /// <summary>マナ封印ポイント</summary>
		MANA_SEAL,
        /// <summary>25.勝利ポイント</summary>
		WIN_BONUS,
        /// <summary>26.戦力ボーナス(試合開始時)</summary>
		WEAPON_START,
        /// <summary>27.重要地点占拠ポイント</summary>
		IMPORTANT_CAPTURE_SUCCESS,
        /// <summary>28.オーブ獲得ポイント</summary>
        ORB_GET,
        /// <summary>29.烏合の衆アシストポイント</summary>
        UNIT_DEFEAT_ASSIST,
        /// <summary>30.戦力ボーナス(戦闘中)</summary>
        WEAPON_EFFECT,
        /// <summary>31.戦力ボーナス(調整時)</summary>
        WEAPON_PREPARATION,
        /// <summary>32.タワーユニット撃破ポイント</summary>
        TOWER_UNIT_DEFEAT,
        /// <summary>33.オーブクラッシャー</summary>
        ORB_BUSTER,
        /// <summary>34.中立ユニット撃破報酬割合設定</summary>
        MONSTER_KILL_POINT,
        /// <summary>35.中立ユニット撃破情報ポイント課算</summary>
        MONSTER_KILL,
        /// <summary>36.中立ユニットからの攻撃被ダメジボーナス</summary>
        MONSTER_ATTACK_ENEMY,
        /// <summary>
        /// MAX is 37, one past MONSTER_ATTACK_ENEMY at 36; MANA_SEAL, whose summary carries no
        /// number, takes 24 from its place between MANA_LIBERATION at 23 and WIN_BONUS at 25.
        /// </summary>
        MAX
    };

    /// <summary>
    /// BP計算の身分名(誰のポイントか?)
    /// </summary>
    public enum eBATTLEPOINT_POSITION
    {
        /// <summary>
        /// The lowercase target_unit holds 1, so POSITION_PLAYER is 2, POSITION_ENEMY 3,
        /// POSITION_GIMMICK 4 and POSITION_SKILL 5.
        /// </summary>
        target_unit = 1,
        /// <summary>プレイヤー(自分)加算の場合</summary>
		POSITION_PLAYER,
        /// <summary>敵プレイヤーからの加算の場合</summary>
		POSITION_ENEMY,
        /// <summary>ギミック</summary>
		POSITION_GIMMICK,
        /// <summary>肩書スキル</summary>
		POSITION_SKILL,
        /// <summary>
        /// MAX is 6, one past POSITION_SKILL, and a new position added above it would take 6 and
        /// move MAX to 7.
        /// </summary>
        MAX
    };

    /// <summary>
    /// クエストチャプターの種別
    /// </summary>
    public enum eCHAPTER_KIND_NAME
    {
        /// <summary>
        /// D is 1, so the tutorial kind is 2, unit study 3, story 4 and challenge story 5.
        /// </summary>
        D = 1,
        /// <summary>クエスト-チュートリアル(tu_)</summary>
        QUEST_CHAPTER_TUTORIAL,
        /// <summary>ユニット学習・クエスト-ユニット学習(ul_)</summary>
        QUEST_CHAPTER_UNIT_STUDY,
        /// <summary>クエスト-ストーリー(aq_)</summary>
        QUEST_CHAPTER_STORY,
        /// <summary>クエスト-挑戦クエスト(c_)</summary>
        QUEST_CHAPTER_CHALLENGE_STORY,
        /// <summary>
        /// MAX is 6, and a new chapter kind added before it takes 6 and pushes MAX to 7.
        /// </summary>
        MAX
    };

    /// <summary>
    /// 小部屋データの列挙型
    /// </summary>
    public enum eCOLLECTION_SUB_DATA
    {
        /// <summary>
        /// D is 1, so the five unit kinds from AGE_SUB_DATA to T_SUB_DATA take 2 to 6, each month
        /// takes 6 plus its number (M_JAN 7, M_DEC 18) and each day takes 18 plus its number (DAY_1
        /// 19, DAY_31 49); these offsets hold only while the month and day runs stay unbroken and
        /// in order.
        /// </summary>
        D = 1,
        /// <summary>年齢</summary>
        AGE_SUB_DATA,
        /// <summary>身長</summary>
        CM_SUB_DATA,
        /// <summary>身長(メートル)</summary>
        M_SUB_DATA,
        /// <summary>体重</summary>
        KG_SUB_DATA,
        /// <summary>トン</summary>
        T_SUB_DATA,
        /// <summary>誕生月1月</summary>
        M_JAN,
        /// <summary>誕生月2月</summary>
        M_FEB,
        /// <summary>誕生月3月</summary>
        M_MAR,
        /// <summary>誕生月4月</summary>
        M_APR,
        /// <summary>誕生月5月</summary>
        M_MAY,
        /// <summary>誕生月6月</summary>
        M_JUN,
        /// <summary>誕生月7月</summary>
        M_JUL,
        /// <summary>誕生月8月</summary>
        M_AUG,
        /// <summary>誕生月9月</summary>
        M_SEP,
        /// <summary>誕生月10月</summary>
        M_OCT,
        /// <summary>誕生月11月</summary>
        M_NOV,
        /// <summary>誕生月12月</summary>
        M_DEC,
        /// <summary>誕生日1日</summary>
        DAY_1,
        /// <summary>誕生日2日</summary>
        DAY_2,
        /// <summary>誕生日3日</summary>
        DAY_3,
        /// <summary>誕生日4日</summary>
        DAY_4,
        /// <summary>誕生日5日</summary>
        DAY_5,
        /// <summary>誕生日6日</summary>
        DAY_6,
        /// <summary>誕生日7日</summary>
        DAY_7,
        /// <summary>誕生日8日</summary>
        DAY_8,
        /// <summary>誕生日9日</summary>
        DAY_9,
        /// <summary>誕生日10日</summary>
        DAY_10,
        /// <summary>誕生日11日</summary>
        DAY_11,
        /// <summary>誕生日12日</summary>
        DAY_12,
        /// <summary>誕生日13日</summary>
        DAY_13,
        /// <summary>誕生日14日</summary>
        DAY_14,
        /// <summary>誕生日15日</summary>
        DAY_15,
        /// <summary>誕生日16日</summary>
        DAY_16,
        /// <summary>誕生日17日</summary>
        DAY_17,
        /// <summary>誕生日18日</summary>
        DAY_18,
        /// <summary>誕生日19日</summary>
        DAY_19,
        /// <summary>誕生日20日</summary>
        DAY_20,
        /// <summary>誕生日21日</summary>
        DAY_21,
        /// <summary>誕生日22日</summary>
        DAY_22,
        /// <summary>誕生日23日</summary>
        DAY_23,
        /// <summary>誕生日24日</summary>
        DAY_24,
        /// <summary>誕生日25日</summary>
        DAY_25,
        /// <summary>誕生日26日</summary>
        DAY_26,
        /// <summary>誕生日27日</summary>
        DAY_27,
        /// <summary>誕生日28日</summary>
        DAY_28,
        /// <summary>誕生日29日</summary>
        DAY_29,
        /// <summary>誕生日30日</summary>
        DAY_30,
        /// <summary>誕生日31日</summary>
        DAY_31,
        /// <summary>年齢(次のSubDataを参照。)</summary>
        AGE_SUB_ABOUT_DATA,
        /// <summary>身長 cm(次のSubDataを参照。)</summary>
        CM_SUB_ABOUT_DATA,
        /// <summary>身長 m(次のSubDataを参照。)</summary>
        M_SUB_ABOUT_DATA,
        /// <summary>体重 kg(次のSubDataを参照。)</summary>
        KG_SUB_ABOUT_DATA,
        /// <summary>体重 トン(次のSubDataを参照。)</summary>
        T_SUB_ABOUT_DATA,
        /// <summary>未確認</summary>
        UNKNOWN_DATA,
        /// <summary>秘密</summary>
        SECRET_DATA,
        /// <summary>空のSubDataだった。</summary>
        BLANK_COLLECTION_DATA,
        /// <summary>
        /// The about-data kinds follow at 50 to 54, then UNKNOWN_DATA at 55, SECRET_DATA at 56 and
        /// BLANK_COLLECTION_DATA at 57, so MAX is 58.
        /// </summary>
        MAX
    };
}
