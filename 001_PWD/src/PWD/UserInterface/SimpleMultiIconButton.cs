/*
 * Shows only the icon at the chosen index and remembers the one shown before it.
 */
using UnityEngine;

namespace PWD.UserInterface
{
public class SimpleMultiIconButton : MonoBehaviour, IMultiIconButton
{
    [SerializeField]
    private GameObject[] _icons;
    private int _prevIndex;
    private int _currentIndex;

    public void SetIconIndex(int iconIdx)
    {
        // Only one step of history is kept, so calling SetPreviousIcon twice swaps between the
        // last two indices; an index outside the array hides every icon.
        _prevIndex = _currentIndex;

        _currentIndex = iconIdx;
        for (var i = 0; i < _icons.Length; ++i)
            _icons[i].SetActive(i == _currentIndex);
    }

    public void SetPreviousIcon()
    {
        SetIconIndex(_prevIndex);
    }

    private void Awake()
    {
        SetIconIndex(0);
    }
}
}
