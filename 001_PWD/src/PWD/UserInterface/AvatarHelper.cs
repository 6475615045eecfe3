/*
 * Returns the Facebook platform local user's image when that user is authenticated and the image
 * is present, and null otherwise.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace PWD.UserInterface
{
    public class AvatarHelper
    {
        public Texture2D GetImage()
        {
            if (Core.FacebookPlatform.localUser.authenticated)
            {
                Texture2D tex = Core.FacebookPlatform.localUser.image;
                if (tex != null)
                {
                    return tex;
                }
            }
            return null;
        }
        
    }
}
