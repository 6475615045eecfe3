/*
 * Shows a hint next to the pointer, with coloured text and an optional row of stars, and keeps it
 * on screen. Awake must run before Show because it computes the pixel offsets that Show uses. Show
 * first sets the stars and text and lays out the tables. It then places the hint at the pointer
 * and sizes the container to the content. Finally it narrows a screen-sized area so the hint stays
 * clear of the target, and shifts the hint into that area.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class Tooltip : UIControllerSubordinate<ModalController>
	{
		[SerializeField] private UILabel _text;
		[SerializeField] private UITable _table;
		[SerializeField] private UIWidget _container;
		[SerializeField] private GameObject _starsContainer;
		[SerializeField] private UITable _starsTable;
		[SerializeField] private GameObject[] _stars;

		private const float DownOffsetCM = 2.0f;
		private const float UpOffsetCM = 0.75f;
		private const float SideOffsetCM = 1.0f;

		private float _downOffset;
		private float _upOffset;
		private float _sideOffset;

		private void Awake()
		{
			// Turns the centimetre constants into pixels. For example, at 160 dpi the factor is
			// about 63, so the down offset becomes about 126.
			float cmToPixels = 0.3937f * Screen.dpi;
			_downOffset = DownOffsetCM * cmToPixels;
			_upOffset = UpOffsetCM * cmToPixels;
			_sideOffset = SideOffsetCM * cmToPixels;
		}
		
		public void Show(Transform target, string text, int stars = 0)
		{
			// Zero or negative hides the stars. Otherwise the first stars entries are shown, and a
			// value larger than the array shows them all.
			if (stars <= 0) {
				_starsContainer.gameObject.SetActive(false);
			}
			else {
				_starsContainer.gameObject.SetActive(true);
				for (int i = 0; i < _stars.Length; i++) {
					_stars[i].gameObject.SetActive(i < stars);
				}
			}
			
			// Bold spans become white and the rest grey. For example, "[b]A[/b] x" becomes
			// "[FFFFFF][b]A[/b][-][c][BEBEBE] x[-]".
			if (text.Contains("[/b]")) {
				text = text.Replace("[b]", "[FFFFFF][b]").Replace("[/b]", "[/b][-][c][BEBEBE]") + "[-]";
			}
			else {
				text = "[c][BEBEBE]" + text + "[-]";
			}
			
			_text.text = text;
			
			transform.localPosition = Vector3.zero;
			gameObject.SetActive(true);
			
			// Reposition runs after activation and before the bounds are measured, so the measured
			// size matches the current text and stars.
			if (_starsContainer.gameObject.activeSelf) {
				_starsTable.Reposition();
			}
			_table.Reposition();

			// Initial location
			Vector2 localPos = NGUIMath.ScreenToParentPixels(Input.mousePosition, _container.transform);
			transform.localPosition = localPos;

			Bounds relativeSourceBounds = NGUIMath.CalculateRelativeWidgetBounds(target.transform.parent.parent, target.transform);
			Bounds tooltipBounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, _table.transform, false, true);

			_container.height = (int)tooltipBounds.size.y;
			_container.width = (int)tooltipBounds.size.x;
			
			UIRoot root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();

			float pixelSize = root.pixelSizeAdjustment;
			Vector2 halfScreenSize = (NGUITools.screenSize * pixelSize) * 0.5f;

			Vector2 raisedPosition = new Vector2(localPos.x + _sideOffset, localPos.y + _upOffset);
			Vector2 loweredPosition = new Vector2(localPos.x - _sideOffset, localPos.y - _downOffset);

			// Rect will be screen boundary
			Vector4 availableSpace = new Vector4(-halfScreenSize.x, -halfScreenSize.y, halfScreenSize.x, halfScreenSize.y);

			// If placing the hint above would overflow the top, it tries lower-left, then
			// upper-right. If neither fits, the top of the area is capped below the pointer and
			// the target. If the hint fits above, the area's bottom is raised above the target.
			if (raisedPosition.y + tooltipBounds.size.y > halfScreenSize.y) {
				if (loweredPosition.x - tooltipBounds.size.x < -halfScreenSize.x) {
					// Not enough width below
					if (raisedPosition.x + tooltipBounds.size.x > halfScreenSize.x) {
						// Not enough width above
						availableSpace.w = Mathf.Min(loweredPosition.y - tooltipBounds.extents.y, relativeSourceBounds.min.y);
					}
					else {
						// Use above
						availableSpace.x = (raisedPosition.x + tooltipBounds.extents.x);
					}
				}
				else {
					// Use below
					availableSpace.z = (loweredPosition.x - tooltipBounds.extents.x);
				}
			}
			else {
				// Use above
				availableSpace.y = Mathf.Max(raisedPosition.y + tooltipBounds.extents.y, NGUIMath.CalculateRelativeWidgetBounds(transform.parent.parent, target.transform).max.y);
			}

			// ConstrainRect returns the shift that keeps the hint's bounds inside the area, where
			// x and y are the minimum corner and z and w the maximum.
			Vector2 offset = NGUIMath.ConstrainRect(new Vector2(tooltipBounds.min.x, tooltipBounds.min.y), new Vector2(tooltipBounds.max.x, tooltipBounds.max.y), new Vector2(availableSpace.x, availableSpace.y), new Vector2(availableSpace.z, availableSpace.w));
			transform.localPosition += new Vector3(offset.x, offset.y);
		}

		public void SetDepth(int depth)
		{
			if (gameObject == null) {
				return;			
			}

			// The depth changes only when this object has a UIPanel; without one the call does
			// nothing.
			UIPanel panel = gameObject.GetComponent<UIPanel>();
			if (panel != null) {
				panel.depth = depth;
			}
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
