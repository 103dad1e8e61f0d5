// Stand-in for PlayMaker (HutongGames.PlayMaker): the editor category of an action.
using System;

namespace HutongGames.PlayMaker
{
	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category)
		{
		}
	}
}
