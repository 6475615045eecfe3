/*
 * UITexture that shows a texture from Core.TextureCache by name: SetTexture calls Load and marks
 * the widget dirty, and OnUpdate keeps calling ForceRedraw while it stays dirty.
 */
using PWD;
using UnityEngine;

public class BundledUITexture : UITexture
{
    [SerializeField] private string _textureName;
    private bool _dirty = true;

    public string BundleName
    {
        get { return _textureName; }
    }

    public void SetTexture(string textureName)
    {
        _textureName = textureName;
        _dirty = true;
        if (!string.IsNullOrEmpty(textureName))
            Core.TextureCache.Load(textureName);
    }

    public void SetSpriteName(string textureName)
    {
        SetTexture(textureName);
    }

    public void SetChanged()
    {
        MarkAsChanged();
    }

    public void ForceRedraw()
    {
        Texture2D texture = Core.TextureCache.Get(_textureName);
        // Stays dirty only while a named texture is still missing; an empty name clears the
        // texture and stops the retries.
        _dirty = texture == null && !string.IsNullOrEmpty(_textureName);
        mainTexture = texture;
    }

    protected override void OnUpdate()
    {
        if (_dirty)
            ForceRedraw();
    }
}
