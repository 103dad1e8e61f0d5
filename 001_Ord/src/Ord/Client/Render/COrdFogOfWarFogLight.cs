//
// COrdFogOfWarFogLight.cs
//
// Ord - Fog of war zero プロジェクト　遠距離マップ広範囲視界範囲内表示オブジェクト
//

using UnityEngine;
using System.Collections;
using Ord.Client.Render;

namespace Ord.Client.Render
{
	/// <summary>
	/// Builds a top-down fog-of-war visibility texture. A hidden orthographic camera draws one
	/// textured square per light slot, on the LightingFog layer, into a 256×256 render texture.
	/// Every matching material under the map object is switched to a fog shader that samples that
	/// texture through _FogTex and _FogMatrix. Slots 0–31 are written by the position methods,
	/// uploaded to the meshes in LateUpdate, and cleared by collapsing their square to the origin.
	/// Awake must run before ResetFog or isNoFoW, since both use what Awake creates.
	/// </summary>
	public class COrdFogOfWarFogLight : MonoBehaviour 
	{
		/// <summary>
		/// Setting either value zeroes the corners of all 32 squares and uploads them, so no slot
		/// is lit; while the flag is true, LateUpdate and most position writes are skipped.
		/// </summary>
		public bool isNoFoW {
			set {
				m_isNoFog = value;
				for( int i = 0 ; i < m_ModelPos.Length ; i++ ) {
					m_ModelPos[i].x = m_ModelPos[i].y = m_ModelPos[i].z = 0.0f;
				}
				m_ModelMesh.vertices = m_ModelPos;
			}
		}

