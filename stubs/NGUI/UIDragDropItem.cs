// Stand-in for NGUI's UIDragDropItem: an object that can be dragged (UICamera's OnPress,
// OnDragStart, OnDrag and OnDragEnd messages) and dropped onto a UIDragDropContainer, or back
// under its old parent; the grid or table it lands in is repositioned. Subclasses override the
// steps and use the protected fields.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected UIDragScrollView mDragScrollView;
	/// <summary>
	/// RealTime.time of the last press.
	/// </summary>
	protected float mDragStartTime;

	bool m_bDragging;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	/// <summary>
	/// Nothing to do each frame: a drag starts on OnDragStart.
	/// </summary>
	protected virtual void Update()
	{
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			mDragStartTime = RealTime.time;
		}
	}

	protected virtual void OnDragStart()
	{
		if (enabled && !m_bDragging)
		{
			OnDragDropStart();
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (enabled && m_bDragging)
		{
			OnDragDropMove(delta);
		}
	}

	protected virtual void OnDragEnd()
	{
		if (enabled && m_bDragging)
		{
			OnDragDropRelease(UICamera.hoveredObject);
		}
	}

	/// <summary>
	/// Lifts the item: remembers its parent, turns off its collider and its scroll-view drag.
	/// </summary>
	protected virtual void OnDragDropStart()
	{
		m_bDragging = true;
		mParent = mTrans.parent;
		if (mDragScrollView != null)
		{
			mDragScrollView.enabled = false;
		}
		if (mCollider != null)
		{
			mCollider.enabled = false;
		}
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	/// <summary>
	/// Drops the item into the container under surface, or back under its old parent.
	/// </summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		m_bDragging = false;
		if (mCollider != null)
		{
			mCollider.enabled = true;
		}
		UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		if (container != null)
		{
			mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
			Vector3 pos = mTrans.localPosition;
			pos.z = 0f;
			mTrans.localPosition = pos;
		}
		else
		{
			mTrans.parent = mParent;
		}
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		if (mDragScrollView != null)
		{
			mDragScrollView.enabled = true;
		}
		if (mGrid != null)
		{
			mGrid.repositionNow = true;
		}
		if (mTable != null)
		{
			mTable.repositionNow = true;
		}
	}
}
