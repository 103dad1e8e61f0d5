using UnityEngine;
using Ord.Client.Render.UI;

/// <summary>
/// マップUI貼り付け用 情報取得クラス
/// </summary>
public class CUIMinimapSetting : MonoBehaviour
{

	#region 貼り付けるばしょ
	
	/// <summary>
	/// ミニマップの座標から微調整をプラスか減算させます
	/// 実質、親と子の位置関係を補正するオフセット的な使われ方です。
	/// 目的地ライン開始位置の座標の微調整をプラスか減算させます
	/// </summary>
	public Vector2 PositionBaseOffset;
	
	/// <summary>
	/// マップに発生させるアイコンの座標を微調整してマイナスプラスするよ
	/// 発生するもの : ギミック・目的地
	/// </summary>
	public Vector2 PositionOffset;
	
	/// <summary>
	/// 貼り付けるUIの角度
	/// </summary>
	public float Angle;

	/// <summary>
	/// オブジェクトの大きさを変えて差し込む時に使用する
	/// </summary>
	public Vector3 Scale = Vector3.one;

	#endregion
}
