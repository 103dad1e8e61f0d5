/*
 * Holds render debug switches that can be set in the inspector, and three of them also by console
 * command. Awake records the instance and registers those three commands. Update lets ConCommand
 * apply inspector edits each frame, and SetRenderSetting pushes the portal and gimmick switches to
 * CRenderManager. Most fields have no handler in this class.
 */
using UnityEngine;
using Ord.Client.Common;

namespace Ord.Client.Render
{
	/// <summary>
	/// 描画のデバッグ設定(表示を止める項目・ログ出力)
	/// </summary>
	public class CRenderSetting : MonoBehaviour
	{
		/// <summary>
		/// Overwritten by each Awake; null until one runs.
		/// </summary>
		private static CRenderSetting s_instance;
		public static CRenderSetting Instance { get { return s_instance; } }

		// ==== フィールド ====
		public bool NoFOW					= false;
		public bool NoPortalRender			= false;
		public bool NoGimmickRender			= false;
		public bool NoBattleRender			= false;
		public bool NoCharacterRender		= false;
		public bool NoUnitSprite			= false;
		public bool OnlyCommonSprite		= false;
		public bool NoPlayerCommonSprite	= false;
		public bool NoFastBloom				= false;
		public bool NoUnitColorChange		= false;
		public bool NoTapEffect				= false;
		public bool NoDestination			= false;
		public bool NoSkillArea				= false;
		public bool NoPlayerAttackRange		= false;

		// ==== 2D表示 ====
		public bool NoPartyName				= false;
		public bool NoHpGuage				= false;
		public bool NoDamageValue			= false;
		public bool NoCaptureGuage			= false;
		public bool NoFieldPointGet			= false;
		public bool NoFieldStatusIcon		= false;
		public bool NoStamp					= false;
		public bool NoAceCrown				= false;
		public bool DispAttackParam			= false;
		public bool DispPartyCenterPos		= false;
		public bool DispPartyStatus			= false;

		// ==== UI ====
		public bool NoMiniMap				= false;
		public bool NoVictoryGuage			= false;
		public bool NoTelop					= false;
		public bool NoScoreBoard			= false;
		public bool NoBattleNarration		= false;
		public bool NoBattleAward			= false;
		public bool NoBPGetAnimation		= false;
		public bool FadeDebugMode			= false;

		// ==== ログ ====
		public bool OutLogUnitStoneName		= false;
		public bool OutLogUnitStonePos		= false;
		public bool OutLogUnitStoneAction	= false;

		private void Awake()
		{
			s_instance = this;
			// Each registration ties a field name, a console word and the name of a CC_ method in
			// this class. Keep these strings in step with the members when renaming them.
			new ConCommand( this, "NoPortalRender", "noportal", "CC_NoPortalRender", NoPortalRender );
			new ConCommand( this, "NoGimmickRender", "nogimmick", "CC_NoGimmickRender", NoGimmickRender );
			new ConCommand( this, "OnlyCommonSprite", "onlycommon", "CC_OnlyCommonSprite", OnlyCommonSprite );
		}

		private void Update()
		{
			// インスペクタでの変更をコマンドと同じく反映する
			ConCommand.OnChanged( this, typeof( CRenderSetting ) );
		}

		/// <summary>
		/// 設定を描画に反映する
		/// </summary>
		public void SetRenderSetting()
		{
			// Only portal and gimmick rendering are applied here; OnlyCommonSprite has no effect
			// beyond its own field.
			CC_NoPortalRender( NoPortalRender );
			CC_NoGimmickRender( NoGimmickRender );
		}

		/// <summary>ポータルを描画しない</summary>
		public void CC_NoPortalRender( bool bValue )
		{
			// Inverted: a true "No" switch turns portal rendering off.
			CRenderManager.SetRenderPortal( !bValue );
		}

		/// <summary>マップギミックを描画しない</summary>
		public void CC_NoGimmickRender( bool bValue )
		{
			// Before a map gimmick exists the switch is dropped. It must be applied again, for
			// example through SetRenderSetting, once a gimmick exists.
			if( CRenderManager.MapGimmick != null )
			{
				CRenderManager.MapGimmick.Render = !bValue;
			}
		}

		/// <summary>ユニットを共通スプライトで描く</summary>
		public void CC_OnlyCommonSprite( bool bValue )
		{
			OnlyCommonSprite = bValue;
		}
	}
}
