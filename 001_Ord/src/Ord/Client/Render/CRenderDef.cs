/*
 * Static helpers for client rendering and UI. Most are switches or single master-data lookups that
 * turn enums or ids into sprite names, asset ids or localized text. Others load asset-bundle
 * textures with a fallback, reparent transforms, instantiate prefabs, remove lists of objects and
 * build remaining-time strings. The master lookups return a field of the record that
 * TryGetMasterData writes to its out parameter. SetUITexture and SetTex work together: a texture
 * that arrives at once or later through a callback is applied only if its name matches the
 * requested asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Render
{
    /// <summary>
    /// レンダリングに関わる便利なスタティック
    /// </summary>
	public static class CRenderDef	
	{
        /// <summary>
        /// Dark grey (0.1, 0.1, 0.1); the three-argument Color constructor sets alpha to 1. It is a
        /// public mutable static, so writing to it changes the value for all readers.
        /// </summary>
        public static Color UnitSpriteDefaultColor = new Color( 0.1f, 0.1f, 0.1f );

        #region ランダムアイコン
        /// <summary>
        /// ランダムアイコン用スプライト
        /// realityアイコン使ってもいいかも
        /// </summary>
        private static string[] RandomIconName =
       {
		   "crd_00001_a",
"crd_00002_a",
"crd_00003_a",
"crd_00005_a",
"crd_00009_a",
"crd_00010_a",
"crd_00011_a",
"crd_00012_a",
"crd_00016_a",
"crd_00024_a",
"crd_00025_a",
"crd_00004_a",
"crd_00008_a",
"crd_00014_a",
      };
        #endregion ランダムアイコン


        /// <summary>
        /// 塔にパラメータ名と塔番号を付加
        /// </summary>
        /// <param name="towerNo"></param>
        /// <returns></returns>
        public static string TowerNoInt2String(int towerNo)
        {
            // Starts as "A", so 0 to 6 map to "A" through "G", and every other value also returns
            // "A": values below 10, negatives included, silently, and 10 or more after a log line.
            // For example, 8 gives "A", and 12 logs and gives "A".
            string res = "A";
            switch( towerNo )
            {
            case 0: res = "A" ; break;
            case 1: res = "B" ; break;
            case 2: res = "C" ; break;
            case 3: res = "D" ; break;
            case 4: res = "E" ; break;
            case 5: res = "F" ; break;
            case 6: res = "G" ; break;
            default: 
                if ( towerNo < 10 )
                {
                    res = "A";
                } else {
                    Debug.Log( "TowerNoInt2String  規定値外です:"+towerNo );
                }
                break;
            }
            return res;
        }

        /// <summary>
        /// 神ランクを取得
        /// </summary>
        /// <param name="spriteName"></param>
        /// <param name="level"></param>
        /// <param name="godRank"></param>
        public static void GetGodRankParam( ref string spriteName, ref string level, eGOD_RANK_NAME godRank )
        {
            string spriteHalfName = "GodRank";
            // Takes the last character of the enum name as the level, so SILVER_3 gives "3"; the
            // default branch replaces it with an empty string.
            string lv = godRank.ToString().Substring(godRank.ToString().Length-1);

            switch ( godRank )
            {
                case eGOD_RANK_NAME.IRON_1: spriteHalfName += "Iron"; break;
                case eGOD_RANK_NAME.BRONZE_1:
                case eGOD_RANK_NAME.BRONZE_2:
                case eGOD_RANK_NAME.BRONZE_3:
                case eGOD_RANK_NAME.BRONZE_4:
                case eGOD_RANK_NAME.BRONZE_5: spriteHalfName += "Bronze"; break;
                case eGOD_RANK_NAME.SILVER_1:
                case eGOD_RANK_NAME.SILVER_2:
                case eGOD_RANK_NAME.SILVER_3:
                case eGOD_RANK_NAME.SILVER_4:
                case eGOD_RANK_NAME.SILVER_5: spriteHalfName += "Silver"; break;
                case eGOD_RANK_NAME.GOLD_1:
                case eGOD_RANK_NAME.GOLD_2:
                case eGOD_RANK_NAME.GOLD_3:
                case eGOD_RANK_NAME.GOLD_4:
                case eGOD_RANK_NAME.GOLD_5: spriteHalfName += "Gold"; break;
                case eGOD_RANK_NAME.PLATINUM_1:
                case eGOD_RANK_NAME.PLATINUM_2:
                case eGOD_RANK_NAME.PLATINUM_3:
                case eGOD_RANK_NAME.PLATINUM_4:
                case eGOD_RANK_NAME.PLATINUM_5: spriteHalfName += "Platinum"; break;
                case eGOD_RANK_NAME.MITHRIL_1:
                case eGOD_RANK_NAME.MITHRIL_2:
                case eGOD_RANK_NAME.MITHRIL_3:
                case eGOD_RANK_NAME.MITHRIL_4:
                case eGOD_RANK_NAME.MITHRIL_5: spriteHalfName += "Mithril"; break;
                // Any rank not listed above gives the sprite name "None" and an empty level.
                default: spriteHalfName = "None"; lv = string.Empty; break;
            }

            // Both ref arguments are overwritten; their incoming values are never read.
            spriteName = spriteHalfName;
            level = lv;
        }

        /// <summary>
        /// 親子設定
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public static void AddChild( Transform parent, Transform child )
        {
            // These overloads all route to the six-argument version; any pose they don't pass is
            // set to identity, zero position and unit scale.
            AddChild(parent, child, child.gameObject.name, Vector3.zero, Quaternion.identity, Vector3.one);
        }

        /// <summary>
        /// 親子設定
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public static void AddChild( Transform parent, Transform child, string name )
        {
            AddChild( parent, child, name, Vector3.zero, Quaternion.identity, Vector3.one );
        }
        /// <summary>
        /// 親子設定
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public static void AddChild( Transform parent, Transform child, string name, Vector3 pos, Vector3 scale )
        {
            AddChild( parent, child, name, pos, Quaternion.identity, scale );
        }

        /// <summary>
        /// 親子設定
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public static void AddChild( Transform parent, Transform child, string name, Vector3 pos, Quaternion rot, Vector3 scale )
        {
            // Setting parent keeps the world pose, so the local values must be written after it;
            // written before, the reparent would change them.
            child.parent = parent;
            child.localPosition = pos;
            child.localRotation = rot;
            child.localScale = scale;
            child.name = name;
        }
        /// <summary>
        /// ユニットIDから名前を取得
        /// </summary>
        public static string GetCardNo2Name( int cardNo )
        {
            MUnitListMaster monsterMaster = MUnitListMaster.Instance;
            MUnitListMasterData monsterMasterData;
            // モンスターのデータコンテナを取得
            monsterMaster.TryGetMasterData(cardNo, out monsterMasterData);

            // The boolean result of TryGetMasterData is not read, so for an unknown card number
            // the result depends on what the master leaves in the out value.
            return monsterMasterData.Id_card;
        }

        /// <summary>
        /// ユニットIDから名前を取得
        /// </summary>
        public static string GetItemNo2Name(int itemNo)
        {
            MItemMaster imasterm = MItemMaster.Instance;
            MItemMasterData iMasterMData;
            imasterm.TryGetMasterData(itemNo, out iMasterMData);

            // Returns the record's sprite id field, not a display name.
            return iMasterMData.Matz_sprite_id;
        }

        /// <summary>
        /// ユニットIDから名前を取得
        /// </summary>
        public static string GetItemNo2ItemName(int itemNo )
        {
            MItemMaster imasterm = MItemMaster.Instance;
            MItemMasterData iMasterMData;
            imasterm.TryGetMasterData( itemNo, out iMasterMData );

            // Text is looked up by the record's ID field rather than by itemNo itself.
            return TextManager.Instance.GetText( eTEXT.ITEM_NAME, (int)iMasterMData.ID );
        }

        /// <summary>
        /// スタンプenumキーからスプライト名を取得
        /// </summary>
        /// <param name="stamp"></param>
        /// <returns></returns>
        public static string GetStampEnum2SpriteName( eSTAMP_NAME stamp )
        {
            MStampMaster imasterm = MStampMaster.Instance;
            MStampMasterData iMasterMData;
            // The enum's hash code is the master key; for an int-based enum this is its numeric
            // value.
            imasterm.TryGetMasterData(stamp.GetHashCode(), out iMasterMData);

            return iMasterMData.Stamp_id;
        }

        /// <summary>
        /// 感情値からスプライト名を取得
        /// </summary>
        /// <param name="emo"></param>
        /// <returns></returns>
        public static string GetEmotionEnum2SpriteName( eEMOTION emo )
        {
            MEmotionMaster imasterm = MEmotionMaster.Instance;
            MEmotionMasterData iMasterMData;
            imasterm.TryGetMasterData(emo.GetHashCode(), out iMasterMData);

            // Same lookup pattern as the stamp method, keyed by the emotion enum's hash code.
            return iMasterMData.Emotion_id;
        }

        /// <summary>
        /// 戦力種別アイコン名前をの取得
        /// </summary>
        /// <param name="emo"></param>
        /// <returns></returns>
        public static string GetBPCategory2SpriteName(eBATTLEPOINT_CATEGORY icon)
        {
            // Categories not listed return an empty string without logging;
            // ConvBPCategory2IconName returns the same names but logs on unknown values.
            string spriteName = string.Empty;
            switch (icon)
            {
                // 滅
            case eBATTLEPOINT_CATEGORY.BATTLE_POINT:
                spriteName = "BP_Bat";
                break;
                // 力
            case eBATTLEPOINT_CATEGORY.CAPTURE_POINT:
                spriteName = "BP_Cap";
                break;
                // 財
            case eBATTLEPOINT_CATEGORY.SUPPORT_POINT:
                spriteName = "BP_Sup";
                break;
                // 知
            case eBATTLEPOINT_CATEGORY.ETC_POINT:
                spriteName = "BP_ETC";
                break;
                
            default:
                break;
            }
            return spriteName;
        }

        #region AB取得系

        /// <summary>
        /// ABからテクスチャ取得
        /// </summary>
        /// <param name="iconname"></param>
        /// <returns></returns>
        static public Texture2D GetABTexture(string iconName, Action<UnityEngine.Object> callback)
        {
            // Returns null when the asset bundle manager has not been created; no fallback is
            // tried.
            if ( CAssetBundleManager.Instance == null ) { return null; }

            // スプライトの名前がアイコンに入っているかどうか
            if ( ! string.IsNullOrEmpty( iconName ) )
            {
                // The icon name serves as both the bundle name and the asset name; the result can
                // be null, for example when the asset is not available yet, and the callback is
                // handed on.
                Texture2D tex = CAssetBundleManager.Instance.DownloadAndGetAsset(iconName, iconName, callback) as Texture2D;
                // もし名前がからでIconNameに名前が入っていたら
                if ( tex != null )
                {
                    // Logs the texture that was found, only when the render setting asks for it.
                    if (CRenderSetting.Instance.OutLogUnitStoneName)
                    {
                        var log = "GetABTexture:" + iconName + "::Tex:" + tex.name;
                        ConsoleInput.AddText(log);
                    }
                    return tex;
                }
            }

            // 失敗したらcrd_base
            return CAssetBundleManager.Instance.DownloadAndGetAsset("crd_base", "crd_base", callback) as Texture2D; ;
        }
        #endregion AB取得系

        #region パーティデータの色定義系

        /// <summary>
        /// パーティカテゴリより色取得
        /// </summary>
        /// <param name="cate"></param>
        /// <returns></returns>
        static public Color GetPartyCategoryColor(ePARTYCATEGORY cate)
        {
            // Only PLAYER and USER have their own colours; every other category, including
            // unlisted values, gets the ghost colour.
            switch (cate)
            {
                case ePARTYCATEGORY.PLAYER:
                    return CRenderParam.Instance.PlayerNameColor;

                case ePARTYCATEGORY.USER:
                    return CRenderParam.Instance.UserNameColor;

                case ePARTYCATEGORY.USER_GHOST:
                case ePARTYCATEGORY.NPC_GHOST:
                case ePARTYCATEGORY.NONE:
                case ePARTYCATEGORY.UNKNOWN:
                default:
                    return CRenderParam.Instance.GhostNameColor;
            }
        }
        #endregion パーティデータの色定義系

        #region UI関連

        public static UILabel GetUILabel( Transform serch, string childName = "")
        {
            // A null or empty name reads the component from serch itself; otherwise it reads it
            // from the named child.
            if ( string.IsNullOrEmpty( childName ) )
            {
                return serch.gameObject.GetComponent<UILabel>();
            }  
            return serch.FindChild(childName).GetComponent<UILabel>();
        }

        public static UIButton GetUIButton(Transform serch, string childName = "")
        {
            if (string.IsNullOrEmpty(childName))
            {
                return serch.gameObject.GetComponent<UIButton>();
            }
            return serch.FindChild(childName).GetComponent<UIButton>();
        }
        #endregion UI関連

        #region 残り時間

        /// <summary>
        /// 時報用残り時間表示文字列取得
        /// </summary>
        /// <returns></returns>
        public static string GetLeftTimeStringTimely(bool isEnded)
        {
            string ret;
            // The branches differ only in text id 317 or 318; both fill the format with the
            // BONUS_TIME hours and minutes.
            if (isEnded)
            {
                string format = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 317);
                ret = string.Format(format, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].LeftMinute);
            }
            else
            {
                string format = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 318);
                ret = string.Format(format, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].LeftMinute);
            }

            return ret;
        }

        /// <summary>
        /// 本日終了までの残り時間表示文字列取得
        /// </summary>
        /// <returns></returns>
        public static string GetLeftTimeStringDeily()
        {
            // Uses the same text id 318 as the not-ended branch above, filled with the DAILY hours
            // and minutes.
            string format = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 318);
            string ret = string.Format(format, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.DAILY].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.DAILY].LeftMinute);

            return ret;
        }

        /// <summary>
        /// 現在の日本時間を取得
        /// </summary>
        /// <returns></returns>
        public static long GetJapanTimeNow()
        {
            // UTCを取得＋９時間
            System.DateTime now = System.DateTime.UtcNow + System.TimeSpan.FromHours(9);

            // Ticks of UtcNow shifted by nine hours; adding a TimeSpan keeps the DateTime's Kind,
            // so the value is not converted any further.
            return now.Ticks;
        }


        #endregion 残り時間

        #region SpriteからIconNameスプライトを取得

        /// <summary>
        /// 状態異常定義
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        public static string ConvIconEnum2IconName( eCONDITION_ICON icon )
        {
            // Listed entries that map to an empty string, such as DEBUFF_CLEAN, return it without
            // logging; only values missing from the switch log an error.
            string res = string.Empty;
            switch( icon )
            {
            case eCONDITION_ICON.BUFF_ICON_CONDITION:               res = "ConditionIcon_Buff"; break;
            case eCONDITION_ICON.DEBUFF_ICON_CONDITION:             res = "ConditionIcon_Debuff"; break;
            case eCONDITION_ICON.DAMAGE_OVER_TIME_ICON_CONDITION:              res = "ConditionIcon_DamageOverTime"; break;
            case eCONDITION_ICON.NONPLAY_SKILL_ICON_CONDITION:    res = "ConditionIcon_NonplaySkill"; break;
            case eCONDITION_ICON.CROWD_CONTROL_ICON_CONDITION:              res = "ConditionIcon_CrowdControl"; break;
            case eCONDITION_ICON.SEAL_NORMAL_ATTACK:           res = "ConditionIcon_AttacksStop"; break;
            case eCONDITION_ICON.HP_REGE:               res = "ConditionIcon_Recovery"; break;
                // ここから追加
            case eCONDITION_ICON.N_DEF_BUFF:        res = "Attribute_NormalDefense_Up"; break;
            case eCONDITION_ICON.N_DEF_DEBUFF:      res = "Attribute_NormalDefense_Down"; break;
            case eCONDITION_ICON.S_EF_BUFF:    res = "Attribute_SkillBuff_Up"; break;
            case eCONDITION_ICON.S_EF_DEBUFF:   res = "Attribute_SkillBuff_Down"; break;
            case eCONDITION_ICON.S_DEF_BUFF:    res = "Attribute_SkillDefense_Up"; break;
            case eCONDITION_ICON.S_DEF_DEBUFF:   res = "Attribute_SkillDefense_Down"; break;
            case eCONDITION_ICON.MS_BUFF:          res = "Attribute_Speed_Up"; break;
            case eCONDITION_ICON.MS_DEBUFF:         res = "Attribute_Speed_Down"; break;
            case eCONDITION_ICON.V_BUFF:          res = "Attribute_Visibility_Up"; break;
            case eCONDITION_ICON.V_DEBUFF:         res = "Attribute_Visibility_Down"; break;
            case eCONDITION_ICON.S_GAGUE_BUFF:        res = "Attribute_SkillGaugeCharge_Up"; break;
            case eCONDITION_ICON.S_GAGUE_DEBUFF:       res = "Attribute_SkillGaugeCharge_Down"; break;
            case eCONDITION_ICON.CAP_BUFF:     res = "Attribute_Election_Up"; break;
            case eCONDITION_ICON.CAP_DEBUFF:    res = "Attribute_Election_Down"; break;
            case eCONDITION_ICON.DEBUFF_CLEAN:         res = string.Empty; break;
            case eCONDITION_ICON.BUFF_CLEAN:                res = string.Empty; break;
            case eCONDITION_ICON.SEAL_M:                res = string.Empty; break;
            case eCONDITION_ICON.FIRE:                res = string.Empty; break;
            case eCONDITION_ICON.N_ATK_BUFF:          res = "Attribute_NormalAttack_Up"; break;
            case eCONDITION_ICON.NATK_DEBUFF:         res = "Attribute_NormalAttack_Down"; break;

            default:
                Debug.LogError("状態異常アイコン引数が不正です："+icon);
                return string.Empty;
            }

         	return res;
        }

        /// <summary>
        /// Elementアイコン定義
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        public static string ConvElementEnum2IconName(eELEMENT icon)
        {
            // Every listed element maps to an empty string; only unlisted values log an error, and
            // they also return empty.
            string res = string.Empty;
            switch (icon)
            {
                case eELEMENT.NONE: res = string.Empty; break;
                case eELEMENT.BLOW: res = string.Empty; break;
                case eELEMENT.SHOT: res = string.Empty; break;
                case eELEMENT.SLASH: res = string.Empty; break;
                case eELEMENT.MAGIC: res = string.Empty; break;
                case eELEMENT.BREATH: res = string.Empty; break;
                case eELEMENT.ALL_ELEMENTS: res = string.Empty; break;

                default:
                    Debug.LogError("Elementアイコン引数が不正です：" + icon);
                    return string.Empty;
            }

            return res;
        }

        /// <summary>
        /// BPカテゴリアイコン定義
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        public static string ConvBPCategory2IconName(eBATTLEPOINT_CATEGORY icon)
        {
            // Same names as GetBPCategory2SpriteName, but unlisted categories log an error.
            string res = string.Empty;
            switch (icon)
            {
                case eBATTLEPOINT_CATEGORY.BATTLE_POINT: res = "BP_Bat"; break;
                case eBATTLEPOINT_CATEGORY.CAPTURE_POINT: res = "BP_Cap"; break;
                case eBATTLEPOINT_CATEGORY.ETC_POINT: res = "BP_ETC"; break;
                case eBATTLEPOINT_CATEGORY.SUPPORT_POINT: res = "BP_Sup"; break;

                default:
                    Debug.LogError("eBATTLEPOINT_CATEGORYアイコン引数が不正です：" + icon);
                    return string.Empty;
            }

            return res;
        }
        #endregion SpriteからIconNameスプライトを取得

        #region プレハブからオブジェクト生成する処理のラッパー


        /// <summary>
        /// プレハブからオブジェクトを生成する処理ラッパー
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_prefab"></param>
        /// <param name="_parent"></param>
        /// <returns></returns>
        public static T CreateItem<T>(GameObject _prefab, Transform _parent)
        {
            // Instantiate appends "(Clone)" to the name, which the name assignment removes.
            // SetParent keeps world values by default, so the prefab's local scale is copied back
            // after parenting, while position and rotation stay in world terms.
            GameObject obj = GameObject.Instantiate(_prefab) as GameObject;

            // 親に追加する
            obj.transform.SetParent(_parent);

            // スケールの設定
            obj.transform.localScale = _prefab.transform.localScale;

            // 名前設定
            obj.name = _prefab.name;

            // GetComponent returns null when the instance has no component of type T.
            return obj.GetComponent<T>();
        }

        /// <summary>
        /// オブジェクトをリスト構造のオブジェクトを削除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_list"></param>
        public static void DestroyObjectList<T>(List<T> _list) where T : MonoBehaviour
        {
            // A null list is ignored; an empty list is just cleared.
            if (_list == null)
            {
                return;
            }
            for (int i = 0; i < _list.Count; i++)
            {
                // Detaching first removes the object from its parent at once, because Destroy only
                // takes effect later in the frame.
                _list[i].transform.SetParent(null);
                GameObject.Destroy(_list[i].gameObject);
                // The list is empty afterwards, and the caller keeps the same list instance.
                _list[i] = null;
            }
            _list.Clear();
        }
        #endregion プレハブからオブジェクト生成する処理のラッパー

        /// <summary>
        /// UITexture用のSetter
        /// AssetBundleから取得する
        /// </summary>
        /// <param name="uiTex"></param>
        /// <param name="assetbundleName"></param>
        /// <param name="assetName"></param>
        public static void SetUITexture(UITexture uiTex, string assetbundleName, string assetName)
        {
            // テクスチャを受けとる
            Texture2D tex = CAssetBundleManager.Instance.DownloadAndGetAsset(assetbundleName, assetName, (_obj) =>
            {
                // Runs whenever the asset manager invokes the callback; SetTex decides whether the
                // delivered object is applied.
                SetTex(uiTex, assetName, _obj);
            }) as Texture2D;

            // 呼び出されるタイミングが保障されないので心もとない（同期ならよいけど）ので通常呼び出しも行う
            // ロード済みだとここに来るので二回設定することになるけれど仕方ない
            if (tex != null)
            {
                // 通常呼び出し分
                SetTex(uiTex, assetName, tex);
            }
        }

        /// <summary>
        /// テクスチャをuiTexに設定する
        /// </summary>
        /// <param name="uiTex"></param>
        /// <param name="texName"></param>
        /// <param name="obj"></param>
        public static void SetTex(UITexture setTex, string texName, UnityEngine.Object obj)
        {
            // A null object is ignored.
            if (obj == null)
            {
                return;
            }

            // Objects that are not a Texture2D become null and are ignored.
            Texture2D tex = obj as Texture2D;

            // 値が返ってくるタイミングが悪いのであきらめてしまっえ
            if (tex != null && texName == tex.name)
            {
                // The name check drops textures that don't match the requested asset, such as a
                // late result from an earlier request on the same UITexture.
                setTex.mainTexture = tex;
            }
        }
    }

}
