// Stand-in for Vectrosity: how the segments of a VectorLine meet.
namespace Vectrosity
{
	public enum Joins
	{
		Weld,
	}
}
