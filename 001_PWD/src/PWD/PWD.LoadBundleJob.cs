/*
 * Downloads one file from the bundle server into PersistentPath with WebClient. The file is
 * written first to a name prefixed with _tmp and moved over the final name only after success.
 * Start builds the URL from the configured prefix, the version and the name. Progress, errors,
 * cancellation and size mismatches come back through the OnProcess, Failed and Done delegates,
 * which the owner assigns before Start. A cancellation, which this class starts only from Abort,
 * is reported as a TimeoutException.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace PWD
{
    public class LoadBundleJob
    {
        public class FileSizeDiffersExcption : Exception
        {
            public FileSizeDiffersExcption(string fileName)
                : base("File size differs: " + fileName)
            {
            }
        }

        public const int ChunkSize = 16*1024;
        /// <summary>
        /// Idle limit in milliseconds, used by BundlesManager.CheckTimeOut.
        /// </summary>
        public const int TimeoutMs = 10000;

        public string BundleName;
        public readonly string BundleVersion;

        /// <summary>
        /// Latest cumulative byte count from WebClient; it stays 0 if no progress event arrives.
        /// </summary>
        protected long _downloaded;

        /// <summary>
        /// Path to final assetbundle file
        /// </summary>
        private readonly string FilePath;

        /// <summary>
        /// tmp path, file will be saved there first
        /// </summary>
        private readonly string TmpFilePath;

        /// <summary>
        /// Expected length in bytes; 0 or less turns off the length check.
        /// </summary>
        private readonly long _desiredFileSize;

        private WebClient _client;
        
        public bool IsDone;
        public Action<LoadBundleJob> Done;
        public Action<Exception> Failed;
        public Action<int> OnProcess;

        public LoadBundleJob(string bundleName,string bundleVersion, long desiredFileSize = 0)
        {
            BundleName = bundleName;
             BundleVersion = bundleVersion;
            _desiredFileSize = desiredFileSize;
            // Example: the name commonatlas gives PersistentPath/commonatlas as the final file and
            // PersistentPath/_tmpcommonatlas as the temporary one.
            FilePath = BundlesManager.PersistentPath + '/' + BundleName;
            TmpFilePath = BundlesManager.PersistentPath + "/_tmp" + BundleName;
        }

        public long DownloadedBytes
        {
            get { return _downloaded; }
        }

        public void Start()
        {
            // A name that resolves outside PersistentPath fails before any request is sent.
            if (!IsInsideFolder(FilePath, BundlesManager.PersistentPath) || !IsInsideFolder(TmpFilePath, BundlesManager.PersistentPath))
            {
                if (Failed != null)
                {
                    Failed(new ArgumentException("Invalid bundle name: " + BundleName));
                }
                return;
            }
            // Example: a prefix P, version 12 and name commonatlas give the URL P12/commonatlas.
            var url = BuildInfo.Instance.BundleUrlWithPrefix + BundleVersion + '/' + BundleName;
            Log.Info(LogChannels.Loading, "Loading:" + url);
            _client = new WebClient();
            _client.DownloadProgressChanged += DownloadProgress;
            _client.DownloadFileCompleted += OnDone;
            var dest = TmpFilePath;
            var destUri = new Uri(url);
            // Returns at once; DownloadProgress and OnDone are called back as the transfer
            // advances and ends.
            _client.DownloadFileAsync(destUri,dest);
        }

        public void Abort()
        {
            if (_client != null)
            {
                _client.CancelAsync();
            }
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        private void DownloadProgress(object sender,DownloadProgressChangedEventArgs e)
        {
            _downloaded = e.BytesReceived;
            if (OnProcess != null)
            {
                // BundlesManager uses this call only to restart its idle timer.
                OnProcess((int)e.BytesReceived);
            }
        }

        private void OnDone(object sender, AsyncCompletedEventArgs e)
        {
            // Errors are reported before cancellation, and neither case touches the final file, so
            // an earlier good copy stays in place.
            if (e.Error != null)
            {
                if (Failed != null)
                {
                    Failed(e.Error);
                }
                return;
            }
            if (e.Cancelled)
            {
                if (Failed != null)
                {
                    Failed(new TimeoutException("Loading " + BundleName + " timed out"));
                }
                return;
            }
            if (_desiredFileSize > 0)
            {
                var file = new FileInfo(TmpFilePath);
                // On a mismatch the temporary file is left behind, and the next download of the
                // same name writes over it.
                if (file.Length != _desiredFileSize)
                {
                    if (Failed != null)
                    {
                        Failed(new FileSizeDiffersExcption(FilePath));
                    }
                    return;
                }
            }
            // File.Move fails when the destination exists, so the old copy is deleted first.
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            File.Move(TmpFilePath,FilePath);
            if (Done != null)
            {
                Done(this);
            }
        }

    }
}
