/*
 * Drives the widgets of one reward slot: a plain icon or a rune built from stone, glow and symbol,
 * a rarity border, shard overlay and fade, stars with a foil mark, multiplier and counter labels,
 * a lock and a top marker. Each setter takes a visibility flag first and writes content only when
 * it is true, so callers hide a part by passing false and may omit the other arguments. Nothing is
 * reset automatically; each part keeps its last state until its setter is called again.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace PWD.UserInterface
{


    public class GMEventRewardView : CommonClickableView
    {
        [UsedImplicitly][SerializeField] protected UI2DSprite icon;

        [UsedImplicitly] [SerializeField] protected GameObject runeContainer;
        [UsedImplicitly] [SerializeField] protected UI2DSprite runeStone;
        [UsedImplicitly] [SerializeField] protected UI2DSprite runeStoneGlow;
        [UsedImplicitly] [SerializeField] protected UI2DSprite runeIcon;

        [UsedImplicitly] [SerializeField] protected UIToggleChildGroup rarityBorderView;
        [UsedImplicitly] [SerializeField] protected GameObject shardsOverlay;
        [UsedImplicitly] [SerializeField] protected GameObject shardsFade;

        [UsedImplicitly] [SerializeField] protected UIGrid starsGrid;
        [UsedImplicitly] [SerializeField] protected GameObject foilIcon;
        [UsedImplicitly] [SerializeField] protected UIToggleChildGroup starsView;

        [UsedImplicitly] [SerializeField] protected GameObject multiplierOverlay;
        [UsedImplicitly] [SerializeField] protected UILabel multiplierText;

        [UsedImplicitly] [SerializeField] protected GameObject counterOverlay;
        [UsedImplicitly] [SerializeField] protected UILabel counterText;

        [UsedImplicitly] [SerializeField] protected GameObject lockOverlay;
        [UsedImplicitly] [SerializeField] protected UIBasicSprite border;

        [UsedImplicitly] [SerializeField] protected GameObject topOverlay;

        /// <summary>
        /// When hidden, the previous sprite stays assigned to the widget and is only replaced on
        /// the next visible call.
        /// </summary>
        [UsedImplicitly]
        public void SetIconSprite(bool visible, Sprite sprite = null)
        {
            icon.gameObject.SetActive(visible);
            if (visible)
            {
                icon.sprite2D = sprite;
            }
        }

        /// <summary>
        /// The small border colour is updated even when the border is hidden, using the default
        /// rarity 0 if none is passed.
        /// </summary>
        [UsedImplicitly]
        public void SetRarityBorder(bool visible, int rarity = 0)
        {
            if (visible)
            {
                rarityBorderView.ShowOne(rarity);
            }
            else
            {
                rarityBorderView.HideAll();
            }

            border.color = UiUtils.GetSmallBorderEvolColor(rarity);
        }

        /// <summary>
        /// Overlay and fade switch together; SetLock can also turn the fade on, so the order of the
        /// two calls decides the final fade state.
        /// </summary>
        [UsedImplicitly]
        public void SetShards(bool visible)
        {
            shardsOverlay.SetActive(visible);
            shardsFade.SetActive(visible);
        }

        /// <summary>
        /// After the stars are shown, the grid is repositioned so the visible stars are laid out
        /// again; hiding also turns the foil icon off whatever the foil argument is.
        /// </summary>
        [UsedImplicitly]
        public void SetStars(bool visible, bool foil = false, int stars = 1)
        {
            if (visible)
            {
                foilIcon.SetActive(foil);
                starsView.ShowFirst(stars);

                starsGrid.Reposition();
            }
            else
            {
                foilIcon.SetActive(false);
                starsView.HideAll();
            }
        }

        [UsedImplicitly]
        public void SetMultiplier(bool visible, string valueText = null)
        {
            multiplierOverlay.gameObject.SetActive(visible);
            if (visible)
            {
                multiplierText.text = valueText;
            }
        }

        /// <summary>
        /// Tint colours both the symbol and the glow, and offset moves the symbol locally. With the
        /// default tint, Color's default of all-zero channels makes both fully transparent.
        /// </summary>
        [UsedImplicitly]
        public void SetRune(bool visible, Sprite stone = null, Sprite glow = null, Sprite rune = null, Color tint = default(Color), Vector2 offset = default(Vector2))
        {
            runeContainer.SetActive(visible);
            if (visible)
            {
                runeStone.sprite2D = stone;

                runeIcon.sprite2D = rune;
                runeIcon.color = tint;
                runeIcon.transform.localPosition = offset;

                runeStoneGlow.color = tint;
                runeStoneGlow.sprite2D = glow;
            }
        }

        [UsedImplicitly]
        public void SetCounter(bool visible, string valueText = null)
        {
            counterOverlay.SetActive(visible);
            if (visible)
            {
                counterText.text = valueText;
            }
        }
        
        /// <summary>
        /// Showing the lock forces the shard fade on; hiding the lock leaves the fade as SetShards
        /// last set it.
        /// </summary>
        [UsedImplicitly]
        public void SetLock(bool visible)
        {
            lockOverlay.SetActive(visible);
            if (visible)
            {
                shardsFade.SetActive(true);
            }
        }

        [UsedImplicitly]
        public void SetTop(bool visible)
        {
            topOverlay.SetActive(visible);
        }
    }
}
