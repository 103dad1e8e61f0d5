// Stand-in for Vectrosity: how the points of a VectorLine are joined into segments.
namespace Vectrosity
{
	public enum LineType
	{
		Continuous,
		Discrete,
	}
}
