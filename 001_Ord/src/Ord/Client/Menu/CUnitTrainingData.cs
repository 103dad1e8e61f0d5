/*
 * Builds unit-training lookup tables from master data behind a singleton that is created and
 * filled on first access to Instance. CreateReferStatusDic maps unit IDs to reference-status IDs
 * in both directions, CreateTypeList sorts trainable units into three lists by unit type, and
 * CreateUnitData makes one UnitData for each unit that some mission points at through its
 * reference status. The reward checks and UnitData.GetMissionGroup go from a unit ID to its
 * reference-status ID, then look that ID up in CCollectionMission's unit-training group
 * dictionary. ReadMasterData builds the reference maps first, because CreateUnitData reads the
 * reverse map.
 */
using UnityEngine;
using System.Collections.Generic;

using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
  /// <summary>
  /// ユニット育成データ
  /// </summary>
  public class CUnitTrainingData
  {
    /// <summary>
    /// シングルトンインスタンス
    /// </summary>
    private static CUnitTrainingData s_instance = null;
    public static CUnitTrainingData Instance
    {
      get
      {
        // The first call creates the instance and loads all tables before returning it; later
        // calls return the same object.
        if ( s_instance == null )
        {
          s_instance = new CUnitTrainingData();
          s_instance.InitializeData();
        }
        return s_instance;
      }
    }
    public CUnitTrainingData(){}
    private List<int> list_Tank;
    private List<int> list_Assist;
    private List<int> list_Strike;

    private Dictionary<int,int> m_dicReferStatus;
    private Dictionary<int,int> m_dicReferStatus_Rev;

    /// <summary>
    /// マスターデータ読み込み
    /// </summary>
    private void InitializeData()
    {
      ReadMasterData();
    }

    private void ReadMasterData()
    {
      CreateReferStatusDic();
      CreateTypeList();
      CreateUnitData();
    }

    /// <summary>
    /// True if any of the three type lists has at least one unit with a claimable reward; it checks
    /// in the order Tank, Assist, Strike and stops at the first hit.
    /// </summary>
    public bool CanGetReward()
    {
      if(CanGetTankReward()) return true;
      if(CanGetAssistReward())return true;
      if(CanGetStrikeReward())return true;
      return false;
    }
    public bool CanGetTankReward()
    {
      // Units with no UnitData, or with no resolvable mission group, are skipped. An empty list
      // returns false.
      foreach( int refID in list_Tank )
      {
        if(GetUnitMissionGroup(refID) == null) continue;
        if(GetUnitMissionGroup(refID).bCanGetReward)
        {
          return true;
        }
      }
      return false;
    }
    public bool CanGetAssistReward()
    {
      foreach( int refID in list_Assist )
      {
        if(GetUnitMissionGroup(refID) == null) continue;
        if(GetUnitMissionGroup(refID).bCanGetReward)
        {
          return true;
        }
      }
      return false;
    }
    public bool CanGetStrikeReward()
    {
      foreach( int refID in list_Strike )
      {
        if(GetUnitMissionGroup(refID) == null) continue;
        if(GetUnitMissionGroup(refID).bCanGetReward)
        {
          return true;
        }
      }
      return false;
    }



    /// <summary>
    /// These return the stored lists themselves, so a caller that changes them changes this
    /// object's data.
    /// </summary>
    public List<int> GetTankIDs() {return list_Tank; }
    public List<int> GetAssistIDs() {return list_Assist; }
    public List<int> GetStrikeIDs() {return list_Strike; }

    /// <summary>
    /// リストをタイプで分けて生成
    /// </summary>
    private void CreateTypeList()
    {
      list_Tank = new List<int>();
      list_Assist = new List<int>();
      list_Strike = new List<int>();
      
      // マスターユニットリストから作成
      foreach( int unit_id in MUnitListMaster.Instance.GetIDs() )
      {
        MUnitListMasterData unitListData;
        MUnitListMaster.Instance.TryGetMasterData( unit_id , out unitListData );
        if(unitListData == null)
        {
          CLogMan.Log("NoMasterData:"+unit_id.ToString());
          continue;
        }
        if( unitListData.Unit_exp_flag == 0 )
        {
          // ユニット育成してはいけないユニット
          continue;
        }
        
        int unitType = (int)eUNIT_TYPE.NONE;
        MUnitMasterData unitData;
        MUnitMaster.Instance.TryGetMasterData( unitListData.Id_from_unit_status , out unitData );
        if(unitData == null)
        {
          CLogMan.Log( "NoMasterData" );
          continue;
        }
        unitType = unitData.Type;
      
        switch( unitType )
        {
        // RANGE units go to list_Tank, SUPPORT units to list_Assist and ATTACKER units to
        // list_Strike; any other type is logged and left out of all three lists.
        case (int)eUNIT_TYPE.RANGE:
          list_Tank.Add(unit_id);
          break;
        case (int)eUNIT_TYPE.SUPPORT:
          list_Assist.Add(unit_id);
          break;
        case (int)eUNIT_TYPE.ATTACKER:
          list_Strike.Add(unit_id);
          break;
        default:
          CLogMan.Log("不正なユニットタイプ:"+unit_id.ToString());
          break;
        }
      }
    }

    /// <summary>
    /// ユニットのミッショングループを返す
    /// </summary>
    /// <param name="unitID">ミッションテーブルのunitID</param>
    /// <returns></returns>
    public CCollectionMission.MissionGroupData GetUnitMissionGroup( int unitID )
    {
      // Returns null both for an ID with no UnitData and for a UnitData whose group cannot be
      // resolved.
      if( dicUnitData.ContainsKey( unitID ) )
      {
        return dicUnitData[unitID].GetMissionGroup();
      }
      return null;
    }
    
    /// <summary>
    /// 参照ステータスIDをユニットIDに変換
    /// </summary>
    public int ConvertReferStatusIDtoUnitID(int referStatusID)
    {
      if(m_dicReferStatus_Rev.ContainsKey(referStatusID))
      {
        return m_dicReferStatus_Rev[referStatusID];
      }
      // -1 marks a missing mapping; UnitData.GetMissionGroup checks for exactly this value.
      return -1;
    }
    
    public int ConvertUnitIDtoReferStatusID( int unitID ) 
    {
      if( m_dicReferStatus.ContainsKey( unitID ) )
      {
        return m_dicReferStatus[unitID];
      }
      return -1;
    }
    
    /// <summary>
    /// 参照ステータスIDリストを生成
    /// </summary>
    private void CreateReferStatusDic()
    {
      m_dicReferStatus = new Dictionary<int,int>();
      m_dicReferStatus_Rev = new Dictionary<int, int>();
      
      // ユニットIDと参照idの変換リスト生成
      foreach( int keyID in MReferStatusMaster.Instance.GetIDs() )
      {
        // データ取得
        MReferStatusMasterData data;
        MReferStatusMaster.Instance.TryGetMasterData( keyID , out data );
        
        // Only entries in the EMRC_UNIT category enter the maps; all other categories are ignored.
        if(data.Refer_category == (int)eMREFER_CATEGORY.EMRC_UNIT)
        {
          int refStatusID = data.ID;
          int unitID = data.Refer_category_id;
          // If a unit ID appears again, the later entry is dropped from both maps and the first
          // mapping wins.
          if(m_dicReferStatus.ContainsKey(unitID))
          {
            CLogMan.Log("重複したユニットID");
            continue;
          }
          m_dicReferStatus.Add(unitID,refStatusID);
          
          // A repeated reference-status ID is checked only after the forward entry is added. So if
          // unit 11 comes second with status 500, unit 11 maps to 500, but 500 still maps back to
          // the first unit.
          if(m_dicReferStatus_Rev.ContainsKey(refStatusID))
          {
            CLogMan.Log("重複した参照ステータス");
            continue;
          }
          m_dicReferStatus_Rev.Add(refStatusID,unitID);
        }
      }
    }

    /// <summary>
    /// ユニット育成データのみサーバから取得して更新
    /// </summary>
    public void ReflectServerData()
    {
      // The server data is applied in CCollectionMission; the loop below only logs units whose
      // group still cannot be found and changes nothing.
      CCollectionMission.ReflectServerData_UnitTraining();

      // ユニットデータがなければ作成
      if(dicUnitData == null)
      {
        CreateUnitData();
      }

      foreach( int unitID in dicUnitData.Keys )
      {
        if(dicUnitData[unitID].GetMissionGroup() == null)
        {
          CLogMan.Log("ミッショングループが見つからない:"+unitID.ToString());
          continue;
        }
      }
    }
    
    public UnitData GetUnitData( int id )
    {
      // Unknown IDs are logged and return null, so callers must handle null.
      if(!dicUnitData.ContainsKey(id))
      {
        CLogMan.Log("不正なユニットID");
        return null;
      }
      
      return dicUnitData[id];
    }

    private Dictionary<int,UnitData> dicUnitData;
    public void CreateUnitData()
    {
      // 参照ステータスがまだできていなければ作成
      if(m_dicReferStatus == null)
      {
        // The reverse map must exist before missions can be linked to units.
        CreateReferStatusDic();
      }
      
      // すでにあれば再生成
      dicUnitData = new Dictionary<int, UnitData>();
      
      // ミッションリストから拾ってくる
      foreach( int keyID in MMissionMaster.Instance.GetIDs() )
      {
        // データ取得
        MMissionMasterData data;
        MMissionMaster.Instance.TryGetMasterData( keyID , out data );
        if(data == null)continue;
        
        // 参照ステータスからユニットデータを知る
        int unitID;
        // Missions whose Ref_status does not map back to a unit get no UnitData.
        if(m_dicReferStatus_Rev.ContainsKey(data.Ref_status))
        {
          unitID = m_dicReferStatus_Rev[data.Ref_status];
        }
        else
        {
          continue; // 本来ユニットを指してないとおかしい
        }
        
        // Several missions can share one unit. Missions 1 and 2, both with Ref_status 500 mapping
        // to unit 10, produce a single UnitData for unit 10.
        if(dicUnitData.ContainsKey(unitID))
        {
          // データ重複
          continue;
        }
        
        // ユニットデータ生成
        UnitData unitData = new UnitData();
        unitData.SetUnitID(unitID);
        dicUnitData.Add(unitID,unitData);
      }
    }
    public class UnitData
    {
      private int m_unitID;
      public int cost = 0;
      public string unitName = string.Empty;
      
      public UnitData(){}
      
      public void SetUnitID(int unitID)
      {
        // Name and cost are filled here, at the same time as the ID; cost stays 0 if either the
        // unit-list lookup or the unit-status lookup misses.
        m_unitID = unitID;
        
        // ユニットの名前
        unitName = TextManager.Instance.GetText( eTEXT.UNIT_NAME , unitID );
        
        // マスターユニットリストから作成
        MUnitListMasterData unitListData;
        MUnitListMaster.Instance.TryGetMasterData( unitID , out unitListData );
        if(unitListData != null)
        {
            int unitStatus = unitListData.Id_from_unit_status;
            
            MUnitMasterData unitData;
            MUnitMaster.Instance.TryGetMasterData( unitStatus , out unitData );
            if(unitData != null)
            {
                // ユニットコスト
                cost = unitData.Cost;
            }
        }
      }
      
      /// <summary>
      /// ユニット情報画面に表示するタイトルを返す
      /// </summary>
      public string GetTitle()
      {
        string title = string.Empty;
        // A unit without a mission group has no title. Once the group is completed the displayed
        // level is fixed at 4; otherwise the zero-based level plus 1 is shown, for example
        // nowMissionLevel 2 shows 3.
        if(GetMissionGroup() == null) return title;
        if(GetMissionGroup().bCompleted)
        {
          // 完了してたら4を固定で
          title = string.Format( TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,554) , 4 );
        }
        else
        {
          title = string.Format( TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,554) , GetMissionGroup().nowMissionLevel + 1 );
        }
        return title;
      }
      
      /// <summary>
      /// こいつのミッショングループを返す
      /// </summary>
      /// <returns></returns>
      public CCollectionMission.MissionGroupData GetMissionGroup()
      {
        // The group is looked up again on every call, through the singleton's maps and
        // CCollectionMission's current dictionary, so it reflects the latest ReflectServerData.
        int refID = CUnitTrainingData.Instance.ConvertUnitIDtoReferStatusID(m_unitID);
        if( refID == -1 )
        {
          CLogMan.Log( "参照ステータス未登録 unitID:" + m_unitID.ToString() );
          return null;
        }
        
        // Each failure step logs and returns null: no reference status, no group dictionary, or no
        // group for the reference ID.
        if(CCollectionMission.GetDicUnitTrainingGroup() == null)
        {
          CLogMan.Log( "ミッショングループが見つからない" );
          return null;
        }
        
        if( !CCollectionMission.GetDicUnitTrainingGroup().ContainsKey(refID) )
        {
          CLogMan.Log( "不正なマスターデータ:" + refID.ToString() );
          return null;
        }
        return CCollectionMission.GetDicUnitTrainingGroup()[refID];
      }
    }
  }
}
