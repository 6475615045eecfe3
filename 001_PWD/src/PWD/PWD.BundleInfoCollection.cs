/*
 * Reads a bundle manifest from XML and answers lookups by bundle name. Load opens the file for
 * reading while still letting other handles write to it, and deserializes a BundleInfoCollection
 * with external resolution turned off. It then fills a name-keyed dictionary from the Bundles
 * list. GetBundle and HasBundle consult only that dictionary, so they find nothing until
 * CacheBundles has run. TotalSize sums the list directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PWD
{
    public class BundleInfo
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public long Crc32;
        [XmlAttribute] public string AssetFileHash;
        [XmlAttribute] public string TypeTreeHash;
        [XmlAttribute("Revision")] public string ActualRevision;
        [XmlAttribute] public long Size;
    }

    public class BundleInfoCollection
    {
        public string Version;
        public long ZipFileSize;
        public bool IndependentBuild;
        public List<BundleInfo> Bundles = new List<BundleInfo>();

        private Dictionary<string, BundleInfo> _cache = new Dictionary<string, BundleInfo>();

        public static BundleInfoCollection Load(string path)
        {
            BundleInfoCollection collection;
            using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var serializer = new XmlSerializer(typeof (BundleInfoCollection));
                var settings = new XmlReaderSettings();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched while parsing.
                settings.XmlResolver = null;
                using (var reader = XmlReader.Create(file, settings))
                {
                    collection = serializer.Deserialize(reader) as BundleInfoCollection;
                }
                file.Close();
            }
            // The lookup cache is built only here, so a collection created without Load has an
            // empty cache.
            collection.CacheBundles();
            return collection;
        }

        private void CacheBundles()
        {
            _cache.Clear();
            foreach (var bundleInfo in Bundles)
            {
                // Dictionary.Add throws on a repeated Name, so a manifest listing the same bundle
                // twice makes Load fail rather than keep one entry.
                _cache.Add(bundleInfo.Name, bundleInfo);
            }
        }

        /// <summary>
        /// Returns null for an unknown name, so callers that read Size or ActualRevision directly
        /// must pass names taken from this manifest.
        /// </summary>
        public BundleInfo GetBundle(string name)
        {
            if (_cache.ContainsKey(name))
            {
                return _cache[name];
            }
            return null;
        }

        public bool HasBundle(string name)
        {
            return _cache.ContainsKey(name);
        }

        public long TotalSize()
        {
            long size = 0;
            foreach (var bundleInfo in Bundles)
            {
                size += bundleInfo.Size;
            }
            return size;
        }
    }
}
