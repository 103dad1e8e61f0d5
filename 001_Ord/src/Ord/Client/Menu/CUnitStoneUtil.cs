using UnityEngine;
using Ord.Client.PlayerData;
using Ord.Client.Menu;
using Ord.Common.Enum;

namespace Ord.Client.Menu{
	/// <summary>
	/// ユニットの石化で共通して利用されるUtil
	/// </summary>
	public static class CUnitStoneUtil
	{
		/// <summary>
		/// Slots of the potential array that hold EX awakenings, lowest first; every method here
		/// indexes the array directly, so it must have at least 12 entries.
		/// </summary>
		private static readonly int EX_POTE_IDX1 = 0;
		private static readonly int EX_POTE_IDX2 = 9;
		private static readonly int EX_POTE_IDX3 = 10;
		private static readonly int EX_POTE_IDX4 = 11;

		private static readonly int GROWTH_POTE_START_IDX = 4;
		private static readonly int GROWTH_POTE_END_IDX = 8;

		/// <summary>
		/// A slot whose ID is at most this value counts as not yet awakened.
		/// </summary>
		private static readonly int POTENTIAL_DEF_ID = 1;
		
		/// <summary>
		/// EX覚醒済みかどうかの判断
		/// </summary>
		/// <returns><c>true</c>, if has ex potential was ised, <c>false</c> otherwise.</returns>
		/// <param name="aryPoteData">Ary pote data.</param>
		public static bool IsHasExPotential(CPotentialData[] aryPoteData)
		{
			return aryPoteData[EX_POTE_IDX1].ID > POTENTIAL_DEF_ID;
		}
		
		/// <summary>
		/// EX覚醒済み(最大)かどうかの判断
		/// </summary>
		/// <returns><c>true</c>, if has ex potential was ised, <c>false</c> otherwise.</returns>
		/// <param name="aryPoteData">Ary pote data.</param>
		public static bool IsHasMaxExPotential(CPotentialData[] aryPoteData)
		{
			return aryPoteData[EX_POTE_IDX4].ID > POTENTIAL_DEF_ID;
		}
		
