using System;
using System.Collections.Generic;
using System.Linq;
using Ord.Common;

namespace Ord.Component.GameSystem
{
	/// <summary>
	/// Picks the next map for one event and matching range from a dated schedule keyed 0..Count-1,
	/// falling back to the default map.
	/// </summary>
	public class EventMapChanger : IMapChanger
	{
		private int m_cnt_schedule;
		private int m_default_map;
		private Dictionary<int, clsEmMapCycle> m_dicMapSchedule = new Dictionary<int,clsEmMapCycle>();
		private int m_nTargetTange;
		private int m_cntBlock;
		/// <summary>
		/// -1 means no map of the current block has been handed out yet, so the first Check yields
		/// index 0.
		/// </summary>
		private int m_cntCycle = -1;
		private bool m_bRandomMap;

		public EventMapChanger(int event_id, int default_map, ref Dictionary<int, clsEmMapCycle> dic_map, bool bIsRandomMap, int nTargetRange) 
		{
			m_default_map = default_map;
			m_dicMapSchedule = dic_map;
			m_nTargetTange = nTargetRange;

			if ( m_dicMapSchedule == null )
			{
				Log.Fatal("EventMapChanger:EventMapChanger map schedule error");
			}
			Log.Info(string.Format( "EventMapChanger::EventMapChanger def={0} list={1} rand={2}",
				default_map, m_dicMapSchedule.Count, bIsRandomMap ) );
				
			m_cntBlock = 0;
			m_cntCycle = -1;

			// Map Schedule Count
			m_cnt_schedule = m_dicMapSchedule.Count;

			m_bRandomMap = bIsRandomMap;

			// 지난 기간 순환 맵은 제외하고 시작하도록
			SearchDefaultBlock();
		}
		
		/// <summary>
		/// 최초 시작시 기간에 맞는 순환맵이 걸리도록
		/// </summary>
		/// <returns>어디서 부터 시작할것인가 block number</returns>
		private int SearchDefaultBlock()
		{
			// Takes the first open block for this range; -1 makes Check always return the default
			// map. With random start, the first map returned is the one after the random index.
			m_cntBlock = -1;

			for( int i = 0; i < m_dicMapSchedule.Count; i++ )
			{
				Log.Info(string.Format("test={0} dr={1} tr={2}", i, m_dicMapSchedule[i].id_evd_matching_range, m_nTargetTange));
				if ( m_dicMapSchedule[i].id_evd_matching_range == m_nTargetTange
					&& DateCheck( m_dicMapSchedule[i].time_open, m_dicMapSchedule[i].time_close ) )
				{
					m_cntBlock = i;
					Log.Info(string.Format( "EventMapChanger::SearchDefaultBlock ret={0} map={1} cnt={2}", m_cntBlock, m_dicMapSchedule[i].map_cycle, m_dicMapSchedule[i].ary_map_cycle.Length ) );
					if ( m_bRandomMap == true )
					{
						Random r = new Random();
						int ck = r.Next(0, m_dicMapSchedule[m_cntBlock].ary_map_cycle.Length);

						Log.Info(string.Format("start map {0}/{1}", ck, m_dicMapSchedule[m_cntBlock].ary_map_cycle.Length));
						m_cntCycle = ck;
					}

					return m_cntBlock;
				}
			}
			Log.Info("EventMapChanger::SearchDefaultBlock no match");
			return m_cntBlock;
		}

		private bool DateCheck(DateTime dtSt, DateTime dtEd)
		{
			DateTime time = DateTime.Now;

			// Both ends are exclusive and compared against local time.
			if ( time > dtSt && time < dtEd )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A block whose window has closed, or which belongs to another matching range, advances to
		/// the next block and retries recursively; a block of this range that has not opened yet
		/// returns the default map until it opens, and once past the end the default map is
		/// returned for good.
		/// </summary>
		private int Check()
		{
			Log.Info(string.Format("EventMapChanger::Check blk={0} cyc={1}", m_cntBlock, m_cntCycle));

			int retMap = m_default_map;

			// 범위에 벗어난 값은 기본 맵 리턴
			if ( m_cntBlock == -1 )
			{
				Log.Info("Check no match");
				return retMap;
			}
			if ( m_cntBlock < m_cnt_schedule )	// 설정된 스케줄 내에서
			{
				// 시간에 부합하면
				if ( m_dicMapSchedule[m_cntBlock].id_evd_matching_range == m_nTargetTange
					&& DateCheck( m_dicMapSchedule[m_cntBlock].time_open, m_dicMapSchedule[m_cntBlock].time_close ) == true  )
				{					
					// 해당 맵 사이클의 맵 갯수 이내면
					if ( m_cntCycle < m_dicMapSchedule[m_cntBlock].ary_map_cycle.Length - 1 )
					{
						m_cntCycle++;
					}
					else
					{
						m_cntCycle = 0;	// 처음부터 다시 설정,
					}

					// 맵 번호 리턴
					retMap = m_dicMapSchedule[m_cntBlock].ary_map_cycle[m_cntCycle];
					Log.Info(string.Format("Check map={0} blk={1} cyc={2}", retMap, m_cntBlock, m_cntCycle));
				}
				else if ( m_dicMapSchedule[m_cntBlock].id_evd_matching_range == m_nTargetTange
					&& DateTime.Now <= m_dicMapSchedule[m_cntBlock].time_open )
				{
					Log.Info("Check not open yet ret defmap=" + m_default_map);
					retMap = m_default_map;
				}
				else
				{
					Log.Info("Check date over");
					// 시간에 부합하지 않으면
					m_cntBlock++;
					m_cntCycle = -1;
					retMap = Check();
				}
			}
			else
			{
				// 지정된 범위를 넘어서면 기본 맵 리턴
				Log.Info("Check block over ret defmap=" + m_default_map);
				retMap = m_default_map;
			}

			return retMap;
		}

		public int GetNextMapId()
		{
			int retMap = -1;

			retMap = Check();

			Log.Info(string.Format("EventMapChanger::GetNextMapId map={0} blk={1} cyc={2}", retMap, m_cntBlock, m_cntCycle) );
			return retMap;
		}
	}

}
