/*
 * A menu section that resets a counter to 1000 on bind, then writes it, incrementing, into the
 * menu information text on every Update.
 */
namespace Ord.Client.Menu
{
	[OrdStartUpResist("CSect_ZentanoTest2", 1900)]
	[OrdMenuResist("CSect_ZentanoTest2")]
	public class CSect_ZentanoTest2 : CSect_Base
	{
		private int m_iCount;

		public override void OnBind()
		{
			base.OnBind();
			m_iCount = 1000;
		}

		public override void Update()
		{
			CMenuMan.Instance.InformationText = string.Format("ZentanoTest2 {0} ", m_iCount++);
		}
	}
}
