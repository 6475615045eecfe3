/*
 * Posts to the Facebook feed through Core.FacebookPlatform after making sure the user is signed
 * in; in the editor both posting overloads report success at once without posting. The screenshot
 * overload renders a camera into a 410x610 texture, pastes it onto the loaded "sharing_back"
 * background, uploads the JPG and posts the returned picture URL. The callback gets false when
 * sign-in, the screenshot or the upload fails; otherwise it is passed on to PostFeed.
 */
namespace PWD {
	using System;
	using System.Collections;
	using UnityEngine;

	public static class SharingHelper {
		private const string LINK_PREFIX = "Defenders 2. ";
		private const int POST_IMAGE_WIDTH = 1200;
		private const int POST_IMAGE_HEIGHT = 630;

		public static string GetPictureUrl(string pictureName) {
			return string.Format("https://cdn.example/pic/{0}.jpg", pictureName);
		}
	
		public static void FbPostFeed(string linkName, string linkDescription, Screenshot target, Action<bool> callback = null) {
			if (Application.isEditor) {
				if (callback != null) callback(true);
				return;
			}

			FacebookPlatform fb = Core.FacebookPlatform;
			Texture2D screenshot = null;

			Action<bool>doPost = (bool ok) => {
				if (ok && MakeScreenshot(target, out screenshot)) {

					Core.Loader.Load("sharing_back",(Texture2D tex) => {

						string fileName = string.Format("screen_{0}.jpg", DateTime.UtcNow.ToString("yyyy-MM-dd_HH-mm-ss"));
						// Places the overlay at x=785, y=10, so the 410x610 screenshot needs a
						// background at least 1195 wide and 620 tall, or CombineTextures throws.
						var feedTexture = CombineTextures(tex,screenshot,785,10);
						
						Core.Loader.Unload("sharing_back");
						
						// EncodeToJPG runs before the coroutine starts, so the textures can be
						// destroyed on the following lines while the upload is still pending.
						Core.StartGlobalCoroutine(UploadFile(feedTexture.EncodeToJPG(), fileName, "image/jpg", (string picture) => {
							if (!String.IsNullOrEmpty(picture) ) {
								fb.PostFeed(LINK_PREFIX + linkName, linkDescription, picture, callback);
							} else {
								if (callback!= null) callback(false);
							}
						}));
						GameObject.Destroy(feedTexture);
						GameObject.Destroy(screenshot);
						
						Core.Loader.Unload("sharing_back");
						
					});
					
				} else {
					if (callback!= null) callback(false);
				}
			};

			CheckFbAuth(fb, doPost);			
		}

		public static void FbPostFeed(string linkName, string linkDescription, string picture, Action<bool> callback = null) {
			if (Application.isEditor) {
				if (callback != null) callback(true);
				return;
			}

			FacebookPlatform fb = Core.FacebookPlatform;

			Action<bool>doPost = (bool ok) => {
				if (ok) {
					fb.PostFeed(LINK_PREFIX + linkName, linkDescription, picture, callback);
				} else {
					if (callback!= null) callback(false);
				}
			};

			CheckFbAuth(fb, doPost);			
		}
		
		/// <summary>
		/// Bounds are checked before anything is drawn. The background is copied into a new RGB24
		/// texture, so the overlay's alpha is dropped, and the overlay is then written pixel by
		/// pixel.
		/// </summary>
		private static Texture2D CombineTextures(Texture2D background, Texture2D overlay, int offsetX, int offsetY)
		{ 
			var texture = new Texture2D(background.width, background.height,TextureFormat.RGB24, false);

			if (offsetX + overlay.width > background.width)
				throw new ArgumentException("offsetX + overlay.width > background.width" + string.Format("BW:{0};BH:{1}; OW:{2} ;OH:{3}",background.width,background.height,overlay.width,overlay.height));
			if (offsetY + overlay.height > background.height)
				throw new ArgumentException("offsetY + overlay.height > background.height");
			
			texture.SetPixels(background.GetPixels());
			for (int x = 0; x < overlay.width; x++) {
				for (int y = 0; y < overlay.height; y++) {
					texture.SetPixel(x + offsetX, y + offsetY, overlay.GetPixel(x, y));
				}
			}
			texture.Apply();
			
			return texture;
		}

		/// <summary>
		/// When the user is not signed in, action gets the authentication state after
		/// AuthAndLoadFriends finishes, so it may be false; a signed-in user gets true immediately.
		/// </summary>
		public static void CheckFbAuth(FacebookPlatform fb, Action<bool> action) {
			if (!fb.localUser.authenticated) {
				fb.AuthAndLoadFriends(Core.PlayerProfile, () => {
					if (action != null) action(fb.localUser.authenticated);
				});
			} else if (action != null) {
				action(true);
			}
		}

		/// <summary>
		/// Passes callback the response text only when it starts with "http". On a transport error,
		/// an empty body or any other text it passes an empty string, which FbPostFeed treats as
		/// failure.
		/// </summary>
		private static IEnumerator UploadFile(byte[] content, string fileName, string mimeType, Action<string> callback = null) {
			string uploadUrl = "http://upload.example:8088/cgi-bin/upload.cgi";
			FacebookPlatform fb = Core.FacebookPlatform;

			var wwwForm = new WWWForm();
			wwwForm.AddBinaryData("photo", content, fileName, mimeType);
			wwwForm.AddField("id", fb.localUser.id);
			WWW upload = new WWW(uploadUrl, wwwForm);
			yield return upload;

			string result = String.Empty;
			if (!String.IsNullOrEmpty(upload.error)) {
				Debug.LogWarning("Upload file error: " + upload.error);
			} else {
				if (String.IsNullOrEmpty(upload.text)) {
					Debug.LogWarning("Upload file response is empty");
				} else {
					if (!upload.text.StartsWith("http")) {
						Debug.LogWarning("Upload file failed: " + upload.text);
					} else {
						result = upload.text;
						Debug.Log("Uploaded file url: " + result);
					}
				}
			}

			if (callback != null) {
				callback(result);
			}
		}

		/// <summary>
		/// Returns false without a texture when no camera matches target. On success the caller
		/// owns tex, which is flagged HideAndDontSave and so must be destroyed explicitly.
		/// </summary>
		private static bool MakeScreenshot(Screenshot target, out Texture2D tex) {
			tex = null;

			Camera cam = null;
			switch (target) {
				case Screenshot.UI:
					cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
					break;
				case Screenshot.Combat:
					cam = Core.SessionManager.SessionCamera;
					break;
				default:
					Debug.LogWarning("Not implemented screen shot target " + target);
					break;
			}

			if (cam != null) {
				int textureWidth = 410;
				int textureHeight = 610;

				RenderTexture renderTexture = new RenderTexture(textureWidth, textureHeight, 16);
				cam.targetTexture = renderTexture;
				cam.Render();
				// ReadPixels reads from the active render texture, so it is set here; afterwards
				// both it and the camera's target are reset to null.
				RenderTexture.active = renderTexture;

				tex = new Texture2D(textureWidth, textureHeight, TextureFormat.ARGB32, false);
				tex.hideFlags = HideFlags.HideAndDontSave;
				tex.ReadPixels(new Rect(0, 0, textureWidth, textureHeight), 0, 0);
				tex.Apply();

				cam.targetTexture = null;
				RenderTexture.active = null;
				GameObject.Destroy(renderTexture);

				return true;
			}

			return false;
		}

		public enum Screenshot { UI, Combat }
	}
}
