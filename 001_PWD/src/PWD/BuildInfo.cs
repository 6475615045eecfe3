/*
 * Build settings read from an XML TextAsset named BuildInfo in Resources and deserialized with
 * XmlSerializer into this class's public fields. Instance loads on first access and caches the
 * result in a static field; in play mode it also writes every setting to the Unity log through
 * Dump. Version joins BaseAppVersion and RepositaryVersion with a dot. BundleUrlWithPrefix
 * concatenates BundlesUrl, BundlePrefix and a trailing slash.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

namespace PWD
{
    public class BuildInfo
    {
        /// <summary>
        /// XmlSerializer maps these public fields by name, so the XML element names must match
        /// them.
        /// </summary>
        public string BaseAppVersion;
        public string RepositaryVersion;
        public ServerSwitch.ServerType Server;
        public bool ForceScenario;
        public bool UseTestKontagent;
        public bool NotSendKontagentEvents;
        public bool BundlesIncluded;
        public string BundlesUrl;
        public string BundlePrefix;
        public string BundlesVersion;

        private static BuildInfo _instance = null;


        public string Version
        {
            get
            {
                // Example: BaseAppVersion "1.2" and RepositaryVersion "345" give "1.2.345".
                return String.Format("{0}.{1}", BaseAppVersion, RepositaryVersion);
            }
        }

        public static BuildInfo Instance
        {
            get
            {
                if (_instance == null)
                {
                    {
                        // If no TextAsset named BuildInfo exists, the cast yields null and reading
                        // bytes throws.
                        TextAsset buildInfo = Resources.Load("BuildInfo") as TextAsset;
                        StreamReader sr = new StreamReader(new MemoryStream(buildInfo.bytes));
                        XmlSerializer deserializer = new XmlSerializer(typeof(BuildInfo));
                        // If Deserialize throws, _instance stays null, so the next access tries
                        // the load again.
                        _instance = deserializer.Deserialize(sr) as BuildInfo;

                        // Dump runs only in play mode, so access from the editor does not log.
                        if(Application.isPlaying)
                            BuildInfo.Dump(_instance);
                    }

                }
                return _instance;
            }
        }

        public static void Dump(BuildInfo info)
        {
            string data = string.Empty;

            data += String.Format("BaseAppVersion {0}", info.BaseAppVersion); data += "\n";
            data += String.Format("RepositaryVersion {0}", info.RepositaryVersion); data += "\n";
            data += String.Format("Server {0}", info.Server); data += "\n";
            // The protocol version is a fixed literal and is not read from the XML.
            data += String.Format("ProtocolVersion {0}", "1.196"); data += "\n";
            data += String.Format("ForceScenario {0}", info.ForceScenario); data += "\n";
            data += String.Format("UseTestKontagent {0}", info.UseTestKontagent); data += "\n";
            data += String.Format("NotSendKontagentEvents {0}", info.NotSendKontagentEvents); data += "\n";
            data += String.Format("BundlesIncluded {0}", info.BundlesIncluded); data += "\n";
            data += String.Format("BundlesUrl {0}", info.BundlesUrl); data += "\n";
            data += String.Format("Bundle Prefix {0}", info.BundlePrefix); data += "\n";
            data += String.Format("Bundles Version {0}", info.BundlesVersion);

            Debug.Log(data);
        }

        public string BundleUrlWithPrefix
        {
            get
            {
                // No separator is added between BundlesUrl and BundlePrefix, so BundlesUrl needs
                // its own trailing slash; e.g. "bundles/" and "ios" give "bundles/ios/".
                return BundlesUrl + BundlePrefix + "/";
            }
        }

        private static string FileName
        {
            get
            {
                // Resolves dataPath/Resources/BuildInfo.xml on disk; this is separate from the
                // Resources.Load call that Instance uses.
                string folderPath = Path.Combine(Application.dataPath, "Resources"); ;
                string path = Path.Combine(folderPath, "BuildInfo.xml");

                return path;
            }
        }
    }
}
