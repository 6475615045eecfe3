// Stands in for the Unity engine's scene management (UnityEngine.SceneManagement): the host runs one scene and loads no other.
namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
	}
}
