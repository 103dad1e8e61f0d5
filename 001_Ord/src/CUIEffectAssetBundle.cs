/*
 * Puts one asset-bundle effect prefab under this UI object and makes its renderers draw at a given
 * UI depth. SetEffect stores the requested name, depth and sorting choice, then asks
 * CAssetBundleManager for the asset. GetEffectObj builds the instance either right away or later
 * as the manager's callback. The stored name is shared state between the two, so only the most
 * recent request is instantiated. HideEffect and DispEffect only toggle an instance that already
 * exists.
 */
using UnityEngine;
using Ord.Client.Render;

public class CUIEffectAssetBundle : MonoBehaviour
{
	Transform m_MyTrans;
	
	private GameObject m_oEffect;
	private string m_sCallAssetName;
	private string m_sCreatedAssetName;
	
	bool m_bOrderInLayerOne;
	int m_iUIDepth;

	void Awake()
	{
		m_MyTrans = this.transform;
		
		m_oEffect = null;
	}
	
	public void HideEffect()
	{
		if( m_oEffect != null )
		{
			m_oEffect.SetActive( false );
		}
	}
	
	public void DispEffect()
	{
		if( m_oEffect != null )
		{
			m_oEffect.SetActive( true );
		}
	}
	
	public void SetEffect( string sEffectName, bool bOrderInLayerOne, int iUIDepth )
	{
		// エフェクトチェック
		
		if( m_oEffect != null )
		{
			// 同じエフェクト
			if( m_sCreatedAssetName == sEffectName )
			{
				m_oEffect.SetActive( true );
				
				return;
			}
			
			// 違うエフェクトなら削除
			
			GameObject.Destroy( m_oEffect );
			
			m_oEffect = null;
		}
		
		// 取得済みなら
		
		m_sCallAssetName = sEffectName;
		
		m_bOrderInLayerOne = bOrderInLayerOne;
		
		m_iUIDepth = iUIDepth;
		
		UnityEngine.Object obj =  CAssetBundleManager.Instance.DownloadAndGetAsset(sEffectName, sEffectName, this.GetEffectObj, 100.0f);	
		if(obj != null)
		{
			this.GetEffectObj( obj );
		}
	}
	
	public void GetEffectObj( Object obj )
	{
		if( obj == null )
		{
			return;
		}

		if( m_sCallAssetName != obj.name )
		{
			return;
		}
		
		if( m_MyTrans == null )
		{
			return;
		}

		m_sCreatedAssetName = obj.name;
		
		m_oEffect = (GameObject)Instantiate( obj );
		
		UIUnityRenderer UIUnityRendererTmp;
		Renderer RendererTmp;
		
		// The prefab's own local position is read before reparenting and written back, so its
		// offset is kept relative to this object while rotation and scale are reset.
		Vector3 vLocalPos = m_oEffect.transform.localPosition;
		
		m_oEffect.transform.parent = m_MyTrans;
		
		m_oEffect.transform.localPosition = vLocalPos;
		m_oEffect.transform.localRotation = Quaternion.identity;
		
		m_oEffect.transform.localScale = Vector3.one;

		RendererTmp = m_oEffect.GetComponent<Renderer>();
		if( RendererTmp != null )
		{
			UIUnityRendererTmp = m_oEffect.AddComponent<UIUnityRenderer>();
			UIUnityRendererTmp.depth = m_iUIDepth;
			if( m_bOrderInLayerOne )
			{
				RendererTmp.sortingOrder = 1;
			}
			else
			{
				RendererTmp.sortingOrder = 0;
			}
		}

		// Only the root and its direct children are adapted; deeper descendants keep their
		// renderer settings.
		for( int i=0; i<m_oEffect.transform.childCount; i++ )
		{
			RendererTmp = m_oEffect.transform.GetChild(i).gameObject.GetComponent<Renderer>();
			if( RendererTmp == null )
			{
				continue;
			}
			UIUnityRendererTmp = m_oEffect.transform.GetChild(i).gameObject.AddComponent<UIUnityRenderer>();
			UIUnityRendererTmp.depth = m_iUIDepth;
			if( m_bOrderInLayerOne )
			{
				RendererTmp.sortingOrder = 1;
			}
			else
			{
				RendererTmp.sortingOrder = 0;
			}
		}

	}
}
