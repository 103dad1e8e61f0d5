/*
 * Turns one row of 35 column strings into a read-only record of CPU settings. The record holds an
 * id, three byte-sized think values, a name and fifteen card/skill id pairs. Set reads the row by
 * fixed index and parses every column except the name through Utility. The getters return the
 * stored fields, and Set is the only member shown that writes them. When the row is short or a
 * value fails to parse, Set rethrows with the row's first column in the message and keeps the
 * original exception as the inner one.
 */
using System;

namespace Ord.Common
{
	public class MCpuMasterData : IOrdMasterData
	{
		private int id;
		/// <summary>
		/// The three think fields are bytes, so each one only holds 0 to 255.
		/// </summary>
		private byte deck_think;
		private byte map_think;
		private byte skill_think;
		/// <summary>
		/// This is the only text field, copied from column 4 without parsing.
		/// </summary>
		private string name;
		/// <summary>
		/// The cards come in fifteen card/skill pairs. Card N is at column 3+2N and its skill at
		/// 4+2N, so card 1 uses columns 5 and 6 and card 15 uses 33 and 34.
		/// </summary>
		private int card1;
		private int card1skill;
		private int card2;
		private int card2skill;
		private int card3;
		private int card3skill;
		private int card4;
		private int card4skill;
		private int card5;
		private int card5skill;
		private int card6;
		private int card6skill;
		private int card7;
		private int card7skill;
		private int card8;
		private int card8skill;
		private int card9;
		private int card9skill;
		private int card10;
		private int card10skill;
		private int card11;
		private int card11skill;
		private int card12;
		private int card12skill;
		private int card13;
		private int card13skill;
		private int card14;
		private int card14skill;
		private int card15;
		private int card15skill;

	public int ID
{
	get{
		return id;
	}
}
	public byte Deck_think
{
	get{
		return deck_think;
	}
}
	public byte Map_think
{
	get{
		return map_think;
	}
}
	public byte Skill_think
{
	get{
		return skill_think;
	}
}
	public string Name
{
	get{
		return name;
	}
}
	public int Card1
{
	get{
		return card1;
	}
}
	public int Card1skill
{
	get{
		return card1skill;
	}
}
	public int Card2
{
	get{
		return card2;
	}
}
	public int Card2skill
{
	get{
		return card2skill;
	}
}
	public int Card3
{
	get{
		return card3;
	}
}
	public int Card3skill
{
	get{
		return card3skill;
	}
}
	public int Card4
{
	get{
		return card4;
	}
}
	public int Card4skill
{
	get{
		return card4skill;
	}
}
	public int Card5
{
	get{
		return card5;
	}
}
	public int Card5skill
{
	get{
		return card5skill;
	}
}
	public int Card6
{
	get{
		return card6;
	}
}
	public int Card6skill
{
	get{
		return card6skill;
	}
}
	public int Card7
{
	get{
		return card7;
	}
}
	public int Card7skill
{
	get{
		return card7skill;
	}
}
	public int Card8
{
	get{
		return card8;
	}
}
	public int Card8skill
{
	get{
		return card8skill;
	}
}
	public int Card9
{
	get{
		return card9;
	}
}
	public int Card9skill
{
	get{
		return card9skill;
	}
}
	public int Card10
{
	get{
		return card10;
	}
}
	public int Card10skill
{
	get{
		return card10skill;
	}
}
	public int Card11
{
	get{
		return card11;
	}
}
	public int Card11skill
{
	get{
		return card11skill;
	}
}
	public int Card12
{
	get{
		return card12;
	}
}
	public int Card12skill
{
	get{
		return card12skill;
	}
}
	public int Card13
{
	get{
		return card13;
	}
}
	public int Card13skill
{
	get{
		return card13skill;
	}
}
	public int Card14
{
	get{
		return card14;
	}
}
	public int Card14skill
{
	get{
		return card14skill;
	}
}
	public int Card15
{
	get{
		return card15;
	}
}
	public int Card15skill
{
	get{
		return card15skill;
	}
}

