/*
 * A wave pairs a time with the entity settings spawned in it.
 */
using UnityEngine;

namespace PWD
{
	public class SpawnWaves
	{
		public float time;
		public WaveSettings[] settings;

		public SpawnWaves () { }

		public SpawnWaves (float time)
		{
			this.time = time;
		}
	}

	public class WaveSettings : SpawnEntitySettings {}
}
