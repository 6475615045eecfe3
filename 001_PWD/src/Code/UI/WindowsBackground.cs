/*
 * Shows one chosen sprite on both holders, with only the holder that fits the screen's orientation
 * active. SetBgIndex remembers the outgoing index so SetPreviousBg can step back once.
 */
namespace Code.UI
{
    using PWD.UserInterface;
    using UnityEngine;

    public class WindowsBackground : UIControllerSubordinate< CommonUiController >
    {
        [SerializeField] private Sprite[] _bgSprites;
        [SerializeField] private UI2DSprite _vertcalRenderer;
        [SerializeField] private UI2DSprite _horizontalRenderer;

        private int _currentIndex;
        private int _prevIndex;

        private void Awake()
        {
            // Orientation is checked only at Awake; a square screen counts as portrait.
            Switch();
            // Since _currentIndex starts at 0, _prevIndex is also 0 after this call.
            SetBgIndex( 0 );
        }


        public void SetActive( bool active )
        {
            gameObject.SetActive( active );
        }

        public void SetBgIndex( int index )
        {
            _prevIndex = _currentIndex;

            _currentIndex = index;

            // Both holders get the sprite, so the inactive one already matches.
            _horizontalRenderer.sprite2D = _bgSprites[ _currentIndex ];
            _vertcalRenderer.sprite2D = _bgSprites[ _currentIndex ];
        }

        public void SetPreviousBg()
        {
            // This also stores the current index as previous, so calling it twice returns to the
            // picture it left.
            SetBgIndex( _prevIndex );
        }

        private void Switch()
        {
            var isHorizontal = Screen.width > Screen.height;

            _horizontalRenderer.gameObject.SetActive( isHorizontal );
            _vertcalRenderer.gameObject.SetActive( !isHorizontal );
        }
    }
}
