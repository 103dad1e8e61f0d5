/*
 * Keeps the player's local save data in one static cSaveData and moves each of its ten sections to
 * and from its own file under Application.persistentDataPath with BinaryFormatter. The static
 * constructor maps every eDATATYPE to a file path, creates every section object, applies defaults
 * through InitSaveData and then loads the files it lists, so a default survives only where a file
 * is missing or fails to read. Save and Load each work on one section at a time and share the path
 * table and m_SaveData. Reading goes through SaveDataBinder, and any read error falls back to that
 * section's Init method. Comma-separated conversion helpers and a language-to-region lookup sit
 * alongside.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

using UnityEngine;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.PlayerData;

//=============================================================================
/// <summary>
/// Player端末にローカル保存するデータを管理する
/// </summary>
//=============================================================================
public static class CLocalSaveData
{
    /// <summary>
    /// セーブするデータの種類
    /// </summary>
    public enum eDATATYPE
    {
        /// <summary>
        /// Each value is cast to int to key s_dicSaveDataPath and picks one cSaveData field in Save
        /// and Load; a new value needs an entry in the static constructor's path table, or the
        /// dictionary lookup in Save and Load throws KeyNotFoundException.
        /// </summary>
        TROOPS, //ﾊﾟｰﾃｨ編成情報
        OPTION, //Option設定情報
        OTHER,  //その他情報
        COLLECTION_UNIT, //図鑑ユニットのNEW表示情報
        RIVAL,  //ライバルストック。数
        FRIENDSUPPORT,  //フレンドサポート。ポイント
        COLLECTION_GROWTH_MATERIAL,  //図鑑ユニット成長素材アイテムのNEW表示
        MYPAGE, //新規に獲得した別人格や顔アイコン用
        SNS,    //Twitter認証時に取得データの格納用
        PackProduct,// 販売パック購入/拡大用
    }

    private static bool m_bInitSaveData;

    //保存するファイルの名前					                       
    private static Dictionary<int, string> s_dicSaveDataPath;

    //データの読み込み → Clear
    static CLocalSaveData()
    {
        // Keys are the int values of eDATATYPE, and every enum value gets its own file; for
        // example, OPTION is always read from and written to persistentDataPath + "/Option".
        s_dicSaveDataPath = new Dictionary<int, string>();
        s_dicSaveDataPath.Add((int)eDATATYPE.OPTION, Application.persistentDataPath + "/Option");
        s_dicSaveDataPath.Add((int)eDATATYPE.OTHER,  Application.persistentDataPath + "/Other" );
        s_dicSaveDataPath.Add((int)eDATATYPE.TROOPS, Application.persistentDataPath + "/Troops");
        s_dicSaveDataPath.Add((int)eDATATYPE.COLLECTION_UNIT, Application.persistentDataPath + "/CollectionUnit");
        s_dicSaveDataPath.Add((int)eDATATYPE.COLLECTION_GROWTH_MATERIAL, Application.persistentDataPath + "/CollectionGrowthMaterial");
        s_dicSaveDataPath.Add((int)eDATATYPE.MYPAGE, Application.persistentDataPath + "/MyPage");
        s_dicSaveDataPath.Add((int)eDATATYPE.RIVAL, Application.persistentDataPath + "/Rival");
        s_dicSaveDataPath.Add((int)eDATATYPE.FRIENDSUPPORT, Application.persistentDataPath + "/FriendSupport");
		s_dicSaveDataPath.Add((int)eDATATYPE.SNS, Application.persistentDataPath + "/SNS");
        s_dicSaveDataPath.Add((int)eDATATYPE.PackProduct, Application.persistentDataPath + "/PackProduct");

        //データの初期化
        m_SaveData = new cSaveData();
        // Every section is created before InitSaveData because the Init methods write straight
        // into these objects and would throw NullReferenceException on a null section.
        m_SaveData.Option = new cOption();
        m_SaveData.Other = new cOther();
        m_SaveData.Troops = new cTroopsOrganized();
        m_SaveData.CollectionUnit = new cCollectionUnitSave();
        m_SaveData.Rival = new cRivalSave();
        m_SaveData.FriendSup = new cFriendSupportSave();
        // InitSaveData does not touch this section and it is not loaded below, so its Viewed list
        // stays null until Load(COLLECTION_GROWTH_MATERIAL) or ZeroClearCollectionGrowthMaterial
        // runs.
        m_SaveData.CollectionGrowthMaterial = new cCollectionGrowthMaterialSave();
        m_SaveData.MyPage = new cMyPageSave();
		m_SaveData.SNS = new cSNSSave();
        m_SaveData.PackProduct = new cPackProductSave();

        // Defaults are applied first so each Load below only has to replace a section when its
        // file reads; OTHER relies on this, since Load leaves it as is when its file is missing or
        // unreadable.
        InitSaveData();

        // The order of these calls does not matter, because each Load reads only its own file and
        // replaces only its own field.
        Load(CLocalSaveData.eDATATYPE.OPTION);
        Load(CLocalSaveData.eDATATYPE.TROOPS);
        Load(CLocalSaveData.eDATATYPE.OTHER);
        Load(CLocalSaveData.eDATATYPE.COLLECTION_UNIT);
        Load(CLocalSaveData.eDATATYPE.RIVAL);
        Load(CLocalSaveData.eDATATYPE.FRIENDSUPPORT);
        Load(CLocalSaveData.eDATATYPE.MYPAGE);
		Load (CLocalSaveData.eDATATYPE.SNS);
        Load(CLocalSaveData.eDATATYPE.PackProduct);
    }

    /// <summary>
    /// Load assigns a new object to a section field, so a reference held to a section such as
    /// m_SaveData.Option points to the old object after that section reloads.
    /// </summary>
    public static cSaveData m_SaveData
    {
        get;
        set;
    }

    //実際に保存するデータ
    //==============================================

    /// <summary>
    /// その他のセーブデータ
    /// </summary>
    [Serializable]
    public class cOther
    {
        //チュートリアル開始時に何も選択していなかったら入る
        public bool GateFirst;

        //メモリ名少なかったらまずいことがあるので確認
        public string TotalReservedMemory;

        //メモリ名少なかったらまずいことがあるので確認
        public string TotalAllocatedMemory;

        //-------------------------------------------

        //デバッグ用座標記録
        public string CurrentPos;

        //-------------------------------------------
        public eLANGUAGE UseLanguage;

        //-------------------------------------------
        public bool ForceLanguage;

        //-------------------------------------------
        public string AToken;	//アクセストークン
        public string LastFBID;	//そのアカウントのFBID

        //-------------------------------------------
        public bool BonusTimeComplete;
        public bool NoChallengeWindow;

        //-------------------------------------------
        public bool SetUp;

        //-------------------------------------------
        public bool FacebookLogin;

        //-------------------------------------------
        public int ItemBoxOld;

        //-------------------------------------------
        //新しいタップで同期し終わったかどうか
        public float LastCheckDailyEndTime;

		//-------------------------------------------
		//ログインシーンでログインした結果PIDが違った場合に記録しておく
		public string LastPID;

		//-------------------------------------------
		//ローカル購入、最後に起こったFB決済のFBProductID
		public string FBProductID;		//FBProductIDを使用
		public string FBProductSignedID;//FBProductSignedIDを使用(LogやReportに使う？)
		public string FBProductRequestID;//FBProductRequestIDを使用(LogやReportに使う？)

		//-------------------------------------------
		//ローカル購入、最後に起こったPALA内課金のデータ
		public string ReceiptData;
		public string Transactionid;
		public string Productid;

        //-------------------------------------------
        //年齢確認を通ったのフラグ
        public bool PurchaseAgeCheckPass;
        
        //-------------------------------------------
        public string LastLoginDay;
    }

    /// <summary>
    /// ユニット編成情報
    /// </summary>
    [Serializable]
    public class cTroopsOrganized
    {
        //ユニット一覧　グラフ表示
        /// <summary>
        /// 0 ＳＴＲ
        /// 1 ＡＧＩ
        /// 2 ＶＩＴ
        /// 3 ＴＥＣ
        /// 4 ＩＮＴ
        /// </summary>
        public byte[] GraphType;

        //ユニット一覧　代入値
        public short[] FilterType;

        //ユニット一覧　並び替え
        public byte SortType;
    }

    /// <summary>
    /// ゲーム設定
    /// </summary>
    [Serializable]
    public class cOption
    {
        //oﾁｭｰﾄﾘｱﾙ終了OR戦闘直接開始チェック切り替えフラグ
        public bool FirstStart;

        //==============================================================
        public COption.eSPECTYPE SpecType;

        public COption.eLEVEL Filter;
        public COption.eLEVEL Effect;
        public COption.eLEVEL Unit;
        public COption.eLEVEL Resolution;

        //-------------------------------------------
        public float BGMVolume;
        /// <summary>
        /// CameraSpeed and PinchIneria are handed to CViewerCameraCore by InitOption; SwipeIneria
        /// is only stored.
        /// </summary>
        public float SEVolume;
        public float VoiceVolume;

        //-------------------------------------------
        //カメラを動かしたときの速さ
        public float CameraSpeed;
        public float PinchIneria;
        public float SwipeIneria;

        //-------------------------------------------
        public bool FBShare;	//Facebookシェアするか
        public bool FBRequest;	//Facebookリクエストするするか

        //-------------------------------------------
        public bool BattleCameraFollow;	//戦闘中カメラ追従するか

        //-------------------------------------------
        public bool BattleLogView;	//戦闘中ログ表示するか

        public float TapSensitivity;    // UI モーション ＆ 戦闘演出 タッチ感度
    }

    /// <summary>
    /// 図鑑ユニット　NEW表示情報
    /// </summary>
    [Serializable]
    public class cCollectionUnitSave
    {
        //保存するリスト
        public List<int> Viewed;
    }

    //成長素材アイテムのNEW
    [Serializable]
    public class cCollectionGrowthMaterialSave
    {
        public List<int> Viewed;
    }

    /// <summary>
    /// 各種情報が新規発生時に使用する
    /// </summary>
    [Serializable]
    public class cMyPageSave
    {
        //読み込んだ別人格の数
        public int ViewdAnotherNameNum;
        //読み込んだフェイスアイコンの数
        public int ViewdFaceIconNum;

        //...メソッド...//
        public cMyPageSave()
        {

        }

        /// <summary>
        /// -1, set by InitMyPage, means no count is recorded yet: the first call stores the current
        /// count and returns false, and later calls return true only while the count exceeds the
        /// stored one. Trace: stored -1, a call with 3 stores 3 and returns false; a call with 5
        /// returns true but leaves 3 stored, so it keeps returning true until a caller raises
        /// ViewdFaceIconNum.
        /// </summary>
        public Boolean isNewIcon(int nowIconNum)
        {
            if (ViewdFaceIconNum == -1)
            {
                // This write changes memory only; it reaches the MyPage file when
                // Save(eDATATYPE.MYPAGE) runs.
                ViewdFaceIconNum = nowIconNum;
                return false;
            }

            if (ViewdFaceIconNum < nowIconNum)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same -1 rule as isNewIcon, applied to ViewdAnotherNameNum; with 2 stored, a count of 2
        /// returns false and a count of 4 returns true.
        /// </summary>
        public Boolean isNewAnotherName(int nowAnotherNameNum)
        {
            if (ViewdAnotherNameNum == -1)
            {
                ViewdAnotherNameNum = nowAnotherNameNum;
                return false;
            }

            if (ViewdAnotherNameNum < nowAnotherNameNum)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// ライバルストック出来る数
    /// </summary>
    [Serializable]
    public class cRivalSave
    {
        public int followerNum;
    }

	/// <summary>
	/// Twitter認証での取得データ保存用
	/// </summary>
	[Serializable]
	public class cSNSSave
	{
        public int ViewedTwitterRewardWindow;
		public int LobiRecMode;
		public string Token;
		public string TokenSecret;
		public string UserId;
		public string ScreenName;
	}

	/// <summary>
	/// フレンド系、DailyDungeonポイント、OtherDataPacketに保存するのは少し弱いのでこっちに保存
	/// </summary>
    [Serializable]
    public class cFriendSupportSave
    {
        public int point;
        public int friendNum;
    }

    //販売パック購入/拡大用
    /// <summary>
    /// 販売パックのバナー表示や購入可能表示の出し分け用
    /// </summary>
    [Serializable]
    public class cPackProductSave
    {
        // 購入済みパックがあれば入れる
        public List<int> ViewedList;
        /// <summary>
        /// Load replaces a null ViewedList or ViewedGachaList with an empty list, so both are
        /// non-null after this section is read from a file.
        /// </summary>
        public List<int> ViewedGachaList;
    }

    //=====================================================================
    /// <summary>
    /// セーブデータの実体
    /// </summary>
    //=====================================================================
    [Serializable]
    public class cSaveData
    {
        /// <summary>
        /// Each field is one section with its own file; Save and Load serialize the sections one by
        /// one and never this container as a whole.
        /// </summary>
        public cOther Other;
        public cTroopsOrganized Troops;
        public cOption Option;
        public cCollectionUnitSave CollectionUnit;
        public cRivalSave Rival;
        public cFriendSupportSave FriendSup;
        public cCollectionGrowthMaterialSave CollectionGrowthMaterial;
        public cMyPageSave MyPage;
        public cSNSSave SNS;
        public cPackProductSave PackProduct;
    }

    //=====================================================================
    /// <summary>
    /// 読み込み時にセーブデータで使う型以外を拒否する
    /// </summary>
    //=====================================================================
    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// BinaryFormatter calls this for the types the stream names; a type that cannot be
        /// resolved or that IsAllowedType rejects throws SerializationException, and Load's catch
        /// then resets that section to defaults.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Joins type and assembly names into an assembly-qualified name; Type.GetType returns
            // null when either cannot be resolved, which the check below turns into a throw.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowedType(type))
            {
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Accepts primitives, enums, string, exactly List&lt;int&gt;, and types declared inside
        /// CLocalSaveData such as cOption; arrays are judged by their element type, so the byte[]
        /// and short[] in cTroopsOrganized pass. If a section gains a field of another type, for
        /// example List&lt;string&gt;, it must be allowed here or that section's file will fail to
        /// load and be reset.
        /// </summary>
        private static bool IsAllowedType(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowedType(type.GetElementType());
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string)
                || type == typeof(List<int>) || type.DeclaringType == typeof(CLocalSaveData);
        }
    }

    //=====================================================================
    /// <summary>
    /// セーブする
    /// </summary>
    /// <param name="saveType">Save type.</param>
    //=====================================================================
    public static void Save(eDATATYPE saveType)
    {
        FileStream fileStream = null;

        // FileMode.Create creates the file or truncates an existing one, so each call replaces the
        // whole section file with the in-memory object; an I/O or serialization error is not
        // caught here and reaches the caller.
        fileStream = new System.IO.FileStream(s_dicSaveDataPath[(int)saveType], FileMode.Create, FileAccess.Write);
        // Writing uses no binder; the type check applies only when reading in Load.
        BinaryFormatter binaryFormatter = new BinaryFormatter();

        // Every enum value has a case; a new value without one would leave an empty, truncated
        // file behind.
        switch (saveType)
        {
            case eDATATYPE.OPTION:           //Option設定情報
                binaryFormatter.Serialize(fileStream, m_SaveData.Option);
                break;

            case eDATATYPE.OTHER:            //その他情報
                binaryFormatter.Serialize(fileStream, m_SaveData.Other);
                break;

            case eDATATYPE.TROOPS:          //ﾊﾟｰﾃｨ編成情報
                binaryFormatter.Serialize(fileStream, m_SaveData.Troops);
                break;

            case eDATATYPE.COLLECTION_UNIT: //図鑑のNEW表示等情報
                binaryFormatter.Serialize(fileStream, m_SaveData.CollectionUnit);
                break;

            case eDATATYPE.RIVAL://ライバルストック用の数
                binaryFormatter.Serialize(fileStream, m_SaveData.Rival);
                break;

            case eDATATYPE.FRIENDSUPPORT:
                binaryFormatter.Serialize(fileStream, m_SaveData.FriendSup);
                break;

            case eDATATYPE.COLLECTION_GROWTH_MATERIAL:
                binaryFormatter.Serialize(fileStream, m_SaveData.CollectionGrowthMaterial);
                break;

            case eDATATYPE.MYPAGE:
                binaryFormatter.Serialize(fileStream, m_SaveData.MyPage);
                break;

			case eDATATYPE.SNS:
				binaryFormatter.Serialize(fileStream, m_SaveData.SNS);
				break;

            case eDATATYPE.PackProduct:
                binaryFormatter.Serialize(fileStream, m_SaveData.PackProduct);
                break;

        }
        fileStream.Close();
    }

    //=====================================================================
    /// <summary>
    /// ロード
    /// </summary>
    /// <param name="loadType">Load type.</param>
    //=====================================================================
    public static void Load(eDATATYPE loadType)
    {
        FileStream fileStream = null;

        // A missing file resets the section through its Init method. OTHER has no Init call, so it
        // keeps what is in memory, which at startup is the InitOther defaults from the static
        // constructor. COLLECTION_GROWTH_MATERIAL is seeded with the item IDs the player already
        // owns.
        if (!File.Exists(s_dicSaveDataPath[(int)loadType]))
        {
            switch (loadType)
            {
                case eDATATYPE.OPTION:
                    InitOption();
                    break;
                case eDATATYPE.OTHER:
                    break;
                case eDATATYPE.TROOPS:
                    InitTroops();
                    break;
                case eDATATYPE.COLLECTION_UNIT:
                    InitCollectionUnit();
                    break;
                case eDATATYPE.COLLECTION_GROWTH_MATERIAL:
                    InitCollectionGrowthMaterial();
                    break;
                case eDATATYPE.MYPAGE:
                    InitMyPage();
                    break;
                case eDATATYPE.RIVAL:
                    InitRival();
                    break;
                case eDATATYPE.FRIENDSUPPORT:
                    InitFriendSupport();
                    break;
				case eDATATYPE.SNS:
					InitSNS();
					break;
                case eDATATYPE.PackProduct:
                    InitPackProduct();
                    break;        
            }
        }
        else
        {
            try
            {
                fileStream = new System.IO.FileStream(s_dicSaveDataPath[(int)loadType], FileMode.Open, FileAccess.Read);

                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // With this binder, a file that names any type outside the save-data set throws
                // during Deserialize and ends in the catch below.
                binaryFormatter.Binder = new SaveDataBinder();

                switch (loadType)
                {
                    case eDATATYPE.OPTION:           //Option設定情報
                        {
                            cOption option = new cOption();
                            // The cast throws InvalidCastException if the file holds a different
                            // section's object, and the catch handles that by resetting this
                            // section too.
                            option = (cOption)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.Option = option;
                        }
                        break;

                    case eDATATYPE.OTHER:            //その他情報
                        {
                            cOther other = new cOther();
                            other = (cOther)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.Other = other;
                        }
                        break;

                    case eDATATYPE.TROOPS:          //ﾊﾟｰﾃｨ編成情報
                        {
                            cTroopsOrganized troops = new cTroopsOrganized();
                            troops = (cTroopsOrganized)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.Troops = troops;
                        }
                        break;

                    case eDATATYPE.COLLECTION_UNIT: //図鑑のNEW表示等情報
                        {
                            cCollectionUnitSave collectionUnit = new cCollectionUnitSave();
                            collectionUnit = (cCollectionUnitSave)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.CollectionUnit = collectionUnit;
                        }
                        break;

                    case eDATATYPE.COLLECTION_GROWTH_MATERIAL:
                        {
                            cCollectionGrowthMaterialSave collectionUnit = new cCollectionGrowthMaterialSave();
                            collectionUnit = (cCollectionGrowthMaterialSave)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.CollectionGrowthMaterial = collectionUnit;
                        }
                        break;

                    case eDATATYPE.MYPAGE:
                        {
                            cMyPageSave myPage = new cMyPageSave();
                            myPage = (cMyPageSave)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.MyPage = myPage;
                        }
                        break;

                    case eDATATYPE.RIVAL:
                        {
                            cRivalSave myPage = new cRivalSave();
                            myPage = (cRivalSave)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.Rival = myPage;
                        }
                        break;

                    case eDATATYPE.FRIENDSUPPORT:
                        {
                            cFriendSupportSave myPage = new cFriendSupportSave();
                            myPage = (cFriendSupportSave)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.FriendSup = myPage;
                        }
                        break;

					case eDATATYPE.SNS:
						{
							cSNSSave data = new cSNSSave();
							data = (cSNSSave)binaryFormatter.Deserialize(fileStream);
							m_SaveData.SNS = data;
						}
						break;
						
                    case eDATATYPE.PackProduct:
                        {
                            cPackProductSave data = new cPackProductSave();
                            data = (cPackProductSave)binaryFormatter.Deserialize(fileStream);
                            m_SaveData.PackProduct = data;
                            // A file saved while a list was null reads back with null; swapping in
                            // an empty list keeps both lists non-null for callers.
                            if (m_SaveData.PackProduct.ViewedList == null)
                            {
                                m_SaveData.PackProduct.ViewedList = new List<int>();
                            }
                            if (m_SaveData.PackProduct.ViewedGachaList == null)
                            {
                                m_SaveData.PackProduct.ViewedGachaList = new List<int>();
                            }
                        }
                        break;
                }

                fileStream.Close();
            }
            catch (Exception c)
            {
                // Open, binder and cast failures all land here: the stream is closed if it was
                // opened, the section is reset exactly as in the missing-file branch, the error is
                // logged, and the method returns without rethrowing.
                if (fileStream != null)
                    fileStream.Close();

                switch (loadType)
                {
                    case eDATATYPE.OPTION:
                        InitOption();
                        break;
                    case eDATATYPE.OTHER:
                        break;
                    case eDATATYPE.TROOPS:
                        InitTroops();
                        break;
                    case eDATATYPE.COLLECTION_UNIT:
                        InitCollectionUnit();
                        break;
                    case eDATATYPE.COLLECTION_GROWTH_MATERIAL:
                        InitCollectionGrowthMaterial();
                        break;
                    case eDATATYPE.MYPAGE:
                        InitMyPage();
                        break;
                    case eDATATYPE.RIVAL:
                        InitRival();
                        break;
                    case eDATATYPE.FRIENDSUPPORT:
                        InitFriendSupport();
                        break;
					case eDATATYPE.SNS:
						InitSNS();
						break;
                    case eDATATYPE.PackProduct:
                        InitPackProduct();
                        break;
                }

                Debug.Log(c.Message + c.StackTrace);
                return;
            }
        }
    }

    //配列から文字列へ変換((,)を挟む)
    //string分からないのでこの三個つくらざるおえない…攻略済
    private static string ChangeArryToString(byte[] arry)
    {
        // Joins the values with commas and no spaces: {3,0,12} becomes "3,0,12", a single value
        // gives "3", and an empty array gives an empty string.
        string x = string.Empty;

        for (int i = 0; i < arry.Length; ++i)
        {
            if (i != 0)
            {
                x = x + ",";
            }

            x = x + arry[i].ToString();
        }

        return x;
    }
    //配列から文字列へ変換(short)
    private static string ChangeArryToString(short[] arry)
    {
        // Same comma join as the byte overload, applied to short values.
        string x = string.Empty;

        for (int i = 0; i < arry.Length; ++i)
        {
            if (i != 0)
            {
                x = x + ",";
            }

            x = x + arry[i].ToString();
        }

        return x;
    }
    //配列から文字列へ変換(Int)
    private static string ChangeArryToString(Int32[] arry)
    {
        // Same comma join for int values; ChangeListToString feeds lists through this overload.
        string x = string.Empty;

        for (int i = 0; i < arry.Length; ++i)
        {
            if (i != 0)
            {
                x = x + ",";
            }

            x = x + arry[i].ToString();
        }

        return x;
    }
    //リストから文字列へ変換(Int)
    private static string ChangeListToString(List<int> list)
    {
        // Copies the list to an array and reuses the int overload, so {7,8} becomes "7,8".
        return ChangeArryToString(list.ToArray());
    }

    //===============================================================================
    /// <summary>
    /// 現在のシステムの国を返す → iValue　※uiScene_Optionの言語切り替えで使用(数字はuiSetting参照)
    /// </summary>	
    /// <returns></returns>
    //===============================================================================
    public static int GetRegion()
    {
        // An override on CStartUp comes first and one on CDebugParam second; the device language
        // decides only when neither flag is set.
        if (CStartUp.Instance != null && CStartUp.Instance.m_bUseKpiRegion )
        {
            return (int)CStartUp.Instance.m_eUseKpiRegion;
        }
        if (CDebugParam.Instance != null && CDebugParam.Instance.UseKpiRegion)
        {
            return (int)CDebugParam.Instance.KpiRegion;
        }

        // Several languages share a value: Catalan returns 4 like Spanish, and Slovenian returns 3
        // like German. Any language not listed, including Unknown, falls to 0, the same value as
        // English.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English: return 0;
            case SystemLanguage.Afrikaans:
            case SystemLanguage.French: return 5;
            case SystemLanguage.Belarusian:
            case SystemLanguage.Estonian:
            case SystemLanguage.Latvian:
            case SystemLanguage.Lithuanian:
            case SystemLanguage.Romanian:
            case SystemLanguage.Russian:
            case SystemLanguage.Ukrainian: return 8;
            case SystemLanguage.Portuguese: return 7;
            case SystemLanguage.Catalan:
            case SystemLanguage.Spanish: return 4;
            case SystemLanguage.German:
            case SystemLanguage.Slovenian: return 3;
            case SystemLanguage.Korean: return 6;
            case SystemLanguage.Japanese: return 1;
            case SystemLanguage.Thai: return 9;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional: return 2;
            default: return 0;
        }
    }

    //バイナリ保存出来ないので配列から取り出す。
    //区切って保存したいので→区切る記号を(,)にしているので(,)で区切る。
    private static byte[] ChangeStringToByteArry(string str)
    {
        // Reverses ChangeArryToString(byte[]): "3,0,12" splits at each comma into [3,0,12]. Every
        // piece must parse as a byte, so an empty string, a doubled or trailing comma, or a value
        // above 255 makes byte.Parse throw.
        List<byte> x = new List<byte>();//byte配列用リスト作成

        string w = string.Empty;

        //文字列の長さだけ繰り返してその中にある対象記号を見つける
        for (int i = 0; i < str.Length; ++i)
        {
            //「,」で区切る
            if (str[i] == ',')
            {
                x.Add(byte.Parse(w));
                w = string.Empty;
                continue;
            }

            //区切り文字じゃなかったらワードに追加していく
            w = w + str[i];
        }

        // The last piece has no comma after it, so it is parsed after the loop; an empty input
        // fails here.
        x.Add(byte.Parse(w));

        return x.ToArray();
    }

    //配列から読み込む(ShortArry)
    private static short[] ChangeStringToShortArry(string str)
    {
        // Same split as the byte version but with short.Parse, so each piece must lie in
        // -32768..32767, and empty pieces throw.
        List<short> x = new List<short>();

        string w = string.Empty;

        //文字列の長さだけ繰り返してその中にある対象記号を見つける
        for (int i = 0; i < str.Length; ++i)
        {
            //「,」で区切る
            if (str[i] == ',')
            {
                x.Add(short.Parse(w));
                w = string.Empty;
                continue;
            }

            //区切り文字じゃなかったらワードに追加していく
            w = w + str[i];
        }

        x.Add(short.Parse(w));

        return x.ToArray();
    }

    //配列から読み込む(IntArry)
    private static List<int> ChangeStringToIntList(string str)
    {
        // Splits like the byte and short versions, but the final piece goes through TryParse: an
        // empty string gives an empty list and "4,5," gives [4,5]. An empty piece before a comma,
        // as in "4,,5", still throws from int.Parse.
        List<int> x = new List<int>();

        string w = string.Empty;

        for (int i = 0; i < str.Length; ++i)
        {
            if (str[i] == ',')
            {
                x.Add(int.Parse(w));
                w = string.Empty;
                continue;
            }
            w = w + str[i];
        }

        int l;
        if (int.TryParse(w, out l))
        {
            x.Add(l);
        }

        return x;
    }


    #region 戦闘開始中断　※ゲームオーバー、
    /// <summary>
    /// 戦闘遷移時に呼ばれる。現在は何も記録しない
    /// </summary>
    /// <param name="sCurrentPos">Current pos.</param>
    public static void SaveRelayPoint(string sCurrentPos)
    {
    }
    #endregion

    //=====================================================================
    /// <summary>
    /// 母艦データ削除
    /// </summary>
    //=====================================================================
    public static void SaveDataReset()
    {
        //データの初期化
        InitSaveData();
        //全部削除するにあたり保存部分は記述忘れないように
        Save(eDATATYPE.OPTION);
        // MYPAGE, RIVAL and FRIENDSUPPORT are reset in memory and written here too, so their old
        // files are replaced and not loaded again on the next start.
        Save(eDATATYPE.MYPAGE);
        Save(eDATATYPE.RIVAL);
        Save(eDATATYPE.FRIENDSUPPORT);
        // InitOther resets only GateFirst and ItemBoxOld, so every other cOther field is written
        // back with its current value.
        Save(eDATATYPE.OTHER);
        Save(eDATATYPE.TROOPS);
        Save(eDATATYPE.COLLECTION_UNIT);
        // InitSaveData leaves this section alone, so it is emptied here; this must come before the
        // Save on the next line, or the old list would be written again.
        ZeroClearCollectionGrowthMaterial();
        Save(eDATATYPE.COLLECTION_GROWTH_MATERIAL);
		Save (eDATATYPE.SNS);
        Save(eDATATYPE.PackProduct);
        
    }

    /// <summary>
    /// データのイニシャライズ
    /// </summary>
    public static void InitSaveData()
    {
        InitTroops();
        InitOption();
        InitOther();
        InitCollectionUnit();
        InitMyPage();
        InitRival();
        InitFriendSupport();
		InitSNS();
        InitPackProduct();
    }

    //=====================================================================
    /// <summary>
    /// パーティ編成情報　初期化
    /// </summary>
    //=====================================================================
    private static void InitTroops()
    {
        //長さ5のSTR下限値配列作成
        m_SaveData.Troops.GraphType = new byte[5];

        // Length 5 matches the five stat slots listed on GraphType; both arrays start as all
        // zeros.
        m_SaveData.Troops.FilterType = new short[5];

        m_SaveData.Troops.SortType = 0;
    }

    //=====================================================================
    /// <summary>
    /// ゲーム設定　初期化
    /// </summary>
    //=====================================================================
    private static void InitOption()
    {
        //初回起動
        m_SaveData.Option.FirstStart = true;

        //-------------------------------------------
        m_SaveData.Option.PinchIneria = 0.5f;
        m_SaveData.Option.CameraSpeed = 0.5f;
        m_SaveData.Option.SwipeIneria = 0.5f;

        m_SaveData.Option.BGMVolume = 1.0f;
        m_SaveData.Option.SEVolume = 1.0f;
        m_SaveData.Option.VoiceVolume = 1.0f;
        m_SaveData.Option.TapSensitivity = 1.0f;

        // The camera core gets the reset drag and pinch rates at once; because the static
        // constructor calls InitOption, the first use of CLocalSaveData also calls into
        // CViewerCameraCore.
        CViewerCameraCore.SetOptionDragRate(m_SaveData.Option.CameraSpeed);
        CViewerCameraCore.SetOptionPinchRate(m_SaveData.Option.PinchIneria);

        //-------------------------------------------
        m_SaveData.Option.SpecType = COption.eSPECTYPE.MIDSPEC;
        m_SaveData.Option.Filter = COption.eLEVEL.MIDLEVEL;
        m_SaveData.Option.Effect = COption.eLEVEL.MIDLEVEL;
        m_SaveData.Option.Unit = COption.eLEVEL.MIDLEVEL;

        // When CStartUp.Instance exists it picks the default resolution level; when Instance is
        // null the default is MIDLEVEL.
        if (CStartUp.Instance != null)
        {
            m_SaveData.Option.Resolution = CStartUp.Instance.GetDefalutSettingLevel();
        }
        else
        {
            m_SaveData.Option.Resolution = COption.eLEVEL.MIDLEVEL;
        }
        //-------------------------------------------
        m_SaveData.Option.FBShare = true;	//Facebookシェアするか
        m_SaveData.Option.FBRequest = true;	//Facebookリクエストするするか

        //-------------------------------------------
        m_SaveData.Option.BattleCameraFollow = true;	//戦闘中カメラ追従するか

        //-------------------------------------------
        m_SaveData.Option.BattleLogView = true;	//戦闘中ログ表示するか
    }

    //=====================================================================
    /// <summary>
    /// その他　初期化
    /// </summary>
    //=====================================================================
    private static void InitOther()
    {
        //チュートリアルゲートフラグ
        m_SaveData.Other.GateFirst = true;

        //-------------------------------------------
        m_SaveData.Other.ItemBoxOld = 0;
    }

    /// <summary>
    /// 図鑑ユニット　NEW表示情報格納場所の初期化
    /// </summary>
    private static void InitCollectionUnit()
    {
        m_SaveData.CollectionUnit.Viewed = new List<int>();
    }

    /// <summary>
    /// 成長素材の表示情報格納場所初期化。現在所持しているアイテムは初期ビューワ済みとして登録を行う
    /// </summary>
    private static void InitCollectionGrowthMaterial()
    {
        // Seeds the list with every item ID the player already owns, read from
        // CCLConnect.Listener.ItemData, so those items are not flagged NEW; that item data has to
        // be available whenever Load reaches this section without a readable file.
        m_SaveData.CollectionGrowthMaterial.Viewed = new List<int>();

        CItemData item = new CItemData();
        item.SetPacket(CCLConnect.Listener.ItemData);

        foreach (int itemID in item.GetGottenItemList())
        {
            m_SaveData.CollectionGrowthMaterial.Viewed.Add(itemID);
        }
    }

    private static void InitMyPage()
    {
        // -1 means no count has been recorded, so the next isNewIcon or isNewAnotherName call
        // stores the current count and does not report it as new.
        m_SaveData.MyPage.ViewdAnotherNameNum = -1;
        m_SaveData.MyPage.ViewdFaceIconNum = -1;
    }

	private static void InitSNS()
	{
        // The two ints go to -1 and every string to empty, so a reset section holds no null
        // strings.
        m_SaveData.SNS.ViewedTwitterRewardWindow = -1;
		m_SaveData.SNS.LobiRecMode = -1;
		m_SaveData.SNS.Token = string.Empty;
		m_SaveData.SNS.TokenSecret = string.Empty;
		m_SaveData.SNS.UserId = string.Empty;
		m_SaveData.SNS.ScreenName = string.Empty;
	}

    /// <summary>
    /// ZeroClear情報を予め設定
    /// ユーザー初期化や「アイテム獲得を行ったときに書かれるのを防ぐため
    /// </summary>
    public static void ZeroClearCollectionGrowthMaterial()
    {
        // Unlike InitCollectionGrowthMaterial, this leaves the list empty and does not read item
        // data.
        m_SaveData.CollectionGrowthMaterial.Viewed = new List<int>();
    }

    private static void InitRival()
    {
        m_SaveData.Rival.followerNum = 0;
    }

    private static void InitFriendSupport()
    {
        m_SaveData.FriendSup.point = 0;
        m_SaveData.FriendSup.friendNum = 0;
    }

    private static void InitPackProduct()
    {
        // Both lists start empty, never null, matching what Load guarantees after reading this
        // section.
        m_SaveData.PackProduct.ViewedList = new List<int>();
        m_SaveData.PackProduct.ViewedGachaList = new List<int>();
    }

}
