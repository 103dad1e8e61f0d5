// Stands in for Unity's animation types (Animator, AnimatorStateInfo, AnimatorControllerParameter, AnimationClip):
// no animation runs; triggers and bools are accepted and the state stays at its start.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];

		public void SetTrigger(string name) { }
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetBool(int id, bool value) { }
		public void Play(string stateName) { }
		public bool IsInTransition(int layerIndex) { return false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }

		/// <summary>A stable hash of the name.</summary>
		public static int StringToHash(string name)
		{
			int h = 0;
			foreach (char c in name) h = unchecked(h * 31 + c);
			return h;
		}
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
		public int fullPathHash;
		public float normalizedTime;
		public float length;
	}

	public class AnimatorControllerParameter
	{
		public string name;
		public int nameHash;
		public AnimatorControllerParameterType type;
	}

	public class AnimationClip : Object
	{
		public float length;
	}
}