		public void Awake( )
		{
			// Slot numbers that currently have a light square; SetLightingPositionData keeps each
			// number in it at most once.
			m_EntryFogPartyNoList = new System.Collections.Generic.List<int>();

			// FowのカメラのObject作る
			// MapObjectの上部にFowをかけているオブジェクトを作成する
			m_RenderToShadowTex = new RenderTexture(256, 256, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default );

			// 視界範囲のカメラ作成
			m_Camera = this.gameObject.AddComponent<Camera>();
			// An orthographic half-height of 256 with aspect 1 makes the texture span 512 units in
			// each direction around the point the camera looks at.
			m_Camera.orthographicSize = SceneLength;
			// Orthographic cameras accept a negative near plane, so squares level with or behind
			// the camera's height still fall inside the -100..100 depth range.
			m_Camera.nearClipPlane = -100.0f;
			m_Camera.farClipPlane = 100.0f;
			m_Camera.depth = -10;
			m_Camera.aspect = 1;			// レンダーテクスチャの縦横に合わなければ途中で切り取る
			// Only this layer is rendered, and ChangeLayer below moves the square object and all
			// its children onto it.
			int layer = 1<< LayerMask.NameToLayer("LightingFog");				// LightingFogのレイヤーだけ描画する
			m_Camera.cullingMask = layer;
			// レンダリング結果をRenderToShadowTex(RenderTexture)に行うように設定
			m_Camera.clearFlags = CameraClearFlags.SolidColor;
			// Pixels that no square covers keep this colour; its alpha is what SetFogAlpha fades
			// and LateUpdate reapplies every frame.
			m_Camera.backgroundColor = m_ClearColor;			// 光源のない部分の色
			// Output goes to the render texture, not the screen; ResetFog hands the same texture
			// to the map materials as _FogTex.
			m_Camera.targetTexture = m_RenderToShadowTex;
			m_Camera.orthographic = true;

			// Fogのテクスチャ座標変換
			Matrix4x4 NoFogMatrix = Matrix4x4.identity;
			NoFogMatrix.m00 = m_Camera.projectionMatrix.m00 * 0.5f;
			NoFogMatrix.m12 = m_Camera.projectionMatrix.m11 * 0.5f;
			NoFogMatrix.m11 = 0;
			NoFogMatrix.m03 = 0.5f;
			NoFogMatrix.m13 = 0.5f;

			// 視界情報Mesh作成
			if( m_shader == null ) {
				m_shader = Shader.Find( "zOrdFogOfWar/LngFog_ID" );
			}
			if( m_Mesh == null ) {
				m_Mesh = new Mesh();
				m_Mesh.name = "LongFogViewToID";
				// 必要なデータをアサイン
				m_LightObjectPos = new Vector3[MAX_OBJNUM*2];
				m_LightObjectVertex = new Vector2[MAX_OBJNUM*2];
				m_LightObjectIndex = new int[MAX_OBJNUM*2];
				int ww = 0;
				// The loops run 16 × 2 = 32 times and write two entries each, so index k equals k
				// for all 64 entries.
				for( int i = 0 ; i < MAX_OBJNUM / MAX_WDOBJ ; i++ ) {
					for( int j = 0 ; j < MAX_WDOBJ ; j++ ) {
						m_LightObjectIndex[ww] = ww;
						m_LightObjectIndex[ww+1] = ww+1;
						ww += 2;
					}
				}
				m_Mesh.vertices = m_LightObjectPos;
				m_Mesh.uv = m_LightObjectVertex;
				m_Mesh.SetIndices( m_LightObjectIndex, MeshTopology.Lines, 0 );
			}

			// 光源情報Model作成
			// オブジェクトを表示
			if( m_ModelShader == null ) {
				m_ModelShader = Shader.Find( "zOrdFogOfWar/LngFog_Light" );		// 最大32体を識別するシェーダー。
			}
			if( m_ModelMaterial == null ) {
				m_ModelMaterial = new Material(m_ModelShader);
				m_ModelMaterial.color = Color.white;
				m_ModelMaterial.name = "LngFog_material";
				m_ModelMaterial.shader = m_ModelShader;
				// Each square is drawn with m_FogTex from the Inspector; the material is created
				// once and shared by every slot.
				m_ModelMaterial.mainTexture = m_FogTex;			// テクスチャ貼り付け。
			}
			// モデルを表示する物体を作成
			m_FogLightingModel = new GameObject("FogLightingModel");
			// The new object sits at the world origin with no parent, so the corner positions in
			// m_ModelPos act as world coordinates.
			MeshFilter md = m_FogLightingModel.gameObject.AddComponent<MeshFilter>( );
			MeshRenderer mr = m_FogLightingModel.gameObject.AddComponent<MeshRenderer>( );
			mr.sharedMaterials = new Material [] { m_ModelMaterial } ;
			mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			mr.receiveShadows = false;
			// レイヤーを光源用にする。
			ChangeLayer( m_FogLightingModel.transform, LayerMask.NameToLayer( "LightingFog" ) );

			if( m_ModelMesh == null ) {
				m_ModelMesh = new Mesh();
				m_ModelMesh.name = "LongFogViewToModel";
				// Four corners per slot gives 128 vertices; two triangles per slot gives 192
				// indices.
				m_ModelPos = new Vector3[MAX_OBJNUM*4];
				m_ModelUv = new Vector2[MAX_OBJNUM*4];
				m_ModelIndex = new int[MAX_OBJNUM*6];		// 平面三角２つのやつ
				for( int i = 0 ; i < MAX_OBJNUM ; i++ ) {
					// Slot i uses triangles (4i, 4i+1, 4i+2) and (4i+1, 4i+3, 4i+2); for example,
					// slot 1 gives 4,5,6 and 5,7,6. The corner order is minX/minZ, maxX/minZ,
					// minX/maxZ, maxX/maxZ, as SetLightingPositionData writes them.
					m_ModelIndex[i*6] = i*4;
					m_ModelIndex[i*6+1] = i*4+1;
					m_ModelIndex[i*6+2] = i*4+2;
					m_ModelIndex[i*6+3] = i*4+1;
					m_ModelIndex[i*6+4] = i*4+3;
					m_ModelIndex[i*6+5] = i*4+2;
					// テクスチャ。
					m_ModelUv[i*4+0].x = 0.0f;m_ModelUv[i*4+0].y = 0.0f;
					// Each square shows the whole of m_FogTex, with UV corners in the same order
					// as the vertices.
					m_ModelUv[i*4+1].x = 1.0f;m_ModelUv[i*4+1].y = 0.0f;
					m_ModelUv[i*4+2].x = 0.0f;m_ModelUv[i*4+2].y = 1.0f;
					m_ModelUv[i*4+3].x = 1.0f;m_ModelUv[i*4+3].y = 1.0f;
				}
				// All corners start at zero, so every square is degenerate and lights nothing
				// until its slot is written.
				m_ModelMesh.vertices = m_ModelPos;
				m_ModelMesh.uv = m_ModelUv;
				m_ModelMesh.SetIndices( m_ModelIndex, MeshTopology.Triangles, 0 );
			}
			md.mesh = m_ModelMesh;

			//　シェーダー変更。
			SetUpShaderInfo();
		}

