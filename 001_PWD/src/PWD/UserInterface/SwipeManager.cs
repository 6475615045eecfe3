/*
 * Turns horizontal mouse or touch drags into a three-widget swipe and animates the result, through
 * an ISwipe that draws the widgets and supplies the SwipeSettings. ProcessSwipe runs once per
 * frame as a state machine: a press records a touch point (preswipe). Too much vertical movement
 * discards it, and enough horizontal movement starts a swipe and locks UI input. On release a
 * target is chosen: the left widget, the right widget or the resting XOffset. The offset then
 * moves toward that target at SwipeSpeed until it is close enough, at which point the final layout
 * is applied and input is unlocked.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class SwipeManager
	{
		private readonly ISwipe _swipe;

		/// <summary>
		/// Set on release of a started swipe; while true, the offset animates toward _offsetTarget.
		/// </summary>
		private bool _needTweakingSwipe;
		private bool _preswipe;
		private bool _swipeStarted;
		private float _currentSwipeOffset;
		private float _offsetTarget;
		private Vector2 _touchPosition;
		/// <summary>
		/// Set when a preswipe moved too far vertically; blocks a new preswipe until the button is
		/// released.
		/// </summary>
		private bool _preswipeDiscarded;

		public SwipeManager(ISwipe swipe)
		{
			_swipe = swipe;
		}

		public void Prepare()
		{
			_swipe.DoPrepareSwipe();
			SwipeScale();
		}

		/// <summary>
		/// Clears the gesture state but leaves _preswipeDiscarded and _touchPosition as they are;
		/// the discard flag is cleared on the next release.
		/// </summary>
		public void Reset()
		{
			_needTweakingSwipe = false;
			_preswipe = false;
			_swipeStarted = false;
			_currentSwipeOffset = 0;
			_offsetTarget = 0;
		}

		private float CloseTooltipOffset
		{
			get
			{
				// Like the other thresholds, this is scaled by Adjustment, so 5 units at
				// Adjustment 1 become 10 at Adjustment 2.
				return 5f * _swipe.SwipeSettings.Adjustment;
			}
		}

		private float DiscardSwipeYOffset
		{
			get
			{
				return 40f * _swipe.SwipeSettings.Adjustment;
			}
		}

		/// <summary>
		/// Release threshold for committing to a side. It is separate from
		/// SwipeSettings.PreswipeOffset, which decides when a drag starts.
		/// </summary>
		private float PreswipeOffset
		{
			get
			{
				return 80f * _swipe.SwipeSettings.Adjustment;
			}
		}


		public void ProcessSwipe()
		{
			// True on the press frame, or while the button is held with no gesture in progress and
			// no discarded preswipe. A held press can therefore start a preswipe on a later frame.
			var needStartSwipeAction = Input.GetMouseButtonDown(0) || (Input.GetMouseButton(0) &&
					!_preswipe && !_swipeStarted && !_preswipeDiscarded);

			// A new press during the settle animation snaps the widgets straight to the resting
			// layout and unlocks input.
			if (needStartSwipeAction && _needTweakingSwipe)
			{
				_swipe.DoSwipe(_swipe.SwipeSettings.LeftX,_swipe.SwipeSettings.RightX,_swipe.SwipeSettings.XOffset);
				_swipe.DoSwipeScale(0.5f,0.5f,1);
				_needTweakingSwipe = false;
				Ui.UnLockInput();
			}

			if (needStartSwipeAction && Ui.EnableInput)
			{
				// When swiping isn't allowed, the rest of this frame's processing is skipped.
				if ( !_swipe.CanSwipe() || _needTweakingSwipe )
				{
					_preswipeDiscarded = false;
					return;
				}
				_touchPosition = Input.mousePosition;
				_preswipe = true;
			} 

			if (Input.GetMouseButtonUp(0) && _swipeStarted)
			{
				_swipeStarted = false;
				_needTweakingSwipe = true;
				// Example with Adjustment 1 and XOffset 0: releasing at -150 exceeds 80, so the
				// target is LeftX; releasing at -50 targets XOffset and the widgets return to
				// rest.
				if (Mathf.Abs(_currentSwipeOffset) > PreswipeOffset + _swipe.SwipeSettings.XOffset)
				{
					_offsetTarget = _currentSwipeOffset < _swipe.SwipeSettings.XOffset ? _swipe.SwipeSettings.LeftX : _swipe.SwipeSettings.RightX;
				}
				else
				{
					_offsetTarget = _swipe.SwipeSettings.XOffset;
				}
			}
			// Release or a rune drag starting ends a preswipe, so a drag on a rune never turns
			// into a swipe.
			if (Input.GetMouseButtonUp(0) || RuneItemView.DragStarted)
			{
				if (_preswipe)
				{
					_preswipe = false;
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				_preswipeDiscarded = false;
			}
			if (_preswipe)
			{
				// Offset is the horizontal drag distance scaled by Adjustment and measured from
				// XOffset.
				_currentSwipeOffset = (Input.mousePosition.x - _touchPosition.x) * _swipe.SwipeSettings.Adjustment + _swipe.SwipeSettings.XOffset;
				var y = Mathf.Abs((Input.mousePosition.y - _touchPosition.y) * _swipe.SwipeSettings.Adjustment);
				var x = Mathf.Abs(_currentSwipeOffset - _swipe.SwipeSettings.XOffset);

				if (y > DiscardSwipeYOffset)
				{
					_preswipe = false;
					_preswipeDiscarded = true;
				}
				else if (x > _swipe.SwipeSettings.PreswipeOffset * _swipe.SwipeSettings.Adjustment)
				{
					_preswipe = false;
					_swipeStarted = true;
					// Offset and touch point are reset here, so the swipe is measured from where
					// it started and not from the original touch.
					_currentSwipeOffset = _swipe.SwipeSettings.XOffset;
					_touchPosition = Input.mousePosition;
					_swipe.StartSwipe();
					Ui.LockInput();
				}
			}


			if (_swipeStarted)
			{
				// Hides an open tooltip once the offset magnitude passes 5 × Adjustment.
				if (Ui.Get<ModalController>().Tooltip.gameObject.activeSelf && Mathf.Abs(_currentSwipeOffset) > CloseTooltipOffset)
				{
					Ui.Get<ModalController>().Tooltip.Hide();
				}

				_currentSwipeOffset = (Input.mousePosition.x - _touchPosition.x) * _swipe.SwipeSettings.Adjustment + _swipe.SwipeSettings.XOffset;
				_swipe.DoSwipe(_swipe.SwipeSettings.LeftX + _currentSwipeOffset, _swipe.SwipeSettings.RightX + _currentSwipeOffset, _currentSwipeOffset);
				SwipeScale();
			}

			if (_needTweakingSwipe)
			{
				// Counts as arrived within 100 units of the target; the final DoSwipe call then
				// places the widgets exactly.
				if (SwipeInPosition())
				{
					Ui.UnLockInput();
					_needTweakingSwipe = false;
					_currentSwipeOffset = _swipe.SwipeSettings.XOffset;
					if (Mathf.Abs(_offsetTarget - _swipe.SwipeSettings.XOffset) <= Mathf.Epsilon)
					{
						_swipe.DoSwipe(_swipe.SwipeSettings.LeftX,_swipe.SwipeSettings.RightX,_swipe.SwipeSettings.XOffset);
						_swipe.DoSwipeScale(0.5f,0.5f,1);
					}
					else
					{
						// Example: a left target sets revert true, which lays out (XOffset,
						// RightX, LeftX) and calls FinishSwipe(true).
						var revert = _offsetTarget < _swipe.SwipeSettings.XOffset;
						_swipe.DoSwipe(
							revert ? _swipe.SwipeSettings.XOffset : _swipe.SwipeSettings.LeftX, 
							revert ? _swipe.SwipeSettings.RightX : _swipe.SwipeSettings.XOffset,
							revert ? _swipe.SwipeSettings.LeftX : _swipe.SwipeSettings.RightX);
						_swipe.DoSwipeScale(1f,1f,1);
						_swipe.FinishSwipe(_offsetTarget < _swipe.SwipeSettings.XOffset);
					}

				}
				else
				{
					// Step size is SwipeSpeed × frame time; at 4000 and 0.016 s that is 64 units.
					// The sign points away from XOffset and flips when the offset is already
					// beyond the target. Example: offset -150 with target -600 steps -64.
					var adjustment = _swipe.SwipeSettings.SwipeSpeed * Time.unscaledDeltaTime * (_currentSwipeOffset < _swipe.SwipeSettings.XOffset ? -1f : 1f)
						* (Mathf.Abs(_currentSwipeOffset) > Mathf.Abs(_offsetTarget) ? -1f : 1f);

					// If the step would pass the target, the offset lands exactly on it.
					if ( InRange(_offsetTarget, _currentSwipeOffset + adjustment, _currentSwipeOffset))
					{
						_currentSwipeOffset = _offsetTarget;
					}
					else
					{
						_currentSwipeOffset += adjustment;
					}

					_swipe.DoSwipe(_swipe.SwipeSettings.LeftX + _currentSwipeOffset, _swipe.SwipeSettings.RightX + _currentSwipeOffset, _currentSwipeOffset);
					SwipeScale();
				}
			}
		}

		private void SwipeScale()
		{
			// Each coefficient is Lerped into 0.3–1, and Mathf.Lerp clamps t. Example with LeftX
			// -600, RightX 600, XOffset 0 and offset 0: left 1, right 0.3, centre 0.3.
			var scaleCoefficientLeft = Mathf.Abs((_currentSwipeOffset > _swipe.SwipeSettings.XOffset ? _swipe.SwipeSettings.RightX : _swipe.SwipeSettings.LeftX) - 
			                                     _currentSwipeOffset + _swipe.SwipeSettings.XOffset) / _swipe.SwipeSettings.RightX;

			scaleCoefficientLeft = Mathf.Lerp(0.3f, 1f, scaleCoefficientLeft);

			var scaleCoefficientRight = Mathf.Abs(_currentSwipeOffset) / (_swipe.SwipeSettings.RightX + _swipe.SwipeSettings.XOffset);

			scaleCoefficientRight = Mathf.Lerp(0.3f, 1f, scaleCoefficientRight);

			var scaleCoefficientCenter = Mathf.Abs(_currentSwipeOffset) / (_swipe.SwipeSettings.RightX - _swipe.SwipeSettings.XOffset);

			scaleCoefficientCenter = Mathf.Lerp(0.3f, 1f, scaleCoefficientCenter);

			// Passed in the order right, centre, left.
			_swipe.DoSwipeScale(scaleCoefficientRight, scaleCoefficientCenter, scaleCoefficientLeft);
		}

		private bool SwipeInPosition()
		{
			return Mathf.Abs(_currentSwipeOffset - _offsetTarget) <= 100;
		}

		/// <summary>
		/// Inclusive on both ends, whichever of n1 and n2 is larger.
		/// </summary>
		private bool InRange(float n1, float n2, float value)
		{
			var max = Mathf.Max(n1, n2);
			var min = Mathf.Min(n1, n2);

			return value >= min && value <= max;
		}
	}
}
