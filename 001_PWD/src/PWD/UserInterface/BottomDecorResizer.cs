/*
 * Keeps a sprite's width matched to a grid or table. Whenever either one repositions, it measures
 * that layout's widget bounds relative to this object and sets the width to that width plus 200.
 */
namespace PWD.UserInterface
{
	using UnityEngine;

	public class BottomDecorResizer : MonoBehaviour
	{
		[SerializeField]
		UIGrid _grid;
		[SerializeField]
		UITable _table;
		UIBasicSprite _sprite;
	
		void Awake()
		{
			if (_grid != null) _grid.onReposition += OnReposition;
			if (_table != null) _table.onReposition += OnReposition;
			_sprite = GetComponent<UIBasicSprite>();
		}

		private void OnReposition()
		{
			Bounds bounds = new Bounds();
			// When both are assigned, both trigger this handler, but only the grid is measured.
			if (_grid != null) bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, _grid.transform);
			else if (_table != null) bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, _table.transform);
		
			_sprite.width = (int)bounds.size.x + 200;
		}
	}

}