		// 仕掛け開始
		private void Start()
		{
			 // ResetFog can also be called later to apply the fog to the map object found at that
			 // time.
			 ResetFog();
		}

		public void ResetFog()
		{
			// 地形オブジェクトが描画できるかチェック
			if( !SetMapModel() ) {
				return;
			}
			// マップシェーダー変更作業
			ChangeRenderShaderConv( m_MapGameObject );
			Matrix4x4 Matrix;
			GetTextureMatrix(out Matrix);
			// シェーダーの調整
			Texture RenderTex = (Texture)m_RenderToShadowTex;
			Renderer[] rendererList = m_MapGameObject.GetComponentsInChildren<Renderer>( );
			foreach( Renderer rend in rendererList ) {
				// Renderer.materials returns this renderer's own material instances, so the fog
				// texture and matrix are set per renderer and not on shared assets.
				foreach( Material rm in rend.materials ) {
					rm.SetTexture( "_FogTex", RenderTex );
					rm.SetMatrix( "_FogMatrix", Matrix );
				}
			}
			// m_CameraEv starts at zero, so the camera sits at (0, 30, 0) looking at the origin.
			// This matches the 0.5 texture offsets in GetTextureMatrix.
			m_CameraEv.y = m_CameraLength;
			this.transform.position = m_CameraEv;
			this.transform.LookAt( m_CameraCv );

		}

		// 毎フレーム後の処理。この位置に移動させる
		private void LateUpdate()
		{
			// With fog off, the meshes and the background colour keep their last values.
			if( m_isNoFog ) {
				return;
			}
			m_Camera.backgroundColor = m_ClearColor;
			// Assigning Mesh.vertices copies the array into the mesh, so edits made by the
			// position methods during Update reach the rendered meshes only here, once per frame.
			m_Mesh.vertices = m_LightObjectPos;
			m_ModelMesh.vertices = m_ModelPos;
		}

		// 光源の移動情報を登録。
		public void SetLightingPositionData( int no , Vector3 pos , float lightVolume )
		{
			// no must be 0..31 (MAX_OBJNUM), or the array index throws. The line vertices are
			// written even when fog is off.
			m_LightObjectPos[no*2] = m_LightObjectPos[no*2+1] = pos;
			// 標準ですでにSearchRangeは表示幅の二分の一になっています。
			// のでここでは必要ないのです。
			lightVolume *= FOW_SCALE;
			if( m_isNoFog ) {
				return;
			}
			// The square lies flat at pos.y and spans ±lightVolume in x and z.
			m_ModelPos[no*4+0].x = pos.x - lightVolume;
			m_ModelPos[no*4+0].y = pos.y;
			m_ModelPos[no*4+0].z = pos.z - lightVolume;
			m_ModelPos[no*4+1].x = pos.x + lightVolume;
			m_ModelPos[no*4+1].y = pos.y;
			m_ModelPos[no*4+1].z = pos.z - lightVolume;
			m_ModelPos[no*4+2].x = pos.x - lightVolume;
			m_ModelPos[no*4+2].y = pos.y;
			m_ModelPos[no*4+2].z = pos.z + lightVolume;
			m_ModelPos[no*4+3].x = pos.x + lightVolume;
			m_ModelPos[no*4+3].y = pos.y;
			m_ModelPos[no*4+3].z = pos.z + lightVolume;

			// リストに登録
			foreach( int NO in m_EntryFogPartyNoList ) {
				if( no == NO ) {
					return;
				}
			}
			m_EntryFogPartyNoList.Add( no );
		}

