/*
 * Registers a menu section through two attributes. Its caption is the translated "ZentanoTest1"
 * text, and its other overrides only defer to the base class.
 */
namespace Ord.Client.Menu
{
	[OrdStartUpResist("CSect_ZentanoTest1", 1900)]
	[OrdMenuResist("CSect_ZentanoTest1")]
	public class CSect_ZentanoTest1 : CSect_Base
	{
		public override string Caption()
		{
			return CTrs.T("ZentanoTest1");
		}

		public override void OnBind()
		{
			base.OnBind();
		}

		public override void OnSeparate()
		{
			base.OnSeparate();
		}

		public override void Update()
		{
			base.Update();
		}
	}
}
