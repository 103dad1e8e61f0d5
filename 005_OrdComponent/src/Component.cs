/*
 * Declares an empty class that holds no state or behavior.
 */
namespace Ord.Component
{
    public class Component
    {
    }
}
