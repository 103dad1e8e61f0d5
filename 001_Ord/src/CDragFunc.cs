using UnityEngine;

/// <summary>
/// Forwards NGUI drag events to callbacks set by SetFunc; either callback may be null.
/// </summary>
public class CDragFunc : MonoBehaviour
{
	private Func	DragFunc;
	private FuncVoid DragEndFunc;

	public delegate void Func( Vector2 delta );
	public delegate void FuncVoid( );
	
	public void	SetFunc( Func DragStart, FuncVoid DragEnd )
	{
		DragFunc = DragStart;
		DragEndFunc = DragEnd;
	}	

	//ドラッグ
	private void OnDrag(Vector2 delta)
	{
		if( DragFunc != null)
		{
			DragFunc( delta );
		}
	}
	
	//ドラッグ解除で通る
	private void OnDragEnd() 
	{
		if ( DragEndFunc != null )
		{
			DragEndFunc();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
