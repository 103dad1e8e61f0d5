/*
 * Serves as a base for master-data tables keyed by integer ID. A read method fills the table from
 * CSV rows parsed by Utility; lookups, counts, ID lists, enumeration and predicate searches then
 * all use that same dictionary. Each read clears the table, builds one T per parsed row and calls
 * its Set, so the key comes from whatever ID Set assigns. A repeated ID stops the read with an
 * ArgumentException naming the type and ID, and the rows added before it stay in the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ord.Common
{
    public abstract class OrdMaster<T> where T : IOrdMasterData, new()
    {
        // 管理するマスターデータのフィアル名
        public abstract string Filename { get; }

        /// <summary>
        /// Nothing here creates this dictionary, so it must be assigned before any read or lookup;
        /// otherwise those calls throw NullReferenceException.
        /// </summary>
        protected Dictionary<int, T> masterData;

        /// <summary>
        /// 引数で指定したパスからマスターデータファイルをロードします.
        /// </summary>
        /// <param name="filePath">
        /// マスターデータファイルのパス
        /// </param>
        public virtual bool ReadMasterData(string filePath)
        {
            // すでに読み込まれていた場合は、クリアして再読み込み.
            masterData.Clear();
            // Dictionaryへ
            Dictionary<int, string[]> tmpDictionary;
            if (Utility.ConvertCSVToDictionary(filePath, out tmpDictionary))
            {
                foreach (string[] param in tmpDictionary.Values)
                {
                    // Both branches yield a default-constructed T, because the new() constraint
                    // guarantees a parameterless constructor.
                    T data = typeof(T).IsValueType ? new T() : Activator.CreateInstance<T>();

                    data.Set(param);
                    try
                    {
                        masterData.Add(data.ID, data);
                    }
                    catch (ArgumentException e)
                    {
                        throw new ArgumentException(
                            typeof(T) + "Key overlaps." + data.ID,
                            e);
                    }
                }
                return true;
            }
            return false;

        }

        /// <summary>
        /// 引数で指定した文字列を一行ずつCSVファイルの値としてロードします.
        /// </summary>
        /// <param name="text">
        /// CSV文字列(改行付き)
        /// </param>
        public virtual bool ReadMasterDataFromText(string text)
        {
            // すでに読み込まれていた場合は、クリアして再読み込み.
            masterData.Clear();
            // Dictionaryへ
            Dictionary<int, string[]> tmpDictionary;
            if (Utility.ConvertCSVStringToDictionary(text, out tmpDictionary))
            {
                foreach (string[] param in tmpDictionary.Values)
                {
                    T data = typeof(T).IsValueType ? new T() : Activator.CreateInstance<T>();

                    data.Set(param);
                    try
                    {
                        masterData.Add(data.ID, data);
                    }
                    catch (ArgumentException e)
                    {
                        throw new ArgumentException(
                            typeof(T) + "Key overlaps." + data.ID,
                            e);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したIDのmasterDataを取得します。
        /// </summary>
        /// <param name="id"></param>
        /// <param name="data"></param>
        public virtual bool TryGetMasterData(int id, out T data)
        {
            if (masterData.TryGetValue(id, out data))
            {
                return true;
            }

            data = default(T);
            return false;
        }

        public int Count
        {
            get { return masterData.Count; }
        }

        /// <summary>
        /// Returns the live key view, so it reflects later reloads, and enumerating it while a read
        /// runs throws InvalidOperationException.
        /// </summary>
        public Dictionary<int,T>.KeyCollection GetIDs()
        {
            return masterData.Keys;
        }

        /// <summary>
        /// A public GetEnumerator of this shape lets foreach iterate an OrdMaster directly, even
        /// though the class implements no enumerable interface.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (var kvp in masterData)
            {
                yield return kvp.Value;
            }
        }

        /// <summary>
        /// ラムダ式：x=>xX を引数として渡し、条件に当てはまるマスターデータの配列を取得します。
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public T[] FindData(Func<T, bool> predicate)
        {
            // Runs the predicate over every value at call time and copies the matches into a new
            // array in dictionary order.
            return masterData.Values.Where<T>(predicate).ToArray();
        }
    }
}
