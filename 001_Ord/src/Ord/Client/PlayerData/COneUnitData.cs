/*
 * Describes one unit: the unit list master gives the skin record, and that record's status ID
 * selects the unit master record. Together with the caller's values, these fill a fixed 12-slot
 * potential array. COneUnitDataEx adds a creation date, a status and an initial flag.
 * CPotentialData wraps one potential master record and falls back to ID 1 when the requested ID is
 * missing. CProfileData holds a player's or NPC's profile and replaces low nickname, face icon and
 * god level values with 2.
 */
using System;
using Ord.Common;
using Ord.Common.PlayerData;
using Ord.Common.Enum;

namespace Ord.Client.PlayerData
{
	/// <summary>一つのユニットの個別データ
	/// </summary>
	public class COneUnitData
	{
		public COneUnitData( int id, int unitListNo, short ex_potential0, short ex_potential1, short ex_potential2, short ex_potential3, short[] potential, byte level,
		                     bool aura = false, int skill = 0)
		{
			ID = id;
			UnitNo = unitListNo;
			Level = level;
			Aura = aura;

			Ord.Common.MUnitListMasterData ulmd;
			// If either master lookup fails, the constructor stops here, leaving masterdata and
			// Potential null and SkillUse at 0.
			if(Ord.Common.MUnitListMaster.Instance.TryGetMasterData(unitListNo, out ulmd)) {
				skindata = ulmd;
			}else{
				UnityEngine.Debug.Log("no sd:"+unitListNo);
				return;
			}

			Ord.Common.MUnitMasterData umd;
			// The list record's Id_from_unit_status picks the unit master record, whose three
			// fixed potentials fill slots 1–3.
			if(Ord.Common.MUnitMaster.Instance.TryGetMasterData(ulmd.Id_from_unit_status, out umd)) {
				masterdata = umd;
			}else{
				UnityEngine.Debug.Log("no md:"+unitListNo);
				return;
			}

			// potential needs at least five entries.
			SetPotential( ex_potential0, ex_potential1, ex_potential2, ex_potential3, potential );

			SkillUse = skill;
		}

		public Ord.Common.MUnitMasterData	masterdata	{ get; private set; }
		public Ord.Common.MUnitListMasterData	skindata	{ get; private set; }
		//コレクションナンバー
		public int ID { get; private set; }
		//ユニットリストID
		public int UnitNo { get; private set; }
		//今の育成ができるレベルを入れておく
		public int Level { get; private set; }
		//今このユニットにオーラがあるのか
		public bool Aura { get; private set; }
		//使用スキルのIndex
		public int SkillUse { get; private set; }

		//ポテンシャル
		public CPotentialData[] Potential { get; private set; }

		//ポテンシャルの情報をセットしたり計算
		private void SetPotential( short ex_potential0, short ex_potential1, short ex_potential2, short ex_potential3, short[] potential )
		{
			// Slot layout: slot 0 is ex_potential0, slots 1–3 are the unit master's potentials,
			// slots 4–8 are the five growth potentials and slots 9–11 are ex_potential1–3.
			Potential = new CPotentialData[12];
			//１
			Potential[0]  = new CPotentialData( ex_potential0 );

			//２→４
			Potential[1]  = new CPotentialData( masterdata.Pote1_no );
			Potential[2]  = new CPotentialData( masterdata.Pote2_no );
			Potential[3]  = new CPotentialData( masterdata.Pote3_no );

			//５→９
			Potential[4]  = new CPotentialData( potential[0] );
			Potential[5]  = new CPotentialData( potential[1] );
			Potential[6]  = new CPotentialData( potential[2] );
			Potential[7]  = new CPotentialData( potential[3] );
			Potential[8]  = new CPotentialData( potential[4] );

			//１０→１２
			Potential[9] = new CPotentialData( ex_potential1 );
			Potential[10] = new CPotentialData( ex_potential2 );
			Potential[11] = new CPotentialData( ex_potential3 );
		}

		/// <summary>育成可能な何レベルの場所に何か入れるとき用のメソッドです。</summary>
		public void SetGrowthUnitPotential(int level, int poteNo)
		{
			// level is a 0-based growth index: level 2 writes slot 6 and sets Level to 3. Levels
			// 0–4 address slots 4–8.
			Level = level+1;
			Potential[4+level] = new CPotentialData( poteNo );
		}

		/// <summary>育成可能な何レベルの場所に変えるだけです</summary>
		public void ChangeGrowthUnitPotential(int level, int poteNo)
		{
			// Writes the same slot as SetGrowthUnitPotential but leaves Level unchanged.
			Potential[4+level] = new CPotentialData( poteNo );
		}

