/*
 * Runs the reroll popup for a map point, offering a free, a rewarded-video or a Prime-paid reset.
 * Show toggles: a second call for the same point hides the popup. Otherwise Show places it over
 * the point, enables buttons from the free-reset check, aims the pointer and table by pivot, then
 * starts DelayedSelect for layout, miss-click registration and the opening tweens. Each reset
 * handler reads the point state and hides the popup. It then rechecks eligibility, again inside
 * any purchase callback, and calls ResetMapOnPoint WorldMapPopUp.RegenerationFatness times,
 * committing and logging after each success.
 */
using System.Collections;

using PWD;

using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ChangeBattlePopUp : UIControllerSubordinate<MapUiController>, PWD.UserInterface.IDismissOnMissClick
    {
        [SerializeField]
        private UIAtlasedSprite _pointer = null;

        [SerializeField]
        private UITable _table = null;

        [SerializeField]
        private UILabel _text;

        [SerializeField]
        private GameObject _freeBtn = null;

        [SerializeField]
        private GameObject _videoBtn = null;

        [SerializeField]
        private GameObject _notFreeBtn = null;

        [SerializeField]
        private UILabel _notFreePrice = null;

        /// <summary>
        /// Point the popup is open for, and null while hidden; Show compares against it to toggle,
        /// and the reset handlers read it.
        /// </summary>
        private WorldMapPoint _activePoint = null;

    #region Properties

        public GameObject GObject { get { return gameObject; } }

    #endregion

    #region IDismissOnMissClick

        // IDismissOnMissClick

        public void ForceReset()
        {
        }

        /// <summary>
        /// A click outside the popup closes it, the same as Hide.
        /// </summary>
        public void MissClick()
        {
            Hide();
        }

    #endregion

        public void Show(WorldMapPoint point, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            // The same point was clicked again, so the popup closes instead of reopening.
            if (_activePoint == point)
            {
                Hide();
                return;
            }

            _activePoint = point;
            // Places the popup over the point's PopUpPivot.
            NGUIMath.OverlayPosition(transform, point.Controller.PopUpPivot);

            var state = _activePoint.GetState();
            AutoTooltip tooltip = null;

            // Check if we can reset for free on this node
            if (Core.PlayerProfile.CanResetMapPoint(state, true))
            {
                // show only "free" button
                var btnAnimator = _freeBtn.GetComponent<UIButtonAnimator>();
                // Only the free button is live here; its tooltip is off and the other two buttons
                // are hidden.
                btnAnimator.Active = true;

                tooltip = _freeBtn.GetComponent<AutoTooltip>();
                tooltip.enabled = false;

                _videoBtn.SetActive(false);
                _notFreeBtn.SetActive(false);

                _text.text = TextManager.GetText("reroll_description_free");
            }
            else
            {
                _text.text = TextManager.GetText("reroll_description");

                // free is cooldown
                var btn = _freeBtn.GetComponent<UIButtonAnimator>();
                btn.Active = false;

                tooltip = _freeBtn.GetComponent<AutoTooltip>();
                // The inactive free button explains itself with a tooltip showing the time left
                // until state.CanResetTime.
                tooltip.TooltipMsg = TextManager.ParseAndFormat("battlereroll_free_cooldown_warning", Core.GetStringCooldown(state.CanResetTime));
                tooltip.enabled = true;

                // if can video
                if (Core.SupersonicManager.CanHasRewardedVideo)
                {
                    _videoBtn.SetActive(true);
                    var videoBtn = _videoBtn.GetComponent<UIButtonAnimator>();
                    // The video button stays visible but inactive when the video count is zero,
                    // with a tooltip saying so.
                    videoBtn.Active = Core.SupersonicManager.RewardedVideoCount > 0;

                    tooltip = _videoBtn.GetComponent<AutoTooltip>();
                    if (videoBtn.Active)
                    {
                        tooltip.enabled = false;
                    }
                    else
                    {
                        tooltip.TooltipMsg = TextManager.ParseAndFormat("video_novideo_warning");
                        tooltip.enabled = true;
                    }
                }
                else
                {
                    _videoBtn.SetActive(false);
                }

                // and show "not free" button
                _notFreeBtn.SetActive(true);
                // The paid price depends on the point's difficulty and the player's level, and is
                // shown rounded.
                _notFreePrice.text =  InfocardStatHelpers.GetRoundedValue( ConstantData.GetResetPrice(state.DifficultyMode, Core.PlayerProfile.Level));
            }

            _activePoint = point;

            Enable();

            // The pointer is shown for every edge and corner pivot and hidden only in the final
            // branch.
            _pointer.gameObject.SetActive(true);
            if (pivot == UIWidget.Pivot.Top)
            {
                // Each branch rotates the pointer and offsets the table. For Top the pointer turns
                // 180 degrees and the table sits 55 units down, anchored at its top.
                _pointer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
                _table.transform.localPosition = new Vector3(0.0f, -55.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.Top;
            }
            else if (pivot == UIWidget.Pivot.Bottom)
            {
                _pointer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                _table.transform.localPosition = new Vector3(0.0f, 60.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.Bottom;
            }
            else if (pivot == UIWidget.Pivot.Right)
            {
                _pointer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
                _table.transform.localPosition = new Vector3(-50.0f, 0.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.Right;
            }
            else if (pivot == UIWidget.Pivot.Left)
            {
                _pointer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -90.0f);
                _table.transform.localPosition = new Vector3(50.0f, 0.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.Left;
            }
            else if (pivot == UIWidget.Pivot.TopLeft)
            {
                // Corner pivots reuse the pointer angle of their left or right side and add a
                // vertical table offset of 87 up or 80 down.
                _pointer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -90.0f);
                _table.transform.localPosition = new Vector3(50.0f, 87.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.TopLeft;
            }
            else if (pivot == UIWidget.Pivot.TopRight)
            {
                _pointer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
                _table.transform.localPosition = new Vector3(-50.0f, 87.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.TopRight;
            }
            else if (pivot == UIWidget.Pivot.BottomLeft)
            {
                _pointer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -90.0f);
                _table.transform.localPosition = new Vector3(50.0f, -80.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.BottomLeft;
            }
            else if (pivot == UIWidget.Pivot.BottomRight)
            {
                _pointer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
                _table.transform.localPosition = new Vector3(-50.0f, -80.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.BottomRight;
            }
            else
            {
                // Center, or any pivot not listed, hides the pointer and centers the table.
                _pointer.gameObject.SetActive(false);
                _table.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                _table.pivot = UIWidget.Pivot.Center;
            }

            // Layout and tweens are deferred to the coroutine so they run after this frame's
            // layout.
            StartCoroutine(DelayedSelect());
        }

        private void StartTweens()
        {
            // Scales the popup linearly from zero to full size over 0.1 s, while its parent fades
            // from 0 to 1 over the same time.
            var parentTweenScale = TweenScale.Begin(gameObject, 0.1f, Vector3.one);
            parentTweenScale.from = Vector3.zero;
            parentTweenScale.method = UITweener.Method.Linear;

            var alphaTween = TweenAlpha.Begin(transform.parent.gameObject, 0.1f, 1.0f);
            alphaTween.from = 0.0f;
        }

        private IEnumerator DelayedSelect()
        {
            // Input stays locked for the whole opening, so taps during the animation are not
            // processed.
            Ui.LockInput();
            // Children receive a Reposition message, and DontRequireReceiver avoids errors for
            // children without that method. Waiting for the end of the frame lets that layout
            // settle before the table repositions and the tweens start.
            BroadcastMessage("Reposition", SendMessageOptions.DontRequireReceiver);
            yield return new WaitForEndOfFrame();
            // From here on, a click outside the popup calls MissClick.
            Ui.MissClickController.ControlledObject = this;
            _table.Reposition();
            StartTweens();
            // Input stays locked for 0.5 s, well past the 0.1 s tweens.
            yield return new WaitForSeconds(0.5f);
            Ui.UnLockInput();
        }

        public void Hide()
        {
            // Clearing the point lets the next Show for the same point open the popup instead of
            // closing it.
            _activePoint = null;
            Ui.MissClickController.ControlledObject = null;
            Disable();
        }

        public void HideForPoint(WorldMapPoint point)
        {
            // Closes only when the popup belongs to that point; other points leave it open.
            if (point == _activePoint)
                Hide();
        }

        private void OnFreeReset()
        {
            // The free button's Active flag, set by Show, gates the click; the profile check is
            // repeated below.
            if (_activePoint != null
                && _freeBtn.GetComponent<UIButtonAnimator>().Active)
            {
                // Perform the actual reset
                var state = Core.PlayerProfile.GetPointState(_activePoint.ComplexName.ToString());
                // The state is read before Hide, because Hide clears _activePoint.
                Hide();
                if (Core.PlayerProfile.CanResetMapPoint(state, true))
                {
                    // Each pass resets the point once, and each successful pass commits the
                    // profile and logs a free reroll. With RegenerationFatness 3 and three
                    // successes, that sends three commits and three events.
                    for( int regeneration = 0; regeneration < WorldMapPopUp.RegenerationFatness; ++regeneration )
                    if (Core.PlayerProfile.ResetMapOnPoint(state.PointName))
                    {
                        Core.Client.RequestProfileCommit();

                        Core.StatisticProvider.NodeRerolledEvent(state, "free");
                    }
                }
            }
        }

        private void OnVideoReset()
        {
            if (_activePoint != null
                && Core.SupersonicManager.CanHasRewardedVideo
                && Core.SupersonicManager.RewardedVideoCount > 0)
            {
                // Perform the actual reset
                var state = Core.PlayerProfile.GetPointState(_activePoint.ComplexName.ToString());
                Hide();
                // The video and paid paths pass false where the free path passes true.
                if (!Core.PlayerProfile.CanResetMapPoint(state, false))
                    return;

                // The reset runs only when the callback receives true and the point is still
                // eligible at that moment.
                ResourcesModalWindows.BuyForVideo((result) =>
                    {
                        if (result
                            && Core.PlayerProfile.CanResetMapPoint(state, false))
                        {
                            for (int regeneration = 0; regeneration < WorldMapPopUp.RegenerationFatness; ++regeneration)
                                if (Core.PlayerProfile.ResetMapOnPoint(state.PointName))
                                {
                                    Core.Client.RequestProfileCommit();
                                    Core.StatisticProvider.NodeRerolledEvent(state, "video", 1);
                                }
                        }
                    }, "EarnFreeReroll", "Map_point_unlock");
            }
        }

        private void OnBuyReset()
        {
            if (_activePoint != null)
            {
                // Perform the actual reset
                var state = Core.PlayerProfile.GetPointState(_activePoint.ComplexName.ToString());
                Hide();
                if (!Core.PlayerProfile.CanResetMapPoint(state, false))
                    return;

                // The price is computed once here and used both for the Prime check and for the
                // deduction.
                var resetPrice = ConstantData.GetResetPrice(state.DifficultyMode, Core.PlayerProfile.Level);
                ResourcesModalWindows.CheckPrimeAndBuy(resetPrice, () =>
                    {
                        if (Core.PlayerProfile.CanResetMapPoint(state, false))
                        {
                            // Prime is deducted once before the loop, whatever the loop's results,
                            // while each successful pass logs the full price.
                            Core.PlayerProfile.Resources.UpdateResource(ResourceTypes.Prime, -resetPrice, CurrencyAction.ResetPoint);

                            for (int regeneration = 0; regeneration < WorldMapPopUp.RegenerationFatness; ++regeneration)
                                if (Core.PlayerProfile.ResetMapOnPoint(state.PointName))
                                {
                                    Core.Client.RequestProfileCommit();
                                    Core.StatisticProvider.NodeRerolledEvent(state, ResourceTypes.Prime.ToString(), resetPrice);
                                }
                        }
                    });
            }
        }
    }
}
