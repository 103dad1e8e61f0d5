/*
 * Names for common-window texts, each set to the number of an eCOMMON_WINDOW member, so casting
 * either enum to int gives the same text ID.
 */
namespace Ord.Common
{
	/// <summary>
	/// Text IDs of eTEXT.COMMON_WINDOW.
	/// </summary>
	public enum eText_MessageWindow
	{
		purchase = (int)Enum.eCOMMON_WINDOW.GP_PURCHASE,
		get_gp = (int)Enum.eCOMMON_WINDOW.GP_MESSAGE,
		dete_purchase_gp_error = (int)Enum.eCOMMON_WINDOW.GP_PURCHASE_MESSAGE1,
		shortage_quest_gp = (int)Enum.eCOMMON_WINDOW.SHORT_OF_GP,
		purchase_gp_to = (int)Enum.eCOMMON_WINDOW.GP_PURCHASE_MESSAGE2,
		confirm_age = (int)Enum.eCOMMON_WINDOW.AGE_VERIFICATION,
		are_you_twenty = (int)Enum.eCOMMON_WINDOW.AGE_VERIFICATION_MESSAGE1,
	}
}
