/*
 * A 2D sprite chosen by atlas name and sprite name and looked up through AtlasDataManager. The
 * setters only mark the sprite dirty, and the next OnUpdate redraws it, so several changes in one
 * frame cost one lookup. ForceRedraw does the lookup at once, and ForceRedrawAndSnap also resizes
 * the widget to the sprite texture's size.
 */
using PWD.UserInterface;
using UnityEngine;

public class UIAtlasedSprite : UI2DSprite
{
    /// <summary>
    /// Static, so a change affects every instance whose Awake runs afterwards.
    /// </summary>
    public static bool PrecacheOnAwake = true;

    [SerializeField] private string _atlasName = AtlasDataManager.CommonAtlasName;
    [SerializeField] private string _spriteName;
    private bool _dirty = true;

    public void SetAtlasName(string atlasName)
    {
        _atlasName = atlasName;
        _dirty = true;
    }

    public void SetSpriteName(string spriteName)
    {
        _spriteName = spriteName;
        _dirty = true;
    }

    public string GetSpriteName()
    {
        return _spriteName;
    }

    public void ForceRedraw()
    {
        _dirty = false;
        sprite2D = AtlasDataManager.GetSprite(_atlasName, _spriteName);
    }

    public void ForceRedrawAndSnap()
    {
        ForceRedraw();
        if (sprite2D != null && sprite2D.texture != null)
        {
            width = sprite2D.texture.width;
            height = sprite2D.texture.height;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // When nothing is precached, _dirty is still true from its initializer, so the first
        // OnUpdate does the lookup.
        if (PrecacheOnAwake && !string.IsNullOrEmpty(_spriteName))
            ForceRedraw();
    }

    protected override void OnUpdate()
    {
        if (_dirty)
            ForceRedraw();
    }
}
