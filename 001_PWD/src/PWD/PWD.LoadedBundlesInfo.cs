/*
 * Holds one downloaded bundle's name and the version recorded for it.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace PWD
{
    public class LoadedBundle
    {
        public string Name;
        public string Version;
    }
}
