/*
 * Keeps two pools of battle members used as ghosts. The first holds up to 1000 copies of real
 * players, replaced by user ID or overwritten in ring order once full. The second holds dummies
 * built from ghost and CPU master data. Selection fills a fixed-size array with random draws,
 * without repeats, from successive pools: level-matched players first, then level-matched dummies,
 * then out-of-range ones, until the requested count is reached. Pool reads and writes take m_sync;
 * SelectRandomGhost takes no lock and works only on the arrays passed to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ord.Common;
using Ord.Common.PlayerData;

namespace Ord.Component.GameSystem
{
	public class GhostManager
	{
		private const int GHOST_LIST_MAX_SIZE = 1000;

		/// <summary>
		/// The initial capacity equals GHOST_LIST_MAX_SIZE, so the list does not reallocate before
		/// it is full.
		/// </summary>
		public List<PlayerDataBattleMember> m_lstGhost
			= new List<PlayerDataBattleMember
			         >(1000);

		public List<PlayerDataBattleMember> m_lstDummyGhost;

		public object m_sync = new object();

		/// <summary>
		/// Next slot to overwrite once m_lstGhost is full; it starts at 0 and wraps after the last
		/// slot.
		/// </summary>
		public int m_oldIndex;

		public Random m_rand = new Random();

		public GhostManager()
		{
			// Reads MGhostMaster and MCpuMaster during construction, so the dummy pool reflects
			// the master data loaded at that moment.
			CreateDummyGhostList();
		}

		public void AddGhost(PlayerDataBattleMember ghost)
		{
			lock (m_sync
			      	)
			{
				// Builds a new member from the argument, so the player_type change lands on the
				// new object rather than the caller's.
				ghost 
					= new PlayerDataBattleMember(ghost);
				ghost.player_type 
					= ePLAYERTYPE.MEMBER_GHOST_NOACHIEVEMENT;
				int index 
				    	= m_lstGhost.FindIndex((PlayerDataBattleMember x) 
				                           	=>
				                           	{ return x.user_id == ghost.user_id; });
				// A ghost added here for a user already in the pool replaces that entry in place,
				// keeping one entry per user ID.
				if (index >= 0)
				{
					m_lstGhost[index] 
					    	= ghost;
				}
				else
				{
					if (m_lstGhost.Count 
					    	< GHOST_LIST_MAX_SIZE)
					{
						m_lstGhost.Add(ghost);
					}
					else
					{
						// Once 1000 ghosts are held, new users overwrite slots 0, 1, … 999 in turn
						// and then wrap back to 0.
						m_lstGhost[m_oldIndex] 
							= ghost;
						m_oldIndex++;
						if (m_oldIndex == m_lstGhost.Count)
						{
							m_oldIndex = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Partial Fisher–Yates shuffle: step i swaps a random element from inArray[i..] into
		/// inArray[i] and copies it to outArray[start_index + i], so no element is picked twice and
		/// inArray is reordered in place. It returns the new fill count. Example: outArray length
		/// 5, start_index 2 and inArray length 2 fill slots 2 and 3 and return 4; with enough input
		/// the result is outArray.Length.
		/// </summary>
		public int SelectRandomGhost(ref PlayerDataBattleMember[] inArray, ref PlayerDataBattleMember[] outArray, int start_index)
		{
			int select_count = outArray.Length 
			                   - start_index;
			for (int index = 0; index < select_count
			     ; 
			     index++)
			{
				if (inArray.Length <= index)
				{
					return start_index + index;
				}
				var rnd 
				    	= m_rand.Next(index, inArray.Length);
				var tmp = inArray[index];
				inArray[index] 
				    	= inArray[rnd];
				inArray[rnd] 
				    	= tmp;
				outArray[index + start_index] 
				    	= inArray[index];
			}
			// Also reached when start_index is at or past outArray.Length, because then no steps
			// run.
			return outArray.Length;
		}

		public PlayerDataBattleMember[] GetRandomGhostList(int count, int lower_level, int upper_level)
		{
			lock (m_sync)
			{
				int add_count = 0;
				var new_array 
				    	= new PlayerDataBattleMember[count];
				// Stage 1 takes players whose num_godlevel lies in the inclusive range from
				// lower_level to upper_level.
				var temp_array 
				    	= m_lstGhost.Where(x 
				                      	=>
				                      	{ return x.num_godlevel >= lower_level && x.num_godlevel <= upper_level; }
				    	)
				            .ToArray<PlayerDataBattleMember>();
				// add_count carries the fill position into the next stage, so later pools fill
				// only the remaining slots.
				add_count = SelectRandomGhost(ref temp_array, ref new_array, add_count);
				if (add_count >= count)
				{
					return new_array;
				}
				temp_array 
					= m_lstDummyGhost.Where(x 
					                    	=>
					                    	{ return x.num_godlevel >= lower_level && x.num_godlevel <= upper_level; }
					)
					      .ToArray<PlayerDataBattleMember>();
				add_count 
					= SelectRandomGhost(ref temp_array, ref new_array, add_count);
				if (add_count >= count)
				{
					return new_array;
				}
				// Stage 3 widens to players outside the level range before stage 4 tries
				// out-of-range dummies.
				temp_array 
					= m_lstGhost.Where(x 
					               	=>
					               	{ return !(x.num_godlevel >= lower_level && x.num_godlevel <= upper_level); }
					)
					      .ToArray<PlayerDataBattleMember>();
				add_count 
					= SelectRandomGhost(ref temp_array, ref new_array, add_count);
				if (add_count >= count)
				{
					return new_array;
				}
				temp_array 
					= m_lstDummyGhost.Where(x 
					                    	=>
					                    	{ return !(x.num_godlevel >= lower_level && x.num_godlevel <= upper_level); }
					)
					      .ToArray<PlayerDataBattleMember>();
				add_count 
					= SelectRandomGhost(ref temp_array, ref new_array, add_count);
				if (add_count >= count)
				{
					return new_array;
				}
				// All four pools together were too small, so the array is returned with null slots
				// at its end.
				Log.Fatal("GhostManager::GetRandomGhostList - Fatal Master Data!");
				return new_array;
			}
		}

		/// <summary>
		/// Same staged fill as GetRandomGhostList but over dummies only: in-range dummies first,
		/// then out-of-range ones.
		/// </summary>
		public PlayerDataBattleMember[] GetRandomGhostListOnlyDummy(int count, int lower_level, int upper_level)
		{
			lock (m_sync)
			{
				int add_count = 0;
				var new_array 
				    	= new PlayerDataBattleMember[count];
				var temp_array 
				    	= m_lstDummyGhost.Where(x 
				                           	=>
				                           	{ return x.num_godlevel >= lower_level && x.num_godlevel <= upper_level; }
				    	)
				            .ToArray<PlayerDataBattleMember>();
				add_count = SelectRandomGhost(ref temp_array, ref new_array, add_count);
				if (add_count >= count)
				{
					return new_array;
				}
				temp_array 
					= m_lstDummyGhost.Where(x 
					                    	=>
					                    	{ return !(x.num_godlevel >= lower_level && x.num_godlevel <= upper_level); }
					)
					      .ToArray<PlayerDataBattleMember>();
				add_count 
					= SelectRandomGhost(ref temp_array, ref new_array, add_count);
				if (add_count >= count)
				{
					return new_array;
				}
				Log.Fatal("GhostManager::GetRandomGhostList - Fatal Master Data!");
				return new_array;
			}
		}

		public PlayerDataBattleMember[] GetRandomGhostListOnlyPlayer(int count, int lower_level, int upper_level)
		{
			lock (m_sync)
			{
				int add_count = 0;
				var new_array 
				    	= new PlayerDataBattleMember[count];
				var temp_array 
				    	= m_lstGhost.Where(x 
				                      	=>
				                      	{ return x.num_godlevel >= lower_level && x.num_godlevel <= upper_level; }
				    	)
				            .ToArray<PlayerDataBattleMember>();
				// Returns after a single stage and logs nothing, so any unfilled trailing slots
				// stay null.
				add_count = SelectRandomGhost(ref temp_array, ref new_array, add_count);
				return new_array;
			}
		}

		public void CreateDummyGhostList()
		{
			lock (m_sync)
			{
				// Replaces the whole dummy pool, so calling this again rebuilds it from the
				// current master data.
				m_lstDummyGhost 
					= new List<PlayerDataBattleMember
					         >();
				foreach (MGhostMasterData ghost 
				         in MGhostMaster
				         	.Instance
				         )
				{
					var clone 
					    	= new PlayerDataBattleMember();
					clone.user_id 
					    	= ghost.ID;
					clone.player_type 
					    	= ePLAYERTYPE.MEMBER_GHOST_DUMMY;
					clone.playerName 
					    	= ghost.Ghost_name;
					clone.playerIconUnitNo 
					    	= (short) ghost.Face_icon;
					clone.num_godlevel 
					    	= ghost.Ghost_level;
					MCpuMasterData cpu;
					// A ghost whose Deck_id has no CPU entry is still added, just without unit
					// arrays.
					if (MCpuMaster
					    	.Instance
					    	.TryGetMasterData(ghost.Deck_id, out cpu
					                          ))
					{
						clone.aryCollectNo 
						    	= MasterDataUtility.GetUnitArray(cpu)
						                   .Select(x 
						                           	=> (short)x)
						                   .ToArray<short
						                   		>();
						// Every per-unit array is sized to the unit count, so index i refers to
						// the same unit in each array; each potential entry gets its own
						// five-element row.
						int num 
						    	= clone.aryCollectNo
						           	.Length;
						clone.arySkin 
						    	= new byte[num];
						clone.aryUnitAura 
						    	= new bool[num];
						clone.aryGrowth 
						    	= new byte[num];
						clone.aryPotential 
						    	= new short[num][];
						clone.aryExPotential0 
						    	= new short[num];
						clone.aryExPotential1 
						    	= new short[num];
						clone.aryExPotential2 
						    	= new short[num];
						clone.aryExPotential3 
						    	= new short[num];
						for (int index = 0; index < num; 
						     index++)
						{
							clone.aryPotential[index] 
							    	= new short[5];
						}
					}
					m_lstDummyGhost.Add(clone);
				}
			}
		}
	}
}
