/*
 * A serializable score result identified by code 69, whose key/value pairs live in the base's
 * ary_mid and ary_value arrays. Merge folds another score set into this one.
 */
using System;
using System.Collections.Generic;
using Ord.Common.Enum;

namespace Ord.Common.PlayerData
{
    [Serializable]
    public class PlayerDataScore : PlayerDataResultCommonKV
    {
        public override byte Code { get { return 69; } }

        #region Public Method

        // ------ Public Method ------
        public PlayerDataScore() : base()
        {

        }

        public PlayerDataScore(Dictionary<byte, object> parameters): base(parameters)
		{
		}

		/// <summary>
		/// Unions both sets by mid, and pd wins where a mid appears in both: this {1:10, 2:20}
		/// merged with {2:5, 3:7} gives {1:10, 2:5, 3:7}. Both arrays are replaced in dictionary
		/// enumeration order, so no sort order is kept. Each ary_value must be at least as long as
		/// its ary_mid.
		/// </summary>
		public void Merge(PlayerDataScore pd)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();

            for (int i = 0; i < this.ary_mid.Length; ++i)
            {
                dict[this.ary_mid[i]] = this.ary_value[i];
            }

            for (int i = 0; i < pd.ary_mid.Length; ++i)
            {
                dict[pd.ary_mid[i]] = pd.ary_value[i];
            }

            this.ary_mid = new int[dict.Count];
            this.ary_value = new int[dict.Count];

            int cnt = 0;
            foreach(var kv in dict)
            {
                ary_mid[cnt] = kv.Key;
                ary_value[cnt] = kv.Value;
                ++cnt;
            }
        }
        #endregion

    }

}
