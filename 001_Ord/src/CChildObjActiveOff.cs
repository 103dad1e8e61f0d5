/*
 * Hides things once at start: either this object itself, or each of its children while it stays
 * active.
 */
using UnityEngine;

public class CChildObjActiveOff : MonoBehaviour {

    //true=親をオフ false = 子をオフ
    public bool m_bParentOff = false;

	//初期化
	void Start ()
    {
        //親をオフにする指定の場合
        if( m_bParentOff == true )
        {
            //非アクティブにする
            gameObject.SetActive(false);
        }
        //子をオフにする指定の場合
        else
        {
            //オブジェクトの子の数を取得
            for( int i = 0; i < transform.childCount; i++)
            {
                // GetChild reaches direct children only.
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

    }
}
