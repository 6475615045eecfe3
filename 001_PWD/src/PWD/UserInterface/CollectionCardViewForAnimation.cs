/*
 * Shows one card's entry on a result screen and animates its fuse experience gain. SetCard must
 * run first: it draws the icon, rarity border and evolution stars, and it records the old fuse
 * level that later level numbers are offset from. PlayProgressAnimation then sets up a progress
 * value counted in levels above the old one. Update advances that value each frame over
 * PROGRESS_ANIMATION seconds and calls ShowLevelUp each time a whole level is crossed. A delayed
 * coroutine, or a direct ForceShowExpAnim call, reveals the gained-exp label.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PWD.UserInterface;
using PWD.Utils;
using UnityEngine;

namespace PWD.UserInterface
{
    public class CollectionCardViewForAnimation : MonoBehaviour
    {
        [SerializeField]
        private UIAtlasedSprite _icon;

        [SerializeField]
        private UILabel _fuseLevel;

        [SerializeField]
        private UIBasicSprite _fuseIndicator;

        [SerializeField]
        private UILabel _levelText;

        [SerializeField]
        private GameObject[] _starsEvol;

        [SerializeField]
        private GameObject[] _baseRaritySprites;

        [SerializeField]
        private UILabel _expLabel;

        public ICardInstance CardInstance;
        public CardChange Change;

        private bool _needPlayProgressAnimation;
        /// <summary>
        /// Duration in seconds of the fill animation, and also the base delay before the gained-exp
        /// label appears.
        /// </summary>
        public const float PROGRESS_ANIMATION = 2.0f;

        /// <summary>
        /// Progress in levels relative to _oldFuseLevel: the integer part is levels gained so far
        /// and the remainder drives the indicator fill.
        /// </summary>
        private float _currentProgress;
        private float _fullProgress;
        private float _stepProgress;

        /// <summary>
        /// Number of levels already announced by ShowLevelUp during the current animation.
        /// </summary>
        private int _fuseLevelCounter;
        private int _oldFuseLevel;

        public void SetCard(ICardInstance instance, CardChange change)
        {
            CardInstance = instance;
            Change = change;
            SetIcon(CardInstance.CardType.SmallImage);
            AssignCardRarityBorder(CardInstance.CardType.BaseRarity);
            SetEvol((int)CardInstance.Upgrades.Rarity);
            // Kept for the whole animation; every level shown later is this value plus
            // _fuseLevelCounter.
            _oldFuseLevel = ConstantData.GetFuseLevel(Change.OldFuseExp);
            UpdateFuseLevel();
        }

        void AssignCardRarityBorder(int baseRarity)
        {
            // Values above 4 share border index 4, and only the sprite whose index equals the
            // value stays active.
            if (baseRarity > 4) baseRarity = 4;
            for (int i = 0; i < _baseRaritySprites.Length; i++)
            {
                _baseRaritySprites[i].SetActive(i == baseRarity);
            }
        }

        private void SetIcon(string texture)
        {
            _icon.SetSpriteName(texture);
        }
        
        private void SetEvol(int rarity)
        {
            for (int i = 0; i < _starsEvol.Length; i++)
            {
                // Stars up to and including index rarity are shown, so rarity 0 shows one star and
                // rarity 2 shows three.
                _starsEvol[i].SetActive(rarity >= i);
            }
        }
        public void PlayProgressAnimation(int offset)
        {
            // Reset so that level-ups are counted from the old level again if the animation is
            // replayed.
            _fuseLevelCounter = 0;
            if (Change.OldFuseExp < Change.NewFuseExp)
            {
                var newFuseLevel = ConstantData.GetFuseLevel(Change.NewFuseExp);
                _currentProgress = ConstantData.GetFuseProgress(Change.OldFuseExp, Core.PlayerProfile.Level);
                // The target adds the whole levels gained. For example, old level 3 at progress
                // 0.5 and new level 5 at progress 0.25 give a target of 2.25, a step of (2.25 -
                // 0.5) / 2 = 0.875 per second, level-ups at 1.0 and 2.0, and a final fill of 0.25.
                _fullProgress = ConstantData.GetFuseProgress(Change.NewFuseExp, Core.PlayerProfile.Level) + newFuseLevel - _oldFuseLevel;
                _stepProgress = (_fullProgress - _currentProgress) / PROGRESS_ANIMATION;
                _needPlayProgressAnimation = true;
                // Unity cannot start a coroutine on an inactive object; in that case the label
                // waits for a ForceShowExpAnim call.
                if (gameObject.activeInHierarchy)
                {
                    // offset staggers the label, adding 0.1 s per position after the fill
                    // finishes.
                    StartCoroutine(PlayExpAnimation(offset * 0.1f));
                }
            } else
            {
                // With no gain, a card already at the exp cap for its rarity and the player's
                // level still gets the max-level banner.
                if (Change.NewFuseExp >= ConstantData.GetTotalExpForCurrentMaxFuse(Core.PlayerProfile.Level,(int)CardInstance.Upgrades.Rarity))
                {
                    ShowMaxLevel();
                }
                _needPlayProgressAnimation = false;
            }
        }

        IEnumerator PlayExpAnimation(float offset)
        {
            yield return new WaitForSeconds(PROGRESS_ANIMATION + offset);
            ForceShowExpAnim();
        }

        public void ForceShowExpAnim()
        {
            // This guard keeps a zero or negative change from showing a label.
            if (Change.OldFuseExp < Change.NewFuseExp)
            {
                _expLabel.text = string.Format("+{0}\n exp", (int)(Change.NewFuseExp - Change.OldFuseExp));
                _expLabel.gameObject.SetActive(true);
            }
        }

        public void PlayShowAnimation(bool skip)
        {
            // With skip set, the view keeps its current pose and the Animation component is not
            // played.
            if (skip) return;
            GetComponent<Animation>().Play();
        }

        // Update is called once per frame
        void Update()
        {
            if (_needPlayProgressAnimation)
            {
                // Scaling by frame time means the target is reached after about PROGRESS_ANIMATION
                // seconds whatever the frame rate.
                _currentProgress += _stepProgress * Time.deltaTime;
                if(_currentProgress >= _fullProgress)
                {
                    // Clamp so the fill ends exactly on the new value and the animation stops.
                    _currentProgress = _fullProgress;
                    if (Change.NewFuseExp >= ConstantData.GetTotalExpForCurrentMaxFuse(Core.PlayerProfile.Level, (int)CardInstance.Upgrades.Rarity))
                    {
                    }
                    _needPlayProgressAnimation = false;
                }
                // If one long frame crosses several levels, they are announced as a single jump to
                // the latest level.
                if(_fuseLevelCounter < Mathf.FloorToInt(_currentProgress))
                {
                    _fuseLevelCounter = Mathf.FloorToInt(_currentProgress);
                    ShowLevelUp();
                }
                _fuseIndicator.fillAmount = _currentProgress - _fuseLevelCounter;
            }
        }

        private void ShowLevelUp()
        {
            // Shows the max banner once the displayed level reaches the rarity's cap and the
            // level-up banner otherwise; the number shown is clamped to that cap.
            _levelText.text = TextManager.ParseAndFormat((_fuseLevelCounter + _oldFuseLevel) >= ConstantData.GetMaxFuseLevel((int)CardInstance.Upgrades.Rarity) ? "card_max_level" : "card_level_up");
            _levelText.gameObject.SetActive(true);
            _levelText.GetComponent<Animation>().Play();
            _fuseLevel.text = Mathf.Min(_fuseLevelCounter + _oldFuseLevel, ConstantData.GetMaxFuseLevel((int)CardInstance.Upgrades.Rarity)).ToString();
        }

        private void ShowMaxLevel()
        {
            _levelText.text = TextManager.ParseAndFormat("card_max_level");
            _levelText.gameObject.SetActive(true);
            _levelText.GetComponent<Animation>().Play();
            _fuseLevel.text = ConstantData.GetFuseLevel(Change.NewFuseExp).ToString();
            _fuseIndicator.fillAmount = ConstantData.GetFuseProgress(Change.OldFuseExp, Core.PlayerProfile.Level);
        }

        private void UpdateFuseLevel()
        {
            // Initial state before any animation: the old level and its fill.
            _fuseLevel.text = string.Format("{0}", _oldFuseLevel);
            _fuseIndicator.fillAmount = ConstantData.GetFuseProgress(Change.OldFuseExp, Core.PlayerProfile.Level);
        }
    }
}
