/*
 * Shows a pop-up anchored to a map point and keeps it laid out on screen. ShowAt stores the anchor
 * transform and starts a coroutine that blocks input, activates the body and pointer, and moves
 * the pop-up over the anchor. It then reflows the nested tables and grids and scales in the pop-up
 * with a short tween. Once the tween finishes, a second reflow runs and the Shown flag is set. The
 * layout step can turn the pointer to 0, 180 or ±90 degrees and shift the body so the pop-up stays
 * inside half the screen size around the root. Hide or a miss-click resets the pop-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using Settings;
using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public abstract class BasePointPopUp :
		UIControllerSubordinate<MapUiController>,
		IDismissOnMissClick
	{
		/// <summary>
		/// Gap between the pointer and the body, used when the body is reset and when the
		/// background is placed for each pointer rotation.
		/// </summary>
		private const float BODY_OFFSET = 65.0f;

		[SerializeField]
		private GameObject _body;
		[SerializeField]
		private GameObject _pointer;
		[SerializeField]
		private UITableWithSortDelegate _elementsTable;
		[SerializeField]
		private UIAtlasedSprite _background;
		[SerializeField]
		private float _bottomOffset;
		/// <summary>
		/// Awake clears and refills both lists below, so any entries set in the inspector are
		/// replaced.
		/// </summary>
		[HeaderAttribute("Reposition lists")]
		[SerializeField]
		private List<UITable> _needsForceRepositionTables = new List<UITable>();
		[SerializeField]
		private List<UIGrid> _needsForceRepositionGrids = new List<UIGrid>();


		/// <summary>
		/// Anchor the pop-up is placed over. ShowAt sets it and Hide clears it, so
		/// AlignAndRecalculate needs a ShowAt call first.
		/// </summary>
		private Transform _pointerPivot;
		/// <summary>
		/// Pointer rotation chosen by the last layout: 0, 180, 90 or -90.
		/// </summary>
		private int _rotZ = 0;
		private bool _popUpShown;

		public Action BeforeShown;

		protected int PivotRotationZ
		{
			get { return _rotZ; }
		}

		protected bool Shown
		{
			get { return _popUpShown; }
		}

		/// <summary>
		/// Collects every UITable and UIGrid under the elements table and orders them by descending
		/// key, so GlobalReposition handles the highest-keyed ones first. It then hides the pop-up,
		/// which also clears the miss-click controller.
		/// </summary>
		protected virtual void Awake()
		{
			var tList = new List<KeyValuePair<int, UITable>>();
			var gList = new List<KeyValuePair<int, UIGrid>>();

			_elementsTable.transform.GetComponentsInChildrenRecursivelyWithDeep(tList);
			_elementsTable.transform.GetComponentsInChildrenRecursivelyWithDeep(gList);

			_needsForceRepositionTables.Clear();
			_needsForceRepositionGrids.Clear();
			_needsForceRepositionTables.AddRange(tList.OrderByDescending(kvp => kvp.Key).Select(kvp => kvp.Value));
			_needsForceRepositionGrids.AddRange(gList.OrderByDescending(kvp => kvp.Key).Select(kvp => kvp.Value));

			tList.Clear();
			gList.Clear();

			Hide();
		}

		/// <summary>
		/// Input stays locked from the first frame until the tweens have had time to play. Setting
		/// ControlledObject lets a click outside the pop-up reach MissClick.
		/// </summary>
		private IEnumerator StartShowing()
		{
			Ui.LockInput();
			yield return new WaitForEndOfFrame();

			Ui.MissClickController.ControlledObject = this;

			_body.SetActive(true);
			_pointer.SetActive(true);

			AlignAndRecalculate();
			StartTweens();

			yield return new WaitForSeconds(0.5f);//wait for complete animation

			Ui.UnLockInput();
		}

		private void StartTweens()
		{
			// The scale tween runs for 0.1 s from zero to full size, and finishing it is what sets
			// Shown. Clearing onFinished first keeps repeated shows from stacking handlers.
			TweenScale scaleTween = TweenScale.Begin(gameObject, 0.1f, Vector3.one);
			scaleTween.from = Vector3.zero;
			scaleTween.method = UITweener.Method.Linear;
			scaleTween.onFinished.Clear();
			scaleTween.AddOnFinished(TweenFinished);

			TweenAlpha alfaTween = TweenAlpha.Begin(transform.parent.gameObject, 0.1f, 1f);
			alfaTween.from = 0;
		}

		private void TweenFinished()
		{
			StartCoroutine(SetShown());
		}

		private IEnumerator SetShown()
		{
			yield return GlobalReposition();
			_popUpShown = true;
		}

		/// <summary>
		/// Yields once per frame until SetShown has finished, so a caller can wait for the pop-up
		/// to open fully.
		/// </summary>
		public IEnumerator CheckOpened()
		{
			while (!_popUpShown)
			{
				yield return _popUpShown;
			}
		}

		private void ResetTransforms()
		{
			_body.transform.localPosition = new Vector3(0, BODY_OFFSET, 0);
			_pointer.transform.localPosition = Vector3.zero;
			_pointer.transform.localRotation = Quaternion.identity;
			_rotZ = 0;
		}

		/// <summary>
		/// Resetting first matters because OnElementsTableReposition adds its offset to the body
		/// position with +=, so offsets would pile up across shows. The pop-up is moved over the
		/// anchor and rounded to whole units.
		/// </summary>
		protected void AlignAndRecalculate()
		{
			ResetTransforms();
			Transform myTransform;
			NGUIMath.OverlayPosition(myTransform = transform, _pointerPivot);
			var offsetPosition = myTransform.localPosition;
			transform.localPosition = new Vector3(Mathf.Round(offsetPosition.x), Mathf.Round(offsetPosition.y), 0);
			StartCoroutine(GlobalReposition());
		}

		/// <summary>
		/// Grid i and table i are repositioned in the same pass. For example, 3 grids and 1 table
		/// give 3 passes, and the table runs only in the first. Destroyed entries fail the Unity
		/// null test and are skipped. The outer table reflows last, then the layout is recomputed.
		/// </summary>
		private IEnumerator GlobalReposition()
		{
			for (int i = 0; i < Mathf.Max(_needsForceRepositionGrids.Count, _needsForceRepositionTables.Count); i++)
			{
				if (i < _needsForceRepositionGrids.Count)
				{
					UIGrid grid;
					if (grid = _needsForceRepositionGrids[i])
					{
						grid.Reposition();
					}
				}

				if (i < _needsForceRepositionTables.Count)
				{
					UITable table;
					if (table = _needsForceRepositionTables[i])
					{
						table.Reposition();
					}
				}
			}

			_elementsTable.Reposition();

			OnElementsTableReposition();

			yield return new WaitForEndOfFrame();
		}

		/// <summary>
		/// Works out the pointer rotation and the body offset from how far the pop-up bounds
		/// overflow half the scaled screen size. ConstrainRect returns the shift needed to bring
		/// the bounds inside.
		/// </summary>
		private void OnElementsTableReposition()
		{
			var myTransform = transform;
			var elementsTransform = _elementsTable.transform;
			// The background is shrunk before measuring, so the parent bounds below are not
			// enlarged by its previous height.
			_background.height = 10;
			UIRoot uiRoot = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
			float scaleF = uiRoot.pixelSizeAdjustment;
			var elementsSize = NGUIMath.CalculateRelativeWidgetBounds(elementsTransform, elementsTransform);
			var constraintSize = NGUIMath.CalculateRelativeWidgetBounds(myTransform.parent, myTransform);
			var innerRootSize = 0.5f * scaleF * NGUITools.screenSize;
			var constraint = NGUIMath.ConstrainRect(constraintSize.min, constraintSize.max, -innerRootSize,
				innerRootSize);

			var position = transform.localPosition;
			// When the anchor itself lies past the screen half-width, the horizontal shift is
			// corrected by the distance it overshoots.
			if (Mathf.Abs(position.x) > innerRootSize.x)
			{
				float dX = position.x > innerRootSize.x
					? innerRootSize.x - position.x
					: -position.x - innerRootSize.x;
				constraint.x -= Mathf.Round(dX);
			}


			bool needReverse = false;

			// A negative vertical shift means the pop-up sticks out at the top. If it is also
			// taller than the room below the anchor, it is placed to the side (needReverse)
			// instead of flipped under the anchor.
			bool needDown = constraint.y < 0;
			if (needDown)
			{
				if (constraintSize.size.y - transform.localPosition.y > innerRootSize.y)
				{
					needReverse = true;
					needDown = false;
				}
				else
				{
					_rotZ = 180;
					_pointer.transform.localEulerAngles = new Vector3(0, 0, _rotZ);
					constraint = new Vector2(Mathf.Round(constraint.x), Mathf.Round(-elementsSize.size.y - 135));
				}
			}

			// A horizontal shift above 50 units also places the pop-up to the side. For example,
			// constraint.x = 80 gives side -1 and _rotZ = -90, and the body x becomes 55 plus half
			// the bounds width.
			bool needRot = Mathf.Abs(constraint.x) > 50;
			if (needRot || needReverse)
			{
				var side = needRot
					? constraint.x > 0 ? -1 : 1
					: transform.localPosition.x < 0 ? -1 : 1;
				_rotZ = side * 90;
				_pointer.transform.localEulerAngles = new Vector3(0, 0, _rotZ);
				constraint = new Vector2(Mathf.Round(-side * (55 + constraintSize.extents.x)),
					needDown || needReverse ? Mathf.Round(constraint.y) : 0);
				constraint = constraint - new Vector2(0, needDown ? -155 : 155);
			}

			_body.transform.localPosition += new Vector3(Mathf.Round(constraint.x),
				Mathf.Round(constraint.y));

			_background.height = (int)elementsSize.size.y;

			Vector3 backGoundPosition = _body.transform.localPosition;

			// The final body spot depends on the pointer rotation. At 0 degrees y is 65. At 180
			// degrees y is -(height + bottom offset + 65). At 90 degrees with a background width
			// of 400, x is -(200 + 65) = -265, and y keeps the offset added above.
			if (_rotZ == 0)
			{
				backGoundPosition.y = BODY_OFFSET;
			}
			else if (_rotZ == 180)
			{
				backGoundPosition.y = -_background.height - _bottomOffset - BODY_OFFSET;
			}
			else if (Mathf.Abs(_rotZ) == 90)
			{
				backGoundPosition.x = -Mathf.Sign(_rotZ) * (_background.width / 2 + BODY_OFFSET);
			}

			_body.transform.localPosition = backGoundPosition;
		}

		/// <summary>
		/// The anchor is stored before BeforeShown runs and before the coroutine uses it.
		/// </summary>
		public virtual void ShowAt(Transform at)
		{
			SetPointerPivot(at);

			if (BeforeShown != null) BeforeShown();

			StartCoroutine(StartShowing());
		}

		/// <summary>
		/// Also called from Awake, DelayedHide and MissClick.
		/// </summary>
		public virtual void Hide()
		{
			_popUpShown = false;

			_body.SetActive(false);
			_pointer.SetActive(false);
			_pointerPivot = null;

			Ui.MissClickController.ControlledObject = null;
		}

		private void SetPointerPivot(Transform tr)
		{
			_pointerPivot = tr;
		}

		protected IEnumerator DelayedHide()
		{
			yield return new WaitForEndOfFrame();
			Hide();
		}

		public void MissClick()
		{
			Hide();
		}

		public void ForceReset() { }

		public GameObject GObject
		{
			get { return gameObject; }
		}
	}
}