		public void SetPositionData( int no , Vector3 pos )
		{
			if( m_isNoFog ) {
				return;
			}
			// Reports a slot's position without lighting it: the line vertices follow pos, and the
			// square is collapsed to the origin on every call.
			m_LightObjectPos[no*2] = m_LightObjectPos[no*2+1] = pos;
			m_ModelPos[no*4+0].x = m_ModelPos[no*4+0].y = m_ModelPos[no*4+0].z = 
				m_ModelPos[no*4+1].x = m_ModelPos[no*4+1].y = m_ModelPos[no*4+1].z = 
				m_ModelPos[no*4+2].x = m_ModelPos[no*4+2].y = m_ModelPos[no*4+2].z = 
				m_ModelPos[no*4+3].x = m_ModelPos[no*4+3].y = m_ModelPos[no*4+3].z = 0;
		}

		// フォグ光源削除
		public void DeletePositionData( int no )
		{
			// The square is zeroed even when fog is off, before the slot is dropped from the list.
			m_ModelPos[no*4+0].x = m_ModelPos[no*4+0].y = m_ModelPos[no*4+0].z = 
				m_ModelPos[no*4+1].x = m_ModelPos[no*4+1].y = m_ModelPos[no*4+1].z = 
				m_ModelPos[no*4+2].x = m_ModelPos[no*4+2].y = m_ModelPos[no*4+2].z = 
				m_ModelPos[no*4+3].x = m_ModelPos[no*4+3].y = m_ModelPos[no*4+3].z = 0;
			// リストから削除
			System.Collections.Generic.List<int> Delmy = new System.Collections.Generic.List<int>();
			// Matches are collected first and removed afterwards, because removing from a List
			// while a foreach enumerates it throws.
			foreach( int NO in m_EntryFogPartyNoList ) {
				if( no == NO ) {
					Delmy.Add( no );
				}
			}
			foreach( int NO in Delmy ) {
				RemoveList( NO, Delmy );
			}
		}

		/// <summary>
		/// フォグテクスチャのテクスチャ座標取得
		/// </summary>
		private void GetTextureMatrix( out Matrix4x4 pout )
		{
			// The matrix maps world x to u and world z to v (m12 puts z in the second row). With
			// size 256 and aspect 1, projection m00 and m11 are 1/256, so u = x/512 + 0.5: x =
			// -256 gives 0, x = 0 gives 0.5, x = 256 gives 1.
			pout = Matrix4x4.identity;
			pout.m00 = m_Camera.projectionMatrix.m00 * 0.5f;
			pout.m12 = m_Camera.projectionMatrix.m11 * 0.5f;
			pout.m11 = 0;
			pout.m03 = 0.5f;
			pout.m13 = 0.5f;
		}

		// レイヤー変更
		void ChangeLayer ( Transform ptrs , int flayer )
		{
			// レイヤー修正。
			ptrs.gameObject.layer = flayer;
			// 子供のレイヤー修正。
			Transform cptrs;
			// The method recurses through the children, so every descendant gets the layer.
			for( int i = 0 ; i < ptrs.childCount ; i++ ) {
				cptrs = ptrs.GetChild( i );
				ChangeLayer( cptrs, flayer );
			}
		}
		
