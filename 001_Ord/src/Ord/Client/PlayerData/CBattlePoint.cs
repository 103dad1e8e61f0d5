/*********************************

    戦闘での成果を記録しておくクラス

*********************************/

using System;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.PlayerData
{
	/// <summary>
	/// バトルポイントを種類ごと・カテゴリごとに記録する場所
	/// AddPointで加算、GetPointで種類またはカテゴリごとの量、GetTotalPointで総量を取得する。 
	/// </summary>
	public class CBattlePoint
	{
		public CBattlePoint()
		{
			m_dictPoints = new Dictionary<int, int>();
			m_dictCatgoryPoints = new Dictionary<int, int>();

			// Seeding every enum value with 0 means GetPoint never misses for a defined value, and
			// AddPoint can use += directly.
			foreach ( int i in Enum.GetValues(typeof(eBATTLEPOINT_NAME)) ) {
				m_dictPoints.Add(i, 0);
			}
			foreach ( int i in Enum.GetValues(typeof(eBATTLEPOINT_CATEGORY)) ) {
				m_dictCatgoryPoints.Add( i, 0 );
			}
		}
		
		/// <summary> fieldのDictの値を増やす。上限を超える分は切り捨てる</summary>
		public void AddPoint( eBATTLEPOINT_NAME type, int value )
		{
			MBattlepointMasterData md;
			MBattlepointMaster.Instance.TryGetMasterData( (int)type, out md );
			AddPoint(md, type, value);
		}

		/// <summary> fieldのDictの値を増やす。上限を超える分は切り捨てる。データで定めた量を入れる</summary>
		public void AddPoint( eBATTLEPOINT_NAME type)
		{
			MBattlepointMasterData md;
			MBattlepointMaster.Instance.TryGetMasterData((int)type, out md);
			// The amount comes from the master record's Point and is clamped like any other
			// addition.
			AddPoint(md, type, md.Point);
		}

		/// <summary> マスターデータの上限とグループに従って加算する。</summary>
		private void AddPoint(MBattlepointMasterData data,  eBATTLEPOINT_NAME type,  int value)
		{
			int key = (int)type;
			int category = data.Pt_group;
			int realValue;
			// The clamp keeps a type's running sum from passing Limit: with Limit 100, current 90
			// and value 30, realValue is 10. Once current equals Limit, 0 is added.
			if ( m_dictPoints[key] + value <= data.Limit ) {
				realValue = value;
			}
			else {
				realValue = data.Limit - m_dictPoints[key];
			}
			// The same clamped amount goes to the total, the category and the type, so
			// GetTotalPoint equals the sum of all per-type points.
			m_total += realValue;
			// Pt_group must be one of the eBATTLEPOINT_CATEGORY values, because only those keys
			// were seeded.
			m_dictCatgoryPoints[category] += realValue;
			m_dictPoints[key] += realValue;
		}

		/// <summary>バトルポイントの内容を具体的なタイプを指定して渡す場所</summary>
		public int GetPoint( eBATTLEPOINT_NAME type )
		{
			return m_dictPoints[(int)type];
		}

		/// <summary>バトルポイントの内容を、カテゴリを指定して渡す場所</summary>
		public int GetPoint( eBATTLEPOINT_CATEGORY category )
		{
			return m_dictCatgoryPoints[(int)category];
		}

		/// <summary>バトルポイントの総量を渡す場所</summary>
		public int GetTotalPoint()
		{
			return m_total;
		}

		private int m_total;
		private Dictionary<int, int> m_dictCatgoryPoints;
		private Dictionary<int, int> m_dictPoints;
	}

}
