/*
 * Render setting presets, with NONE as the zero default before TITLE, HOME and MAP.
 */
namespace Ord.Client.Render
{
	public enum eRENDERSETTING
	{
		NONE,
		TITLE,
		HOME,
		MAP
	}
}
