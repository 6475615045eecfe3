/*
 * Shows the shared modal tooltip at this object while it is pressed, and hides it on release or
 * when a drag starts. A TooltipMsg set in code takes precedence over the text formatted from the
 * serialized key.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class AutoTooltip : MonoBehaviour
	{
		[SerializeField]
		string _tooltipKey;
		
		public string TooltipMsg {get; set; }


		public void OnPress(bool down)
		{
			if(enabled)
			{
				var customTooltip = Ui.Get<ModalController>().Tooltip;

				if(down)
				{
					if(string.IsNullOrEmpty(TooltipMsg))
						
						customTooltip.Show(transform, TextManager.ParseAndFormat(_tooltipKey));
					else
						customTooltip.Show(transform, TooltipMsg);
				}
				else
				{
					customTooltip.Hide();
				}
			}
		}

		public void OnDragStart()
		{
			if(enabled)
			{
				var customTooltip = Ui.Get<ModalController>().Tooltip;
				customTooltip.Hide();
			}
		}
	}
}
