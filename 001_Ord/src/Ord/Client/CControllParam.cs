/*
 * Serializable inspector settings for the client. They cover scroll view speed and drag effect,
 * speed, urgency and separation values for a flocking setup, bot settings for repeated automated
 * matches with optional logging, a tutorial flag, network lag, jitter and loss simulation values,
 * and a battle guide rank threshold. CControllParam is the behaviour that exposes the scroll
 * settings through a static Instance.
 */
using UnityEngine;

namespace Ord.Client
{
	// === note ================================================================
    // Scroll View Params
    [System.Serializable]
    public class CScrollViewParam
    {
        // ==== editable params ==== 
        public float ScrollSpeed = 50f;
        /// <summary>
        /// This default applies to new instances and can be overridden in the inspector.
        /// </summary>
        public UIScrollView.DragEffect DragType = UIScrollView.DragEffect.MomentumAndSpring;
    }
    // ==================================================================== //

	// === note ================================================================
	[System.Serializable]
	public class CControllParam : CWrapBehaviour
	{
		/// <summary>
		/// s_instance is assigned in Awake, so Instance is null until this object has awoken, and
		/// if several exist the last one to wake wins.
		/// </summary>
		private static CControllParam s_instance;
		public static CControllParam Instance { get { return s_instance; } }
		
        // ==== Scroll View Params ==== 
        public CScrollViewParam ScrollView;

		public override void Awake ()
		{
			base.Awake ();
			s_instance = this;
		}

		public override void Start ()
		{
			// Reset runs before base.Start, so the base start logic sees parameters already in
			// their reset state.
			Reset(); //< === ì¡ï åƒÇ—èoÇµ ===
			base.Start ();
		}
		
		public override void Update ()
		{
			base.Update ();
		}
		
		public override void FixedUpdate ()
		{
			base.FixedUpdate ();
		}
		
		public override void OnDestroy ()
		{
			base.OnDestroy ();
		}

		// --- note ---
		// Inspectorè„Ç≈ÉpÉâÉÅÅ[É^Çè„èëÇ´ÇµÇΩéûÇ…åƒÇ—èoÇµÇÁÇÍÇÈä÷êî(start()ÇÊÇËëOÇ…åƒÇŒÇÍÇÈÇÀ)
		public void OnValidate ()
		{
            Reset();
		}

        /// <summary>
        /// ÉpÉâÉÅÅ[É^ÇèâêUå≥Ç…ñﬂÇµÇ‹Ç∑
        /// </summary>
		public void Reset ()
		{
		}
		// ==================================================================== //
	}

	// === note ================================================================
	[System.Serializable]
	public class CBoidsParam
	{
		public double MaxSpeed = 0.1d;

		public double MinSpeed = 0.0d;

		public double MaxUrgency = 0.01d;

		public double MinUrgency = 0.001d;

		public double SeparationDist = 10.0d;

		public double Separation_NearFactor = 0.0d;

		public double Separation_FarFactor = 1.0d;

		public double MaxChange = 1.0d;
	}

	// === note ================================================================
    [System.Serializable]
    public struct CBotParam
    {
        // NetGame
        public bool Use;

        /// <summary>
        /// ForceEndTime and ForceEndWinTeam get -1 and eTEAMID.MAX from the constructor. A
        /// default-constructed struct would hold 0 and the first enum value instead.
        /// </summary>
        public int ForceEndTime;
        public Ord.Common.eTEAMID ForceEndWinTeam;

        // ----------------
        // ÉèÅ[ÉãÉhí èÌèÛë‘
        public bool bRunning;
        // Bot–º
        public string BotName;
        // ÉèÅ[ÉãÉhí Å~ âÒêî
        public int ReMatchNum;
        // ÉèÅ[ÉãÉhí Å~ âÒêî èÏìÀó 
        public float ReMatchFluct;
        // É}ÉbÉ`èIóπÅ®ç≈èâÅ®éüÇÃÉ}ÉbÉ`äJéné≈çõÇ‹Ç≈Ç…ÅAÉÅÉjÉÖÅ[ëJà⁄èàóùÇê—Ç⁄Çµ.
        public float ReMatchSelectTime;
        // ç≈èâÅ®ç≈å„Ç‹Ç≈Ç…ê—Ç⁄Ç∑äÇ
        public float ReMatchSelectFluct;
        // ÉQÅ[ÉgëIëÇÃÇ™ênÅ®ÉQÅ[ÉgëIëÇÃÇ™óßÇø è¡ñ≈Çµë±ÇØÇÈÇ‹Ç≈Ç…ê—Ç⁄Ç∑íxâÑéûä‘
        public float GateSelectTime;
        // é¿ç€Ç…ê—Ç⁄Ç∑éûä‘Ç†ÇΩÇÍÇÿ
        public float GateSelectFluct;

        public bool bWriteLog;

        public string sWritePath;

        /// <summary>
        /// cLog stays null until something assigns a builder, and it sits alongside bWriteLog and
        /// sWritePath.
        /// </summary>
        public System.Text.StringBuilder cLog;

        /// <summary>
        /// Use this constructor rather than default(CBotParam). The struct default leaves BotName
        /// and sWritePath null and ForceEndTime at 0, whereas this sets every field explicitly.
        /// </summary>
        public CBotParam(bool bUse)
        {
            Use = bUse;

            ForceEndTime = -1;
            ForceEndWinTeam = Ord.Common.eTEAMID.MAX;

            bRunning = false;
            BotName = "CoDebugBot_RepeatWorldBattle";
            ReMatchNum = 0;
            ReMatchFluct = 0.0f;
            ReMatchSelectTime = 0.0f;
            ReMatchSelectFluct = 0.0f;
            GateSelectTime = 0.0f;
            GateSelectFluct = 0.0f;
            bWriteLog = false;
            sWritePath = string.Empty;
            cLog = null;
        }

    }

	// === note ================================================================
    [System.Serializable]
	public class CTutorialFlow
	{
        public bool TutorialOn;
		/// <summary>
		/// TutorialNo defaults to the first-launch value of the enum.
		/// </summary>
		public Ord.Common.Enum.eFIRST_LANCH_FLAG TutorialNo = Ord.Common.Enum.eFIRST_LANCH_FLAG.FIRST_LANCH;
    }

	// === note ================================================================
    [System.Serializable]
    public class CPhotonParam
    {
        public CNetSimParam NetSim;
	    public bool DispNetStats;
    }

    /// <summary>
    /// Lag and jitter are plain ints, and all simulation values are 0 with simulation disabled by
    /// default.
    /// </summary>
    [System.Serializable]
	public class CNetSimParam
	{
		public bool IsSimulationEnabled = false;

		public int IncomingLag = 0;

		public int IncomingJitter = 0;

		public int IncomingLossPercentage = 0;

		public int OutgoingLag = 0;

		public int OutgoingJitter = 0;

		public int OutgoingLossPercentage = 0;
	}

	// === note ================================================================
	[System.Serializable]
	public class CBattleGuide
	{
		public bool GuideOn = true;
		/// <summary>
		/// The rank is stored as an int cast of the enum, so it must be cast back to eGOD_RANK_NAME
		/// before comparing with ranks.
		/// </summary>
		public int GuideDispRank = (int)Ord.Common.Enum.eGOD_RANK_NAME.BRONZE_1;
	}
}
