/*
 * Numbers emotions from 1: OK is 2, TEST_1 through TEST_12 take 5 to 16, and MAX is 17.
 */
namespace Ord.Common.Enum
{
    public enum eEMOTION
    {
        D = 1,
        OK,
        GOOD,
        GG,
        TEST_1,
        TEST_2,
        TEST_3,
        TEST_4,
        TEST_5,
        TEST_6,
        TEST_7,
        TEST_8,
        TEST_9,
        TEST_10,
        TEST_11,
        TEST_12,
        MAX
    }
}
