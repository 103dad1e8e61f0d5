using Ord.Common;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// Loads the master tables the rules read from CSV text, as the programs load their master files.
	/// </summary>
	public static class Masters
	{
		public static void Load<T>(OrdMaster<T> master, params string[] rows) where T : IOrdMasterData, new()
		{
			// The header line is skipped, as in the master files.
			Assert.True(master.ReadMasterDataFromText("id,columns...\n" + string.Join("\n", rows)));
			Assert.Equal(rows.Length, master.Count);
			// As the client does once its masters are read.
			MasterDataUtility.Reset();
		}

		/// <summary>
		/// Units 10 and 20 (unit list 101 and 102, skin 0; 103 is unit 20 in skin 1), extra potential set 5,
		/// growth potential set 7 (step n: A = n1, B = n2).
		/// </summary>
		public static void LoadUnits()
		{
			Load(MUnitListMaster.Instance,
				"101,10,Knight,0,fx,model,card,1,cfx,0,0,0,0,10,20,30,40,50",
				"102,20,Mage,0,fx,model,card,1,cfx,0,0,0,0,15,20,30,40,50",
				"103,20,Mage,1,fx,model,card,1,cfx,0,0,0,0,15,20,30,40,50");
			Load(MUnitMaster.Instance,
				"10,1,1,3,100,10,5,3,1,1,1,0,1,5,0,0,0,7,1,0,0",
				"20,1,1,3,100,10,5,3,1,1,1,0,1,5,0,0,0,7,1,0,0");
			Load(MGrowthPotentialMaster.Instance, "7,11,12,1,21,22,1,31,32,1,41,42,1,51,52,1,5");
			Load(MExtraPotentialMaster.Instance, "5,901,0,100,902,0,200,903,0,300,904,0,400,905,0,500");
		}
	}
}
