/*
 * Declares a class with only a public parameterless constructor.
 */
using Ord.Common.PlayerData;

namespace Ord.Common.Rule
{
    public class rdQuest
    {
        public rdQuest()
        {
        }
    }
}
