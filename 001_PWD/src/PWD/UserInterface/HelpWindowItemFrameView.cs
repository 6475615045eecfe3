/*
 * Shows one downloadable help image; Init attaches the texture cache used when SetHelpImage loads
 * a URL.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class HelpWindowItemFrameView : CommonView
	{
		[SerializeField]
		protected UIDownloadableTexture helpImage;

		public void Init(TextureCache textureCache)
		{
			this.helpImage.SetTextureCache(textureCache);
		}

		public void SetHelpImage(string url)
		{
			this.helpImage.SetPicture(url);
		}
	}
}
