/*
 * Empty base for modal windows owned by a ModalController.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class BaseModalWindow : UIControllerSubordinate<ModalController>
	{

	}
}
