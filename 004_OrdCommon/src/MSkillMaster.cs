/*
 * Provides the only MSkillMaster through Instance, returns m_skill.csv as Filename, and begins
 * with an empty int-keyed masterData dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - スキルマスタ
	/// </summary>
	public sealed class MSkillMaster : OrdMaster<MSkillMasterData>
	{
		public override string Filename { get { return "m_skill.csv"; } }
		public static MSkillMaster Instance { get { return instance; } }
		private static readonly MSkillMaster instance = new MSkillMaster();
		private MSkillMaster()
		{
			masterData = new Dictionary<int, MSkillMasterData>();
		}
	}
}