		// シェーダー生成作業
		enum ExtShaderNo : byte
		{
			/// <summary>
			/// Each value indexes both static shader tables; MAX sizes them at 16.
			/// </summary>
			FLS_LtMap = 0,
			FLS_LtMapTrans_0,
			FLS_LtMapTrans_1,
			FLS_LtMapTrans_2,
			FLS_LtMapTrans_3,
			FLS_LtMapTrans_4,
			FLS_LtMapTrans_5,
			FLS_NoLtMapTrans_0,
			FLS_NoLtMapTrans_1,
			FLS_NoLtMapTrans_2,
			FLS_LtMapMulti,
			FLS_LtMapMltTrans_0,
			FLS_LtMapMltTrans_1,
			FLS_LtMapAdd_0,
			FLS_LtMapAdd_1,
			FLS_LtMapAdd_2,
			MAX,
		}
		void SetUpShaderInfo( )
		{
			// The tables are static, so the first instance fills the names and later instances
			// reuse them; shaders are looked up lazily when first needed.
			if( m_ShaderList != null ) {
				return;
			}
			m_ShaderList = new Shader [(int)ExtShaderNo.MAX];
			m_ShaderListname = new string [(int)ExtShaderNo.MAX];
			// マップのシェーダーを静的に変更する。
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMap)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_LtMap" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapTrans_0)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_LtMapTrans_0" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapTrans_1)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_LtMapTrans_1" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapTrans_2)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_LtMapTrans_2" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapTrans_3)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_LtMapTrans_3" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapTrans_4)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_LtMapTrans_4" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapTrans_5)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_LtMapTrans_5" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_NoLtMapTrans_0)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_NoLtMapTrans_0" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_NoLtMapTrans_1)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_NoLtMapTrans_1" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_NoLtMapTrans_2)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_NoLtMapTrans_2" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapMulti)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_UvLtMap" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapMltTrans_0)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_UvLtTransMap_0" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapMltTrans_1)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_UvLtTransMap_1" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapAdd_0)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_MapAdd_OnFog_0" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapAdd_1)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_MapAdd_OnFog_1" );
			m_ShaderListname[(int)(ExtShaderNo.FLS_LtMapAdd_2)] = string.Format( "zOrdFogOfWar/Map/FogLngSdw_MapAdd_OnFog_2" );

		}
		void ChangeRenderShaderConv( GameObject pobj )
		{
			if( m_isNoFog ) {
				return;
			}
			// レンダラー作業。
			bool isChange;
			int shaderNo = 0;
			Renderer[] rendList = pobj.GetComponentsInChildren<Renderer>( );
			foreach( Renderer rm in rendList ) {
				foreach( Material rrm in rm.materials ) {
					// 変更シェーダー設定。
					shaderNo = 0;
					isChange = false;
					// Shaders are matched by exact name, and any other shader is left as it is.
					// For example, "Transparent/Diffuse" maps to FLS_LtMapTrans_0 and so to
					// "zOrdFogOfWar/Map/FogLngSdw_LtMapTrans_0".
					switch( rrm.shader.name ) {
					case "Mobile/Unlit (Supports Lightmap)" :
					case "zOrdWars/Map/LightMap_2120" :
						 shaderNo = (int)(ExtShaderNo.FLS_LtMap);
						isChange = true;
						break;
					case "Particle/Alpha Blended":
					case "Transparent/Diffuse":
					case "Mobile/Particles/Alpha Blended":
					case "zOrdWars/Map/Trans/Field_3140":
						shaderNo = (int)(ExtShaderNo.FLS_LtMapTrans_0);
						isChange = true;
						break;
					case "zOrdWars/Map/Trans/Field_3141":
						shaderNo = (int)(ExtShaderNo.FLS_LtMapTrans_1);
						isChange = true;
						break;
					case "zOrdWars/Map/Trans/Field_3142":
						shaderNo = (int)(ExtShaderNo.FLS_LtMapTrans_2);
						isChange = true;
						break;
						case "zOrdWars/Map/Trans/Field_3143" :
						shaderNo = (int)(ExtShaderNo.FLS_LtMapTrans_3);
						isChange = true;
						break;
						case "zOrdWars/Map/Trans/Field_3144" :
						shaderNo = (int)(ExtShaderNo.FLS_LtMapTrans_4);
						isChange = true;
						break;
						case "zOrdWars/Map/Trans/Field_3600" :
						shaderNo = (int)(ExtShaderNo.FLS_LtMapTrans_5);
						isChange = true;
						break;
					case "zOrdWars/Map/Trans/Field_NoLightMap_3140" :
						shaderNo = (int)(ExtShaderNo.FLS_NoLtMapTrans_0);
						isChange = true;
						break;
						case "zOrdWars/Map/Trans/Field_NoLightMap_3141" :
						shaderNo = (int)(ExtShaderNo.FLS_NoLtMapTrans_1);
						isChange = true;
						break;
						case "zOrdWars/Map/Trans/Field_NoLightMap_3145" :
						shaderNo = (int)(ExtShaderNo.FLS_NoLtMapTrans_2);
						isChange = true;
						break;
					case "zOrdWars/Map/MultiUV_2130" :
						shaderNo = (int)(ExtShaderNo.FLS_LtMapMulti);
						isChange = true;
						break;
						case "zOrdWars/Map/MultiTrans_3130" :
						shaderNo = (int)(ExtShaderNo.FLS_LtMapMltTrans_0);
						isChange = true;
						break;
						case "zOrdWars/Map/MultiTrans_3146" :
						shaderNo = (int)(ExtShaderNo.FLS_LtMapMltTrans_1);
						isChange = true;
						break;
						case "zOrdWars/Map/Add/Add_BackGround_Fog_3118":
						shaderNo = (int)(ExtShaderNo.FLS_LtMapAdd_0);
						isChange = true;
						break;
						case "zOrdWars/Map/Add/Add_BackGround_Fog_3119":
						shaderNo = (int)(ExtShaderNo.FLS_LtMapAdd_1);
						isChange = true;
						break;
						case "zOrdWars/Map/Add/Add_BackGround_Fog_3144":
						shaderNo = (int)(ExtShaderNo.FLS_LtMapAdd_2);
						isChange = true;
						break;
					}
					if( isChange ) {
						// Shader.Find runs once per table slot; later materials reuse the cached
						// shader.
						if( m_ShaderList[shaderNo] == null ){
							m_ShaderList[shaderNo] = Shader.Find( m_ShaderListname[shaderNo] );
						}
						rrm.shader = m_ShaderList[shaderNo];
					}
				}
			}
		}
		// マップモデル取得作業。
		public bool SetMapModel( )
		{
			// 地形オブジェクトが描画できるかチェック
			m_MapGameObject = GameObject.FindWithTag( "MapMesh" );
			// Only one object tagged MapMesh is used. If none exists, fog is turned off for this
			// component.
			if( m_MapGameObject == null ) {
				Debug.Log  ( "マップモデル取得失敗：MapMeshタグが設定されているか確認して下さい" );
				m_isNoFog = true;
				return false;
			}
			return true;
		}

		// そのｐartyおどういんしてるかチェック
		public bool isCheckUseNo( int partyNo )
		{
			// Linear search over the list of lit slots.
			foreach( int no in m_EntryFogPartyNoList ) {
				if( no == partyNo ) {
					return true;
				}
			}
			return false;
		}
		// リストから除外
		public void RemoveList( int no, System.Collections.Generic.List<int> deleteList )
		{
			// List.Remove drops only the first match, and the duplicate check in
			// SetLightingPositionData ensures there is at most one.
			m_EntryFogPartyNoList.Remove( no );
		}

		// フォグの透明度を変更する作業
		public void SetFogAlpha( float alpha , float speed )
		{
			// 遷移終わってるのでスルー
			if( !this.gameObject.activeInHierarchy ) {
				// Coroutines cannot start on an inactive object, so requests made while it is
				// hidden are dropped and the alpha keeps its value.
				return;
			}
			// イージングかましで
			if( alpha > 1.0f ) {
				alpha = 1.0f;
			} else if( alpha < 0.0f ) {
				alpha = 0.0f;
			}
			// This stops any running fade, along with every other coroutine on this component, so
			// two fades never write m_ClearColor.a together.
			this.StopAllCoroutines();
			StartCoroutine( this.ControllFogAlpha( alpha, speed ) );
		}
		IEnumerator ControllFogAlpha( float toAlpha, float speed )
		{
			// The alpha steps by speed on each fixed update and then snaps to the target. For
			// example, 1.0 to 0.3 at speed 0.25 goes 0.75, 0.5, 0.25, then 0.3. speed must be
			// positive or the loop never ends.
			float nowAlpha = m_ClearColor.a;
			if( nowAlpha > toAlpha ) {
				while( nowAlpha > toAlpha ) {
					nowAlpha -= speed;
					m_ClearColor.a = nowAlpha;
					yield return new WaitForFixedUpdate( );
				}
			} else if( nowAlpha < toAlpha ) {
				while( nowAlpha < toAlpha ) {
					nowAlpha += speed;
					m_ClearColor.a = nowAlpha;
					yield return new WaitForFixedUpdate( );
				}
			}
			nowAlpha = toAlpha;
			m_ClearColor.a = nowAlpha;
		}

		// 視界空間作成用　数値系
		// 基本ビュー作成元　カメラ作成
		private Vector3 m_CameraCv = Vector3.zero;
		private Vector3 m_CameraEv = Vector3.zero;
		/// <summary>
		/// The camera's height above the origin, applied in ResetFog.
		/// </summary>
		private float m_CameraLength = 30;
		private Camera m_Camera;
		[SerializeField]
		private Color m_ClearColor = new Color( 0.2f, 0.2f, 0.2f, 1 );
		private float SceneLength = 256.0f;

		private RenderTexture m_RenderToShadowTex;

		// 視界範囲オブジェクト作成　数値系
		private const int MAX_OBJNUM = 32;		// 最大組み込みシェーダーは32体までだった。
		/// <summary>
		/// Used only to split the index loop in Awake; MAX_OBJNUM is divided by it.
		/// </summary>
		private const int MAX_WDOBJ = 2;

		private Mesh m_ModelMesh;
		private Shader m_ModelShader;
		private Material m_ModelMaterial;
		private GameObject m_FogLightingModel;
		//　各オブジェクトの位置
		private Vector3[] m_ModelPos;
		// テクスチャ
		private Vector2[] m_ModelUv;
		// 三角一角の位置
		private int[] m_ModelIndex;						// 頂点４つ
		// 視界範囲だった空間
		private Material m_material;
		// 位置特定用バーテックスメッシュ
		private Mesh m_Mesh;
		// shader
		private Shader m_shader;
		// 位置関係
		private Vector3[] m_LightObjectPos;
		// テクスチャの座標
		private Vector2[] m_LightObjectVertex;
		// 三角一角の位置
		private int[] m_LightObjectIndex;				// 線位置2つ

		// 当たり判定テクスチャ。
		public Texture m_FogTex;
		// マップモデルシェーダー作成用
		public GameObject m_MapGameObject;
		/// <summary>
		/// The static tables are shared by every instance and indexed by ExtShaderNo.
		/// </summary>
		private static Shader[] m_ShaderList;
		private static string[] m_ShaderListname;

		// フォグオブジェクト再描画用
		private System.Collections.Generic.List<int> m_EntryFogPartyNoList;

		/// <summary>
		/// Multiplies the light volume passed to SetLightingPositionData to give the square's
		/// half-width.
		/// </summary>
		private const float FOW_SCALE = 1.5f;

		/// <summary>
		/// Shown in the Inspector; SetMapModel also sets it when no map is found.
		/// </summary>
		[SerializeField]
		private bool m_isNoFog;
	}
}
