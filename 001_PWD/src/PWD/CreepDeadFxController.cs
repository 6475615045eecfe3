/*
 * Holds an inner effect plus delay and speed settings; its Update does nothing.
 */
using UnityEngine;

namespace PWD
{
	public class CreepDeadFxController : FxController
	{
		public FxController InnerFx;
		public float delay;
		public float speed;

		private void Update()
		{

		}
	}
}
