// Stand-in for 2D Toolkit: a sprite collection.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
