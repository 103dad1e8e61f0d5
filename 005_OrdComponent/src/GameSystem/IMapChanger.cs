/*
 * Contract for a source that supplies the ID of the next map.
 */
namespace Ord.Component.GameSystem
{
    public interface IMapChanger
    {
        int GetNextMapId();
    }
}
