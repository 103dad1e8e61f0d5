using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// メニュー画面セッション
	/// </summary>
	[OrdStartUpResist( "CSect_TelsavexTest1" , 2900)]
	[OrdMenuResist( "CSect_TelsavexTest1" )]
	public class CSect_TelsavexTest1 : CSect_Base
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CSect_TelsavexTest1() : base()
		{
		}

		/// <summary>
		/// キャプション
		/// </summary>
		public override string Caption()
		{
			// The caption comes from the translation key "TelsavexTest1".
			return CTrs.T( "TelsavexTest1" );
		}

		/// <summary>
		/// バインド時
		/// </summary>
		public override void OnBind()
		{
			base.OnBind();
			
		}

		/// <summary>
		/// 開放時
		/// </summary>
		public override void OnSeparate()
		{
			base.OnSeparate();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();
		}
	}
    /// <summary>
    /// Both Telsavex sections register with the same value, 2900.
    /// </summary>
    [OrdStartUpResist("CSect_TelsavexTest2", 2900)]
    [OrdMenuResist("CSect_TelsavexTest2")]/// <summary>
    /// メニュー画面セッション
    /// </summary>
    public class CSect_TelsavexTest2 : CSect_Base
    {
        int m_iCount;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CSect_TelsavexTest2(): base()
        {
        }

        /// <summary>
        /// バインド時
        /// </summary>
        public override void OnBind()
        {
            base.OnBind();
            
            // Restarts at 1000 on every bind.
            m_iCount = 1000;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            // Overrides the information text every frame without calling base.Update.
            CMenuMan.Instance.InformationText = string.Format("TelsavexTest2 {0} ", m_iCount++);
        }
    }
}