		/// <summary>
		/// EX覚醒回数
		/// </summary>
		/// <returns><c>true</c>, if has ex potential was ised, <c>false</c> otherwise.</returns>
		/// <param name="aryPoteData">Ary pote data.</param>
		public static int GetExPotentialNum(CPotentialData[] aryPoteData)
		{
			if(aryPoteData[EX_POTE_IDX4].ID > POTENTIAL_DEF_ID)
			{
				return 4;
			}
			else if(aryPoteData[EX_POTE_IDX3].ID > POTENTIAL_DEF_ID)
			{
				return 3;
			}
			else if(aryPoteData[EX_POTE_IDX2].ID > POTENTIAL_DEF_ID)
			{
				return 2;
			}
			else if(aryPoteData[EX_POTE_IDX1].ID > POTENTIAL_DEF_ID)
			{
				return 1;
			}
			
			return 0;
		}
		
		
		//部隊内にあるかどうかの情報
		/// <summary>
		/// 部隊内にあるかどうかの情報
		/// </summary>
		/// <returns><c>true</c>, if using in troops was ised, <c>false</c> otherwise.</returns>
		/// <param name="targetID">Target I.</param>
		/// <param name="aryTroopsUnitID">Ary troops unit I.</param>
		public static bool IsUnitInTroops(long targetID, int[][] aryTroopsUnitID)
		{
			//因子IDを取得して指定IDと同じかどうかを記録する
			for(int i = 0; i < aryTroopsUnitID.Length; ++i)
			{
				int[] aryList = aryTroopsUnitID[i];
				for(int j = 0; j < aryList.Length; ++j)
				{
					if(aryList[j] == targetID)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// 成長覚醒度を取得
		/// </summary>
		public static int GetUnitGrowthLv(CPotentialData[] aryPoteData)
		{
			int c = 0;

			//GrathStartIDは必ず取得可能(限界突破するまでが成長)
			for(int i = GROWTH_POTE_START_IDX; i <= GROWTH_POTE_END_IDX; ++i)
			{
				if(aryPoteData[i].ID <= POTENTIAL_DEF_ID)
				{
					break;
				}
				
				c++;
			}

			return c;
		}


        /// <summary>
        /// 配列のスプライトにパーツごとの数値を設定する.
        /// </summary>
        /// <param name="arySprite">配列化したスプライトリスト(格納先).</param>
        /// <param name="val">設定値</param>
        /// <param name="spriteNamePrefix">スプライトのProfix名</param>
        public static void SetStatusValSprite(UISprite[] arySprite, int val, string spriteNamePrefix)
        {
            int[] partVal = GetPartValue(val);

            bool isFrontZero = true;
            for (int i = 0; i < partVal.Length; i++)
            {
                // Extra digits beyond the sprite array are dropped.
                if (arySprite.Length <= i)
                {
                    break;
                }

                int workVal = partVal[i];

                //最初にいの一番に変数ゼロだったら非表示
                if (partVal[i] == 0 && isFrontZero)
                {
                    arySprite[i].enabled = false;
                }
                else{
                    isFrontZero = false;
                    arySprite[i].enabled = true;
                    arySprite[i].spriteName = string.Format("{0}{1}", spriteNamePrefix, workVal);
                }

            }
        }
        
        
        /// <summary>
		/// 数値を三つの要素に分解する
		/// </summary>
		/// <returns>The part value.</returns>
		/// <param name="val">Value.</param>
		public static int[] GetPartValue(int val)
		{
			// Values of 1000 or more give all zeros, which SetStatusValSprite shows as nothing.
			if(1000 <= val)
			{
				return new int[3];
			}
			
			// Negative input gives negative digits, since C# division and remainder keep the sign.
			int work100 = val / 100;
			int work10 = (val % 100) / 10;
			int work1 = (val % 10);
			
			int[] aryVal = new int[] {work100, work10, work1};
			
			return aryVal;
		}
		
		/// <summary>
		/// ユニットの枠画像を取得する
		/// </summary>
		/// <param name="eType">TYPE</param>
		/// <param name="eRarity">Rarity</param>
		public static string GetUnitFrameName(eUNIT_TYPE eType, eRARITY eRarity)
		{
			string frameName = string.Empty;
			switch(eType)
			{
			case eUNIT_TYPE.ATTACKER:
				{
					frameName += "Attack_Frame_";
				}
				break;
			case eUNIT_TYPE.RANGE:
				{
					frameName += "Range_Frame_";
				}
				break;
			case eUNIT_TYPE.SUPPORT:
				{
					frameName += "Support_Frame_";
				}
				break;
			// Unknown types fall back to the ATTACKER frame after a warning.
			default:
				{
					Debug.LogWarning("AnotherType");
					goto case eUNIT_TYPE.ATTACKER;
				}
			}
			
			switch(eRarity)
			{
			case eRARITY.COMMON:
				{
					frameName += "C";
				}
				break;
			case eRARITY.UNCOMMON:
				{
					frameName += "UC";
				}
				break;
			case eRARITY.RARE:
				{
					frameName += "R";
				}
				break;
			case eRARITY.SUPER_RARE:
				{
					frameName += "SR";
				}
				break;
			// Unknown rarities fall back to the SSR suffix.
			default:
				{
					Debug.Log("AnotherRare");
					goto case eRARITY.SUPER_RARE;
				}
			}
			
			return frameName;
		}

		/// <summary>
		/// ユニットのマスク画像を指定して取得
		/// </summary>
		/// <param name="eType">TYPE</param>
		public static string GetUnitMaskName(eUNIT_TYPE eType)
		{
			switch(eType)
			{
			case eUNIT_TYPE.ATTACKER:
				{
					return "IllustMask_Attack";
				}
			case eUNIT_TYPE.RANGE:
				{
					return "IllustMask_Range";
				}
			case eUNIT_TYPE.SUPPORT:
				{
					return "IllustMask_Support";
				}
			default:
				{
					Debug.LogWarning("AnotherType");
					goto case eUNIT_TYPE.ATTACKER;
				}
			}
		}
		
		

		/// <summary>
		/// 体現覚醒数の取得
		/// </summary>
		/// <param name="_no">No.</param>
		public static string GetExNoString(int _no)
		{
			string noString = string.Empty;
			// Only 1 to 4 have a numeral; any other number gives an empty string.
			switch(_no)
			{
			case 1:
				{
					noString = "I";
					break;
				}
			case 2:
				{
					noString = "II";
					break;
				}
			case 3:
				{
					noString = "III";
					break;
				}
			case 4:
				{
					noString = "IV";
					break;
				}
			}
			
			return noString;
		}

	}
}
