using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Marks the parent of a level's optional art views, which the tile groups switch on by name.
	/// </summary>
	public class LevelArtCombineParent : MonoBehaviour
	{
	}
}
