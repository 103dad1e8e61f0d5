/*
 * Latches tap events by tap kind so that game code can poll them later. Input callbacks set a flag
 * and store the last number for one kind. Pollers either read the flag with IsTrig, which clears
 * it, or only look at it with GetTrig. The array is null until Clear builds the five latches, so
 * any earlier call fails.
 */
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Menu;

using UnityEngine;

public class CTapAction {
	private bool m_bTrigger = false;
	private int  m_iLastTapNo = 0;
	public CTapAction() {
	}
	/// <summary>
	/// Reads and resets in one step, so only the first caller after a tap sees true; GetTrig looks
	/// without consuming.
	/// </summary>
	public bool IsTrig() {
		bool ret = m_bTrigger;
		ClrTrig();
		return ret;
	}
	public bool GetTrig() {
		return m_bTrigger;
	}
	public int  GetLastTrigNo() {
		return m_iLastTapNo;
	}
	public void ClrTrig() {
		m_bTrigger = false;
	}
	/// <summary>
	/// Overwrites the number, so if several taps arrive before a poll, only the latest number
	/// survives.
	/// </summary>
	public void MessageCallback(int iNo) {
		m_bTrigger = true;
		m_iLastTapNo = iNo;
	}
}

// EventHandlerの墓場
public class CTapMan {
	private CTapAction[] m_pTapAction = null;	// イベントハンドラをダミーを採用
	
	public CTapMan() { }
	// 絶対呼んでね
	public void Clear() {
		m_pTapAction = new CTapAction[5];
		m_pTapAction[(int)eTapKind.TAP_UNIT] = new CTapAction();
		m_pTapAction[(int)eTapKind.PRESS_UNIT] = new CTapAction();
		m_pTapAction[(int)eTapKind.RELEASE_UNIT] = new CTapAction();
		m_pTapAction[(int)eTapKind.CANCEL_PRESS] = new CTapAction();
		m_pTapAction[(int)eTapKind.CANCEL_RELEASE] = new CTapAction();
		ClrTrig(eTapKind.TAP_UNIT);
		ClrTrig(eTapKind.PRESS_UNIT);
		ClrTrig(eTapKind.RELEASE_UNIT);
		ClrTrig(eTapKind.CANCEL_PRESS);
		ClrTrig(eTapKind.CANCEL_RELEASE);
	}
	
	// Tapイベントで呼ぶだけ
	public void MessageCallback(eTapKind kind, int iNo) {
		// Dropped taps never reach the latch, so a later IsTrig stays false for them.
		if(CCLConnect.Instance.IsInputSafety() == false || CPartyAgent.GetLocalPlayer() == null) {
			return;		// 接続処理をしていないときは入力を受け付けない
		}
		m_pTapAction[(int)kind].MessageCallback(iNo);
		if(kind == eTapKind.TAP_UNIT) {
			if(CQuestMan.Instance != null) {
				CQuestMan.Instance.OnClickUnitStone(iNo);
			}
		}
	}
	public bool IsTrig   (eTapKind kind) {
		return m_pTapAction[(int)kind].IsTrig();
	}
	public int  GetLastTrigNo(eTapKind kind) {
		return m_pTapAction[(int)kind].GetLastTrigNo();
	}
	public void ClrTrig  (eTapKind kind) {
		m_pTapAction[(int)kind].ClrTrig();
	}
	public bool GetTrig  (eTapKind kind) {
		return m_pTapAction[(int)kind].GetTrig();
	}
}
