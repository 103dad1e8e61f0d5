/*
 * Owns the server's fields, keyed by serial. Each online field is paired with a thread created on
 * that field's Loop method. Offline fields get no thread and advance only when OfflineUpdate calls
 * their Update. Apart from OfflineUpdate, every public method that touches the registry takes
 * m_sync, so creation, removal, setting changes and snapshot building do not interleave. The
 * constructor publishes itself as the static Instance. The snapshot methods walk the dictionary
 * once and fill parallel arrays, so slot i of every array describes the same field.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Ord.Common;
using Ord.Common.Packet;

namespace Ord.Component.GameSystem
{
	public class FieldCtrl
	{
		private const int MAX_THREAD = 50;

		private const int THREAD_END_WAIT = 3000;

		private Dictionary<int, Field> m_listField;

		/// <summary>
		/// Gets entries only from AddField; offline fields have no thread here.
		/// </summary>
		private Dictionary<int, Thread> m_listThread;

		public static FieldCtrl Instance { get; set; }

		public FieldSetting FieldSetting { get; set; }

		protected Object m_sync = new Object();

		public FieldCtrl()
		{
			Instance = this;
			m_listField  
			             	= new Dictionary<int, Field>();
			m_listThread  
			             	= new Dictionary<int, Thread>();
		}

		public void Initialize()
		{
		}

		public void OfflineInitialize()
		{
			// Constructing Lobby is enough to register it, because its constructor assigns
			// Lobby.Instance.
			new Lobby();
		}

		public void OfflineUpdate()
		{
			// Calls each field's Update on the caller's thread and takes no m_sync.
			foreach (var i in m_listField)
			{
				Field field = i.Value;
				field.Update();
			}
		}

		public void Update()
		{
		}

		public ReqC2GsUpdateRoomAvailable GetRoomAvailability()
		{
			var res = new ReqC2GsUpdateRoomAvailable();

			try
			{
				int boardNum;
				lock (m_sync)
				{
					// The count is read through the static Instance, while the lock taken is this
					// object's m_sync.
					boardNum = Instance.m_listField
					                .Count;
					// No fields yields null rather than zero-length arrays, unlike GetFieldList.
					if (boardNum == 0)
					{
						return null;
					}
					res.aryRoomSerial 
					    	= new int[boardNum];
					res.aryIsAvailable 
					    	= new bool[boardNum];
					res.aryRoomStatus 
					    	= new byte[boardNum];
					res.aryGameCount 
					    	= new int[boardNum];
					int index = 0;
					foreach (var f 
					         in m_listField)
					{
						var field = f.Value;
						res.aryRoomSerial[index] 
						    	= field.FieldNo;
						res.aryIsAvailable[index] 
						    	= field.IsAvailable();
						// The field state is narrowed to a byte for the packet.
						res.aryRoomStatus[index] 
						    	= (byte) field
						             	.GetFieldState();
						res.aryGameCount[index] 
						    	= field.GameCount;
						index++;
					}
				}
			}
			catch (Exception e)
			{
				Log.Error("FieldCtrl::GetRoomAvailability Error");
				Log.Error(e.Message 
				          + e.StackTrace);
				// Any exception while building the snapshot also yields null, so callers must
				// handle null as well as an empty registry.
				return null;
			}
			return res;
		}

		public bool AddField(int serial, bool isStart, clsEmMatchRange match_range, FieldMode mode, int event_id
			, ref Dictionary<int, clsEmMapCycle> dic_map
			, clsEmEvent emEvent, int max_user, int enterable_time, int min_user)
		{
			Log.Info("FieldCtrl::AddField start serial=" 
			         + serial + " isStart=" 
			         + isStart);
			lock (m_sync)
			{
				// A serial already in use is rejected with false, and nothing is created or
				// started.
				if (CheckIndex(serial))
				{
					return false;
				}

				// Online fields take the shared FieldSetting and pass false for the flag that
				// AddOfflineField passes as true.
				Field field 
				    	= new Field(serial, ref dic_map, false, this.FieldSetting, mode, event_id, emEvent, match_range, max_user, enterable_time, min_user);
				Thread thread 
				    	= new Thread(field.Loop);
				m_listField
				    	.Add(serial, field);
				m_listThread
				    	.Add(serial, thread);
				// With isStart false, the thread is stored unstarted so that StartThread can start
				// it later.
				if (isStart)
				{
					thread.Start();
				}
			}
			Log.Info("FieldCtrl::AddField success serial=" 
			         + serial + " isStart=" 
			         + isStart);
			return true;
		}

		public void RemoveField(int serial)
		{
			Log.Info("FieldCtrl::RemoveField serial=" 
			         + serial);
			lock (m_sync
			      	)
			{
				if (!CheckIndex(serial))
				{
					return;
				}
				// Close runs while the field is still registered; the thread entry is then dropped
				// from the dictionary without being joined here.
				m_listField[serial]
				    	.Close();
				m_listThread
				    	.Remove(serial);
				m_listField
				    	.Remove(serial);
			}
		}

		public bool AddOfflineField(int serial, eTeamAllocType etat 
		                            	= (eTeamAllocType)0)
		{
			Log.Info("FieldCtrl::AddFieldOnly serial=" 
			         + serial);
			lock (m_sync
			      	)
			{
				if (CheckIndex(serial))
				{
					return false;
				}
				var map = new Dictionary<int, clsEmMapCycle>();
				// Only the team allocation type is set on the match range.
				var range = new clsEmMatchRange { id_alloc_type 
				                          	= (byte)etat };
				// Offline fields get an empty map schedule, no FieldSetting and no event,
				// single-player mode, the fixed limits shown and no thread.
				var field = new Field(serial 
				                      	, ref map, true, null, FieldMode.FieldMode_1P, 0, null, range, 0, 540, 1);
				m_listField
				    	.Add(serial, field);
			}
			return true;
		}

		public void RemoveOfflienField(int serial)
		{
			Log.Info("FieldCtrl::RemoveFieldOnly serial=" 
			         + serial);
			lock (m_sync
			      	)
			{
				if (!CheckIndex(serial))
				{
					return;
				}
				// Only the field entry is closed and removed; m_listThread is not touched.
				m_listField[serial]
				    	.Close();
				m_listField
				    	.Remove(serial);
			}
		}

		private bool StartThread(int index)
		{
			Log.Info("FieldCtrl::StartThread start");
			// CheckIndex looks at m_listField, so an offline serial passes this check, and the
			// thread lookup then throws into the catch, returning false. Starting an already
			// started thread also ends in the catch.
			if (!CheckIndex(index))
			{
				return false;
			}
			try
			{
				m_listThread[index]
				    	.Start();
			}
			catch (Exception e)
			{
				Log.Error("Exception=>FieldCtrl::StartThread - " 
				          + index);
				Log.Error(e.Message 
				          + e.StackTrace);
				return false;
			}
			Log.Info("FieldCtrl::StartThread success");
			return true;
		}

		private bool CheckIndex(int index)
		{
			return m_listField
			             	.ContainsKey(index);
		}

		public Field GetField(int fieldNo)
		{
			lock (m_sync
			      	)
			{
				if (!CheckIndex(fieldNo))
				{
					return null;
				}
				// The returned field stays live and is used by the caller after the lock is
				// released.
				return m_listField[fieldNo];
			}
		}

		public ResDToolFieldList GetFieldList(ReqDToolFieldList req)
		{
			var res = new ResDToolFieldList();
			try
			{
				lock (m_sync)
				{
					// An empty registry gives zero-length arrays rather than null.
					int boardNum = m_listField
					                       .Count;
					res.list_field_no 
					    	= new int[boardNum];
					res.list_field_state 
					    	= new FieldState[boardNum];
					res.list_anteroom_user 
					    	= new byte[boardNum];
					res.list_field_user 
					    	= new byte[boardNum];
					res.list_game_count 
					    	= new int[boardNum];
					res.list_west_win 
					    	= new int[boardNum];
					res.list_east_win 
					    	= new int[boardNum];
					int index = 0;
					foreach (var f 
					         in m_listField)
					{
						var field = f.Value;
						// Uses the dictionary key as the field number, where GetRoomAvailability
						// uses field.FieldNo.
						res.list_field_no[index] 
						    	= f.Key;
						field.GetFieldData(
						                   out res.list_field_user[index]
						                   , out res.list_anteroom_user[index]
						                   , out res.list_field_state[index]);
						res.list_game_count[index] 
						    	= field.GameCount;
						res.list_west_win[index] 
						    	= field.WestWinCount;
						res.list_east_win[index] 
						    	= field.EastWinCount;

						index++;
					}
				}
			}
			catch (Exception e)
			{
				Log.Error("Exception=>FieldCtrl::GetFieldList ");
				Log.Error(e.Message 
				          + e.StackTrace);
				return null;
			}
			return res;
		}

		public void ChangeFieldSetting(FieldSetting setting)
		{
			lock (m_sync)
			{
				// Stores the new setting first so that fields added later receive it, then passes
				// the same object to every existing field.
				this.FieldSetting = setting;
				foreach (var i in m_listField)
				{
					Field field = i.Value;
					field.ChangeFieldSetting(setting);
				}
			}
		}

		public void ChangeFieldSettingForceLeave(int value)
		{
			lock (m_sync)
			{
				// Edits the shared setting object in place and then pushes that same object to
				// every field; this throws if FieldSetting was never assigned.
				this.FieldSetting
				    	.ForceLeaveByFightGauge 
				    	= value;
				foreach (var i in m_listField)
				{
					Field field = i.Value;
					field.ChangeFieldSetting(this.FieldSetting);
				}
			}
		}

		public void CloseCurrentBattle()
		{
			lock (m_sync)
			{
				foreach (var i in m_listField)
				{
					Field field = i.Value;
					// Fields stay registered here; taking them out is left to RemoveField.
					field
						.CloseAfterCurrentBattle();
				}
			}
		}
	}
}
