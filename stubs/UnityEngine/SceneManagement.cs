// Stands in for the Unity engine's scene management (UnityEngine.SceneManagement): the one scene the host runs.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name
		{
			get { return "Main"; }
		}

		public bool isLoaded
		{
			get { return true; }
		}
	}

	public class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene();
		}
	}
}
