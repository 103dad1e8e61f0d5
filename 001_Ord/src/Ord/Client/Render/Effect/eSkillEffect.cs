namespace Ord.Client.Render.Effect
{
	/// <summary>
	/// Index into CSkillEffectSet.SkillEffectData of a map target effect set.
	/// </summary>
	public enum eSkillEffect
	{
		NORMAL,
	}
}
