// Stands in for NGUI's UIDrawCall: the batch a panel would draw its widgets with. Nothing is drawn here.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}

	public int widgetCount = 0;
	public Texture mainTexture;
	public Shader shader;
}