		/// <summary>
		/// Each enum value equals the index Set reads for that field. Set uses literal indexes
		/// rather than the enum, so adding or moving a column means editing both places.
		/// </summary>
		public enum Column : byte
		{
			Id = 0,
			Deck_think = 1,
			Map_think = 2,
			Skill_think = 3,
			Name = 4,
			Card1 = 5,
			Card1skill = 6,
			Card2 = 7,
			Card2skill = 8,
			Card3 = 9,
			Card3skill = 10,
			Card4 = 11,
			Card4skill = 12,
			Card5 = 13,
			Card5skill = 14,
			Card6 = 15,
			Card6skill = 16,
			Card7 = 17,
			Card7skill = 18,
			Card8 = 19,
			Card8skill = 20,
			Card9 = 21,
			Card9skill = 22,
			Card10 = 23,
			Card10skill = 24,
			Card11 = 25,
			Card11skill = 26,
			Card12 = 27,
			Card12skill = 28,
			Card13 = 29,
			Card13skill = 30,
			Card14 = 31,
			Card14skill = 32,
			Card15 = 33,
			Card15skill = 34,
		}

		/// <summary>
		/// Needs at least 35 entries, and any extra ones are ignored. Fields are assigned in order,
		/// so a row of 20 entries sets id through card8 and then fails at index 20. The fields
		/// after that point keep their earlier values. A null array throws NullReferenceException,
		/// which neither catch clause handles.
		/// </summary>
		public void Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[0], 0);
				deck_think = Utility.TryParseByte(masterData[1], 0);
				map_think = Utility.TryParseByte(masterData[2], 0);
				skill_think = Utility.TryParseByte(masterData[3], 0);
				// Any string is accepted here, including an empty one, so this line can only fail
				// when the index is missing.
				name = masterData[4];
				card1 = Utility.TryParseInt(masterData[5], 0);
				card1skill = Utility.TryParseInt(masterData[6], 0);
				card2 = Utility.TryParseInt(masterData[7], 0);
				card2skill = Utility.TryParseInt(masterData[8], 0);
				card3 = Utility.TryParseInt(masterData[9], 0);
				card3skill = Utility.TryParseInt(masterData[10], 0);
				card4 = Utility.TryParseInt(masterData[11], 0);
				card4skill = Utility.TryParseInt(masterData[12], 0);
				card5 = Utility.TryParseInt(masterData[13], 0);
				card5skill = Utility.TryParseInt(masterData[14], 0);
				card6 = Utility.TryParseInt(masterData[15], 0);
				card6skill = Utility.TryParseInt(masterData[16], 0);
				card7 = Utility.TryParseInt(masterData[17], 0);
				card7skill = Utility.TryParseInt(masterData[18], 0);
				card8 = Utility.TryParseInt(masterData[19], 0);
				card8skill = Utility.TryParseInt(masterData[20], 0);
				card9 = Utility.TryParseInt(masterData[21], 0);
				card9skill = Utility.TryParseInt(masterData[22], 0);
				card10 = Utility.TryParseInt(masterData[23], 0);
				card10skill = Utility.TryParseInt(masterData[24], 0);
				card11 = Utility.TryParseInt(masterData[25], 0);
				card11skill = Utility.TryParseInt(masterData[26], 0);
				card12 = Utility.TryParseInt(masterData[27], 0);
				card12skill = Utility.TryParseInt(masterData[28], 0);
				card13 = Utility.TryParseInt(masterData[29], 0);
				card13skill = Utility.TryParseInt(masterData[30], 0);
				card14 = Utility.TryParseInt(masterData[31], 0);
				card14skill = Utility.TryParseInt(masterData[32], 0);
				card15 = Utility.TryParseInt(masterData[33], 0);
				card15skill = Utility.TryParseInt(masterData[34], 0);
			}
			catch(IndexOutOfRangeException Ex)
			{
				// The Length test guards the masterData[0] in the message. For an empty array,
				// that index is what threw in the first place.
				if(0 < masterData.Length)
				{
					throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error " + masterData[0], Ex);
				}
				else
				{
					throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty", Ex);
				}
			}
			catch (FormatException Ex)
			{
				// A FormatException can only come from a Utility parse call. It is wrapped so the
				// row's first column shows which record was bad.
				if(0 < masterData.Length)
				{ 
					throw new FormatException(" CharaLevelMasterData : " + masterData[0], Ex);
				}
				else
				{
					throw new FormatException(" CharaLevelMasterData : Empty", Ex);
				}
			}
		}
	}
}
