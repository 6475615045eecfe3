// Stands in for NGUI's UI2DSprite: a widget showing a Unity sprite. Nothing is drawn.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	[HideInInspector] [SerializeField] Sprite mSprite;
	[HideInInspector] [SerializeField] Material mMat;
	[HideInInspector] [SerializeField] Shader mShader;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set
		{
			if (mSprite != value)
			{
				RemoveFromPanel();
				mSprite = value;
				MarkAsChanged();
			}
		}
	}

	public override Texture mainTexture
	{
		get
		{
			if (mSprite != null)
				return mSprite.texture;
			return mMat != null ? mMat.mainTexture : null;
		}
	}

	public override Material material
	{
		get { return mMat; }
		set
		{
			if (mMat != value)
			{
				RemoveFromPanel();
				mMat = value;
				MarkAsChanged();
			}
		}
	}

	public override Shader shader
	{
		// Null when neither is set; NGUI's UI2DSprite loads a default shader by name instead.
		get { return mMat != null ? mMat.shader : mShader; }
		set
		{
			if (mShader != value)
			{
				RemoveFromPanel();
				mShader = value;
				MarkAsChanged();
			}
		}
	}
}
