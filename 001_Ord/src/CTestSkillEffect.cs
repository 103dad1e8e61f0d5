/*
 * Plays entries of a skill effect set on demand. Each set inspector bool is cleared and fires
 * CreateEffect with index 0 to 4, in a fixed order, and 削除 flags every tracked effect.
 * CreateEffect picks a base position and targets from the entry's target type, gets a handle from
 * the field-effect renderer, keeps looping or A-to-B entries, and shakes the main camera. Update
 * then pushes every tracked object to the renderer and deletes the flagged ones. Start must run
 * first, since it builds both lists and caches the camera component.
 */
using UnityEngine;
using System.Collections.Generic;

using Ord.Client.Render.Effect;

public class CTestSkillEffect : MonoBehaviour
{
	/// <summary>
	/// Wraps a renderer handle and the transform sent with it each frame; setting delFlag makes the
	/// owner delete the effect and drop it.
	/// </summary>
	public class EffectObject {
		public int ControllNo;
		public Vector3 Pos = Vector3.zero;
		public Vector3 Scale = Vector3.zero;
		public float degAngle = 0;
		public bool	delFlag = false;

		public virtual void Update() {
			Ord.Client.Render.CRenderManager.FieldEffect.UpdateEffect(ControllNo, Pos, degAngle, Scale);
		}
		public void Delete() {
			Ord.Client.Render.CRenderManager.FieldEffect.DeleteEffect(ControllNo);
			// Once the effect is deleted, the handle is -1 rather than the freed number.
			ControllNo = -1;
		}
	};
	/// <summary>
	/// Sends a start point, an end point and a progress value to the renderer; point runs from 0 to
	/// 1 over half a second, and then the effect flags itself for deletion.
	/// </summary>
	public class AtoBEffect : EffectObject {
		public Vector3 toPos = Vector3.zero;	//突っ込み先
		public float Speed = 0.0f;
		public GameObject Target = null;
		private float point = 0.0f;

		public override void Update() {

			Ord.Client.Render.CRenderManager.FieldEffect.UpdateEffect(
				ControllNo,
				Pos,
				toPos,
				point,
				degAngle,
				Scale
			);

			// The value sent this frame is the one from before this step, so the first frame sends
			// 0. At 60 fps each step adds about 0.033, so point reaches 1 after about 30 frames.
			point += Time.deltaTime/0.5f;
			if( point >= 1.0f ) {
				delFlag	= true;
			}
		}
	};

	List<EffectObject>		m_EffectObjects;
	List<EffectObject>		delList;

	public CSkillEffectSet	エフェクトセット = null;
	public bool 発生前;
	public bool 発生時;
	public bool 発生中;
	public bool 発生後;
	public bool ヒット;
	public GameObject 自分;
	public GameObject 敵;
	public GameObject その他;
	public float	角度 = 0.0f;
	public Vector3 汎用Pos = Vector3.zero;
	public Vector3 スケール = Vector3.zero;

	public bool 削除;

	private int ControllNo;
	CViewerCameraCore	m_MainCamera;


	// Use this for initialization
	void Start ()
	{
		m_EffectObjects	= new List<EffectObject>();
		delList			= new List<EffectObject>();

		m_MainCamera	= Camera.main.GetComponent< CViewerCameraCore >();
	}

	// Update is called once per frame
	void Update ()
	{
		if(発生前){
			発生前 = false;
			CreateEffect(0);
		}
		if(発生時){
			発生時 = false;
			CreateEffect(1);
		}
		if(発生中){
			発生中 = false;
			CreateEffect(2);
		}
		if(発生後){
			発生後 = false;
			CreateEffect(3);
		}
		if(ヒット){
			ヒット = false;
			CreateEffect(4);
		}
		if(削除){
			削除 = false;
			DeleteEffect();
		}

		// Removal waits for a second loop, because removing from a List inside its own foreach
		// throws.
		delList.Clear();
		foreach( EffectObject obj in m_EffectObjects ) {
			obj.Update();
			if( obj.delFlag ) {
				obj.Delete();
				delList.Add(obj);
			}
		}
		// 消したエフェクトをリストから外す
		foreach( EffectObject obj in delList ) {
			m_EffectObjects.Remove(obj);
		}
	}

