/*
 * Draws one card as a toggleable tile. Init loads the card's small image through the texture
 * cache, locks the tile when the card is used in mining, and shows rarity stars and fuse level. A
 * tap goes through OnItemSelect, which flips State, fades the highlight in or out and then
 * notifies OnClick. Holding for half a second opens an info card window. Update touches the cached
 * texture every frame while the tile is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SelectBoxItemView : MonoBehaviour
    {


        [SerializeField]
        private BundledUITexture _sptire;

        [SerializeField]
        private UIAtlasedSprite _lockSprite;

        [SerializeField]
        private UIAtlasedSprite _light;

        [SerializeField]
        private BoxCollider2D _collider;

        [SerializeField]
        private List<GameObject> _stars;

        [SerializeField]
        private UILabel _chantLevel;
        
        [SerializeField]
        private GameObject _newMark;

        private float _pressedTime;

        public ICardInstance Card { get; private set; }

        public Action<SelectBoxItemView> OnClick;

        private bool _state;
        /// <summary>
        /// The setter acts only on a change, so assigning the current value starts no tween.
        /// </summary>
        public bool State
        {
            get
            {
                return _state;
            }

            set
            {
                if (_state != value)
                {
                    _state = value;

                    if (_state)
                        ShowLight();
                    else
                        HideLight();
                }
            }
        }

        /// <summary>
        /// Texture key that Update touches each frame.
        /// </summary>
        private string _activeCard = string.Empty;
        
        public void Init(ICardInstance card)
        {
            Card = card;
            _activeCard = Card.CardType.SmallImage;
            Core.TextureCache.Load(_activeCard);
            SetIcon(_activeCard);
            SetNew(false);
            Lock(card.IsUsedInMining);

            var upgrades = card.Upgrades;
            // Rarity is passed one higher, so rarity 0 shows one star.
            SetRarity(upgrades.Rarity + 1);
            SetChantLevel(upgrades.FuseLevel, ConstantData.GetMaxFuseLevel((int)upgrades.Rarity));
        }

        protected void Update()
        {
            Core.TextureCache.Touch(_activeCard);
        }

        private void SetNew(bool isNew)
        {
            _newMark.SetActive(isNew);
        }

        private void SetIcon(string texture)
        {
            _sptire.SetTexture(texture);
        }

        private void SetRarity(int rarity)
        {
            // Turns on the first rarity stars and turns off the rest, so rarity 3 with five stars
            // lights stars 0 to 2. If rarity exceeds the star count, the loop never runs and the
            // stars keep their prior state.
            for (int i = 0; i < _stars.Count && rarity <= _stars.Count; i++)
                _stars[i].SetActive(rarity > i);
        }

        private void SetChantLevel(int currentLvl, int maxLevel)
        {
            // currentLvl 2 and maxLevel 5 give "2 / 5".
            string chantLevel = string.Format("{0} / {1}", currentLvl, maxLevel);
            _chantLevel.text = chantLevel;
        }

        private void Lock(bool isLock)
        {
            // Without a lock sprite, the collider is left as it is. With one, locking also
            // disables the collider so the tile can't be hit.
            if (_lockSprite != null)
            {
                _lockSprite.gameObject.SetActive(isLock);
                _collider.enabled = !isLock;
            }
        }

        public void OnItemSelect()
        {
            // State flips before OnClick runs, so the listener reads the new state.
            State = !State;

            if (OnClick != null)
            {
                OnClick(this);
            }
        }

        

        private void ShowLight()
        {
            if (_light != null)
            {
                // Tweens the highlight alpha from 0 to 1 over 0.2 seconds; HideLight runs the
                // reverse.
                var alpha = UITweener.Begin<TweenAlpha>(_light.gameObject, 0.2f);
                alpha.from = 0f;
                alpha.to = 1f;
            }
        }

        private void HideLight()
        {
            _state = false;

            if (_light != null)
            {
                var alpha = UITweener.Begin<TweenAlpha>(_light.gameObject, 0.2f);
                alpha.from = 1f;
                alpha.to = 0f;
            }
        }

        /// <summary>
        /// Records the real time on press. On release, opens the info card if at least 0.5 seconds
        /// passed and the pointer is still over this tile. Real time keeps the hold length
        /// independent of Time.timeScale.
        /// </summary>
        public void OnPress(bool down)
        {
            if (down)
            {
                _pressedTime = Time.realtimeSinceStartup;
            }
            else
            {
                if ((Time.realtimeSinceStartup - _pressedTime) >= 0.5f)
                {
                    if ( UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<SelectBoxItemView>() == this )
                        Ui.ShowWindow( new InfocardWindowContext( Card ) );
                }
            }
        }
    }
}
