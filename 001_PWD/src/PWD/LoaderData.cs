/*
 * Carries a MonoBehaviour with callbacks for when a loader job is done or unloaded.
 */
using System;
using UnityEngine;

namespace PWD
{
    public struct LoaderData
    {
        public MonoBehaviour UnityObject;
        public Action<ILoaderJob> JobDone;
        public Action<ILoaderJob> JobUnloaded;
    }
}