	/// <summary>
	/// Only sets flags; Update calls this before its loop, so the effects are deleted in that same
	/// frame.
	/// </summary>
	void DeleteEffect() {
		foreach( EffectObject obj in m_EffectObjects ) {
			obj.delFlag = true;
		}
	}

	void CreateEffect(int idx) {

		// Entries without an effect asset are skipped entirely, including the camera quake.
		if(エフェクトセット.SkillEffectData[idx].m_Effect == null){
			return;
		}

		Vector3 pos = Vector3.zero;
		GameObject fTarget = null;
		GameObject tTarget = null;
		// Any other target type logs an error and creates nothing.
		switch(エフェクトセット.SkillEffectData[idx].m_eEffectTarget){
		case Ord.Client.Render.eEFFECT_TARGET.TARGET:
		case Ord.Client.Render.eEFFECT_TARGET.SKILLRANGE_CENTER:
			pos = 敵.transform.position;
			fTarget = tTarget = 敵;
			break;
		case Ord.Client.Render.eEFFECT_TARGET.SELF_UNIT:
		case Ord.Client.Render.eEFFECT_TARGET.SELF_PARTY:
			pos = 自分.transform.position;
			fTarget = tTarget = 自分;
			break;
		case Ord.Client.Render.eEFFECT_TARGET.POINT:
			pos = 汎用Pos;
			break;
		default:
			Debug.LogError("エラー：ターゲットが指定されていません");
			return;
		}

		// Effects that don't follow get no parent target; following effects drop the world
		// position, so only the offset is passed along with fTarget.
		if(!エフェクトセット.SkillEffectData[idx].m_FollowTarget){
			fTarget = null;
		}else{
			pos = Vector3.zero;
		}
		// Faces 敵: the XZ direction from pos to 敵 is turned into degrees and stored in 角度, which
		// stays set for later calls.
		if(エフェクトセット.SkillEffectData[idx].m_isTargetWay){
			tTarget = 敵;
			Vector3	vDir = Ord.Client.Vector3d.ToF( Ord.Client.CMath.NormalizeXZ( new Ord.Client.Vector3d(tTarget.transform.position) - new Ord.Client.Vector3d(pos) ) );
			角度 = (float)Ord.Client.CMath.Vec3toDeg( new Ord.Client.Vector3d(vDir) );
		}

		ControllNo	= Ord.Client.Render.CRenderManager.FieldEffect.CreateEffect(
			エフェクトセット.SkillEffectData[idx].m_Effect,
			pos + エフェクトセット.SkillEffectData[idx].m_OffSet,
			角度,
			スケール,
			fTarget
		);


		//	リストに追加エフェクト
		if( エフェクトセット.SkillEffectData[idx].m_isLoop ) {
			// A looping entry is tracked here even if it is also A-to-B; entries with neither flag
			// are never tracked.
			EffectObject	obj	= new EffectObject();
			obj.ControllNo	= ControllNo;
			obj.Pos	= pos + エフェクトセット.SkillEffectData[idx].m_OffSet;
			obj.Scale= スケール;
			obj.degAngle	= 角度;
			m_EffectObjects.Add(obj);
		} else if( エフェクトセット.SkillEffectData[idx].m_isAtoB ) {
			AtoBEffect	obj			= new AtoBEffect();
			obj.ControllNo	= ControllNo;
			// The effect travels from 汎用Pos to the target position plus the offset.
			obj.Pos			= 汎用Pos;
			obj.toPos		= pos + エフェクトセット.SkillEffectData[idx].m_OffSet;
			obj.Scale		= スケール;
			obj.degAngle	= 角度;
			obj.Target		= tTarget;
			m_EffectObjects.Add(obj);
		}

		//クエイク追加
		m_MainCamera.Quake(エフェクトセット.SkillEffectData[idx].m_QuakeTime,
							エフェクトセット.SkillEffectData[idx].m_QuakeVolume,
							エフェクトセット.SkillEffectData[idx].m_QuakeSpeed,
							エフェクトセット.SkillEffectData[idx].m_QuakeDelayTime);
	}
}
