/*
 * Passes a texture name on to the linked BundledUITexture's SetTexture.
 */
using UnityEngine;

public class BundledUITextureAutoloader : MonoBehaviour
{
    [SerializeField] private BundledUITexture _texture;

    public void SetTextureName(string textureName)
    {
        _texture.SetTexture(textureName);
    }
}
