/*
 * Holds one process-wide table of texts keyed by integer, which Load or LoadFromText fills from
 * CSV and replaces on each call. GetText adds the eTEXT value to the id to form the key, so each
 * text type owns its own numeric range. A missing key falls back to id 1 of the same type, and
 * then to an empty string.
 */
using System.Collections.Generic;

namespace Ord.Common
{
    /// <summary>
    /// テキスト管理クラス.
    /// 基本的にアプリケーション起動時に使用テキストをすべて読み込みます.
    /// </summary>
    public sealed class TextManager
    {
        // 「m_language」のファイル名からマスターを生成.
        // 外部から変更されないよう定義.
        public string Filename
        {
            get { return "m_language"; }
        }

        // テキストDictionary
        private Dictionary<int, string> m_dict = new  Dictionary<int, string>();

        // InstanceTable
        private static TextManager instance = new TextManager();
        /// <summary>
        /// The shared instance is created when the type initializes, but the public constructor
        /// still allows separate, independent tables.
        /// </summary>
        public static TextManager Instance
        {
            get { return instance; }
        }

        // コンストラクタ.
        public TextManager(){}

        /// <summary>
        /// 引数で指定した種類、IDのテキストを返します.
        /// 該当の値がなかった場合デフォルト値（ID=1）を返します.
        /// デフォルト値も見つからなかった場合、""を返します.
        /// </summary>
        /// <param name="type">
        /// eTEXT型
        /// </param>
        /// <param name="id">
        /// 文字テーブルに設定されている番号
        /// </param>
        public string GetText(eTEXT type, int id)
        {
            string value;
            // For example, if a type's value were 1000 and id were 5, the key would be 1005, and a
            // miss would then try 1001.
            if (m_dict.TryGetValue((int)type + id, out value))
            {
                return value;
            }
            if (m_dict.TryGetValue((int)type + 1, out value))
            {
                return value;
            }
            return "";
        }

        /// <summary>
        /// 引数で指定したパスからリソースファイルをロードします.
        /// </summary>
        /// <param name="filePath">
        /// リソースファイルのCSVのパスを指定
        /// </param>
        /// <returns>読み込みに成功した場合true</returns>
        public bool Load(string filePath)
        {
            // すでに読み込まれていた場合は、クリアして再読み込み.
            m_dict.Clear();

            // Because m_dict is passed as out, Utility assigns the field itself even when it
            // returns false, so a failed load leaves whatever it assigned rather than the cleared
            // table.
            if (Utility.ConvertCSVToDictionary(filePath, out m_dict))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 引数で指定した文字列からリソースファイルをロードします.
        /// </summary>
        /// <param name="text">
        /// 改行付きCSVのテキスト文字列
        /// </param>
        /// <returns>読み込みに成功した場合true</returns>
        public bool LoadFromText(string text)
        {
            // すでに読み込まれていた場合は、クリアして再読み込み.
            m_dict.Clear();

            // The same rule applies here: the out argument replaces the field with Utility's
            // result whether or not parsing succeeds.
            if (Utility.ConvertCSVStringToDictionary(text, out m_dict))
            {
                return true;
            }
            return false;
        }
    }
}
