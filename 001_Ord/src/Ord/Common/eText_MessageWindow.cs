namespace Ord.Common
{
	/// <summary>
	/// Text IDs of eTEXT.COMMON_WINDOW.
	/// </summary>
	public enum eText_MessageWindow
	{
		purchase = 1,
		get_gp,
		dete_purchase_gp_error,
		shortage_quest_gp,
		purchase_gp_to,
		confirm_age,
		are_you_twenty,
	}
}
