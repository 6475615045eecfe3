// Stands in for NGUI's UITexture: a widget showing a whole texture. Nothing is drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[HideInInspector] [SerializeField] Texture mTexture;
	[HideInInspector] [SerializeField] Material mMat;
	[HideInInspector] [SerializeField] Shader mShader;

	public override Texture mainTexture
	{
		get
		{
			if (mTexture != null)
				return mTexture;
			return mMat != null ? mMat.mainTexture : null;
		}
		set
		{
			if (mTexture != value)
			{
				RemoveFromPanel();
				mTexture = value;
				MarkAsChanged();
			}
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
				mShader = null;
				mMat = value;
				MarkAsChanged();
			}
		}
	}

	public override Shader shader
	{
		get
		{
			if (mMat != null)
				return mMat.shader;
			// With neither a material nor a shader set, this stub gives null; NGUI falls back to a
			// default shader.
			return mShader;
		}
		set
		{
			if (mShader != value)
			{
				RemoveFromPanel();
				mShader = value;
				mMat = null;
				MarkAsChanged();
			}
		}
	}
}
