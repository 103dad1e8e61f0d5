namespace Ord.Common.Enum
{
	/// <summary>
	/// Index of a skill's factors (CSkillSetting.m_psFactor).
	/// </summary>
	public enum eSKINDEX
	{
		EFFECTIVE = 1,
	}
}