		/// <summary>EXポテンシャルや、自分ポテを並び変える場合に使え </summary>
		public void SetExtraPotential( int exNumber, int poteNo )
		{
			// exNumber 1 maps to slot 0 and 2–4 map to slots 9–11; any other number changes
			// nothing.
			switch( exNumber ) {
			case 1:
				{
						Potential[0] = new CPotentialData( poteNo );
						break;
				}
			case 2:
				{
						Potential[9] = new CPotentialData( poteNo );
						break;
				}
			case 3:
				{
						Potential[10] = new CPotentialData( poteNo );
						break;
				}
			case 4:
				{
						Potential[11] = new CPotentialData( poteNo );
						break;
				}
			default:
				{
					break;
				}


			}
		}
	}


	/// <summary>
	/// 個別ユニットデータ拡張
	/// </summary>
	public class COneUnitDataEx : COneUnitData
	{
		public COneUnitDataEx( int id, int unitListNo, short ex_potential0, short ex_potential1, short ex_potentia2, short ex_potential3, short[] potential, byte level, long date, byte status, byte initial,
		                       bool aura = false) : base( id, unitListNo, ex_potential0, ex_potential1, ex_potentia2, ex_potential3, potential, level, aura )
		{
			// date is read as DateTime ticks. skill is not forwarded to the base constructor, so
			// SkillUse is 0.
			CreateDate = new DateTime( date );
			Status = status;
			// Any nonzero byte counts as initial.
			IsInitial = ( initial != 0 );
		}

		//作成日
		public DateTime CreateDate { get; private set; }

		//状態
		public byte Status { get; private set; }

		//初期ユニットか
		public bool IsInitial { get; private set; }
	}

	//ポテンシャルクラス
	public class CPotentialData
	{
		//IDから作る
		public CPotentialData( int id )
		{
			ID = id;
			Ord.Common.MPotentialMasterData md;
			if(Ord.Common.MPotentialMaster.Instance.TryGetMasterData(id, out md)) {
				masterdata = md;
			}else{
				// An unknown ID falls back to master record 1, and ID also becomes 1, so ID can
				// differ from the requested value.
				Ord.Common.MPotentialMaster.Instance.TryGetMasterData(1, out md);
				masterdata = md;
				ID = 1; // 本当はエラーだがまずはいなかったら1番を出す
			}
		}

		//ポテをIDで返してくれる
		public int ID{ get; private set; }

		//ポテの倍率に使う値を返してくれる
		public float Value {
			get {
				// Returns the master record's ability number, used as the potential's multiplier
				// value.
				return masterdata.Potential_number_ability;
			}
		}

		public Ord.Common.MPotentialMasterData masterdata{ get; private set; }
	}

	/// <summary>
	/// プレイヤー/GM個別情報全般
	/// プレイヤー、またはGM/NPCのデータ、大本の一つの情報
	/// </summary>
	public class CProfileData
	{
		public CProfileData( string name, int nickname, int faceicon, int godlevel, int user_id, ePLAYERTYPE type, bool aura = false )
		{
			// The assignments go through the property setters, so the clamps below apply here too.
			// Message and PlayerID are left null.
			PlayerName = name;
			NickName = nickname;
			FaceIcon = faceicon;
			GodLevel = godlevel;
			UserID = user_id;
			PlayerType = type;
			Aura = aura;
		}

		protected CProfileData()
		{

		}

		public string PlayerName{ get; protected set; }
		int _NickName;

		//1以下の値は2に置き換える
		public int NickName {
			get { return _NickName; }
			// Example: 0 or 1 becomes 2, while 5 stays 5.
			protected set { _NickName = value <= 1 ? 2 : value; }
		}
		int _FaceIcon;

		//↑と同様
		public int FaceIcon {
			get { return _FaceIcon; }
			protected set { _FaceIcon = value <= 1 ? 2 : value; }
		}

		int _GodLevel;

		//0以下の値は2に置き換える
		public int GodLevel {
			get { return _GodLevel; }
			// A god level of zero or less becomes 2, while 1 is kept.
			protected set { _GodLevel = value <= 0 ? 2 : value; }
		}

		public string Message { get; protected set; }
		public int UserID { get; protected set; }
		public string PlayerID { get; protected set; }
		public ePLAYERTYPE PlayerType { get; protected set; }

		//このプレイヤーのオーラ状態
		public bool Aura{ get; protected set; }
	}
}
