// Stand-in for PlayMaker (HutongGames.PlayMaker): the editor tooltip of an action.
using System;

namespace HutongGames.PlayMaker
{
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text)
		{
		}
	}
}
