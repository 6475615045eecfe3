/*
 * Binds a UITexture to a named texture in Core.TextureCache. Load starts loading, IsReady takes
 * the texture from the cache when none is set and reports whether one is now set, and Unload
 * clears the reference.
 */
using PWD;
using UnityEngine;

public class UiTextureAutoLoader : MonoBehaviour
{
    [SerializeField] private UITexture _texture;
    [SerializeField] private string _textureName;

    public bool IsReady
    {
        get
        {
            // Reading IsReady has a side effect: polling it is what assigns the loaded texture to
            // the widget.
            if (_texture.mainTexture == null)
                _texture.mainTexture = Core.TextureCache.Get(_textureName);
            return _texture.mainTexture != null;
        }
    }

    public void Load()
    {
        Core.TextureCache.Load(_textureName);
    }

    public void Unload()
    {
        _texture.mainTexture = null;
    }
}
