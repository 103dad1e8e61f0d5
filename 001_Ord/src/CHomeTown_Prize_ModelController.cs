/*
 * Keeps one named child of this object active at a time and passes trigger and state queries to
 * the Animator on the child named by AnimationModelName. Awake records the low model as the
 * current one without activating it, and ChangeModel then hides the current child before showing
 * the newly found one.
 */
using UnityEngine;

public class CHomeTown_Prize_ModelController : MonoBehaviour
{
    private Animator m_A_animator;   // 動的モデルのアニメーション

	private GameObject m_g_model;	// 差し替え

	private string ModelName = "Bird_Low";
	private string AnimationModelName = "Bird";

	// Use this for initialization
	void Awake ()
    {
		m_g_model = this.transform.FindChild(ModelName).gameObject;

		m_A_animator = this.transform.FindChild( AnimationModelName).GetComponent<Animator> ();
	}

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

	// 通常モデルへ切り替え
	public void ChangeModeltoMiniModel()
	{
		// モデルの切り替え
		ChangeModel( ModelName);
	}
	// モデルの切り替え(アニメーション)
	public void ChangeModeltoAnimationModel()
	{
		// モデルの切り替え
		ChangeModel( AnimationModelName);
	}

	// モデルの切り替え
	public void ChangeModel( string prefabName)
	{
		// The old model is hidden before the lookup, so a name with no matching child throws on
		// gameObject and leaves no model shown.
		if( m_g_model != null)
		{
			m_g_model.SetActive( false);
		}

		// モデルの差し替え
		m_g_model = this.transform.FindChild( prefabName).gameObject;

		m_g_model.SetActive( true);
	}

	// アニメーショントリガー
	public void Triger( string name)
	{
		m_A_animator.SetTrigger( name);
	}

	/* アニメーションのトリガー */
	public void ResetTriger(string name)
	{
		m_A_animator.ResetTrigger(name);
		return;
	}

	// 引数のモーションであるか
	public bool IsNowStateName( string name)
	{
		// Only layer 0 is checked, against the short name hash, so the name is matched without its
		// state machine path.
		if (Animator.StringToHash ( name) == m_A_animator.GetCurrentAnimatorStateInfo(0).shortNameHash) 
		{
			return true;
		}
		return false;
	}

	// アニメーション遷移中
	public bool IsNowTransition()
	{
		// Only layer 0 is checked, the same layer IsNowStateName reads.
		return m_A_animator.IsInTransition(0);
	}
}
