// Stand-in for PlayMaker (HutongGames.PlayMaker): a bool FSM variable.
namespace HutongGames.PlayMaker
{
	public class FsmBool
	{
		public bool Value { get; set; }
	}
}
