/*
 * Contract pairing a check of whether an object uses a given sprite collection with a
 * force-rebuild call.
 */
namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);

		void ForceBuild();
	}
}
