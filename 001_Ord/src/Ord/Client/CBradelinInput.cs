/*
 * Declares an empty MonoBehaviour that adds no behaviour to its GameObject.
 */
namespace Ord.Client
{
	using UnityEngine;

	public class CBradelinInput : MonoBehaviour
	{
	}
}
