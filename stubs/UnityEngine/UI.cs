// Stands in for the Unity engine's built-in UI widgets (UnityEngine.UI.Text, Image): they keep their values and draw nothing.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;

		public Material material { get; set; } = new Material((Shader)null);
	}

	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }

		public float fillAmount { get; set; } = 1f;
	}
}
