/*
 * Exposes the profile's random source both as a System.Random and as a next-double call.
 */
using System;
using UnityEngine;

namespace PWD
{
    /// <summary>
	/// Defines a subset of PlayerProfile for random number generation.
    /// </summary>
    public interface IPlayerProfileRandom
    {
        System.Random Random { get; }
		double GetNextRandom();
    }
}
