/*
 * MonoBehaviour offering follow and follower mode entry points whose bodies are empty.
 */
using UnityEngine;


namespace Ord.Client.Menu
{
	public class CFollowList : MonoBehaviour
	{
		public CFollowList()
		{
		}
		public	void	SetFollowMode()
		{}
		public	void	SetFollowerMode()
		{}

		void Start ()
		{
		}
		
		void Update ()
		{
			
		}
	}
}
