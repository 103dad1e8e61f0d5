/*
 * Concatenates two arrays into a new one, array1's items first; neither input is modified.
 */
namespace Ord.Client.Network
{

    class CUtils
    {
        public static T[] ArrayMerge<T>(T[] array1, T[] array2)
        {
            T[] merged = new T[array1.Length + array2.Length];

            System.Array.Copy(array1, merged, array1.Length);
            System.Array.Copy(array2, 0, merged, array1.Length, array2.Length);

            return merged;
        }
    }

}
