/*
 * Byte keys of the rival detail response, numbered from 0 in declared order, so inserting or
 * moving a member shifts every later key.
 */
namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResFsClRivalDetail.
	/// </summary>
	public enum eTYPE_RESPONSE_RIVAL_DETAIL : byte
	{
		RESULT,
		TARGET_ID,
		RELATION,
		NAME,
		NICKNAME,
		GOD_LV,
		RIVAL_PIC_ID,
		MESSAGE,
		STATUS,
		ELAPSED_TIME,
		RIVAL_ID,
		FACE_AURA_ID,
		CNT_FOLLOW,
		CNT_FOLLOWER,
		ARU,
		ARUCOCARD_ID,
		ARU1SAI,
		ARUEX,
		ARUCOSKIN_ID,
		ARUEXSAI,
		JOUSOUEX,
		ARUEXSAI2,
		ARUEFF,
		RIVAL_SCORE,
		RIVAL_SCORE_VALUE,
	}
}
