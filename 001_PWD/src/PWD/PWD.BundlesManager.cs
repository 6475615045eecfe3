/*
 * Brings the asset bundles in persistent storage up to the version the build asks for, and exposes
 * progress through Status, LoadedBytes and BytesToLoad. Process checks the network and the local
 * manifest, and downloads a new manifest when its version differs. CheckLoadedBundlesFileAndLoad
 * then chooses between one full zip and a queue of per-bundle jobs. Only one LoadBundleJob runs at
 * a time as ActiveJob, and each callback starts the next step, often deferred through
 * Scheduler.AddNextTurn. Failures raise a retry alert that calls Process again. A stopwatch
 * restarted on every progress report lets CheckTimeOut abort a stalled job.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PWD.UserInterface;
using WebClient = System.Net.WebClient;

namespace PWD
{
    public class BundlesManager
    {
        /// <summary>
        /// File name, under PersistentPath, of the record of bundles already downloaded and the
        /// versions they were fetched at.
        /// </summary>
        public const string LoadedBundlesManifest = "LoadedBundlesManifest";
        public const string BundlesManifestFilename = "BundlesInfo.xml";
        public const string MainBundlePackName = "all_bundles.zip";
        public const string AtlasName = "commonatlas";
        public const string AtlasSdName = "commonatlas_sd";

        /// <summary>
        /// Current phase, read each frame by BundlesManagerUi to choose its message and progress
        /// bar; each value is set as its step begins.
        /// </summary>
        public enum State
        {
            SyncyngVersion,
            DownloadingZip,
            UnpackingZip,
            SyncingAssets,
            LoadingAtlas
        }

        private readonly string _loadedInfoPath;

        /// <summary>
        /// Set when a download path completes; nothing in this class sets it back to false.
        /// </summary>
        public bool Finished;

        private BundleInfoCollection _bundleManifest;
        /// <summary>
        /// Per-bundle jobs waiting to run one after another; filled by CheckNewDeletedAndUpdated or
        /// QueueAllBundles and drained by ProcessQueue.
        /// </summary>
        private readonly Queue<LoadBundleJob> _queue = new Queue<LoadBundleJob>();
        private LoadedBundlesInfo _loadedManifest;

        public LoadBundleJob ActiveJob;

        /// <summary>
        /// Measures time since the active job last made progress; CheckTimeOut compares it against
        /// LoadBundleJob.TimeoutMs.
        /// </summary>
        public Stopwatch _timeoutStopWatch = new Stopwatch();

        /// <summary>
        /// Static so LoadBundleJob can build its file paths from it; it is assigned in the
        /// constructor, so jobs must be created after a manager exists.
        /// </summary>
        public static string PersistentPath;

        private string _desiredVersion;

        public BundlesManager()
        {
            Finished = false;
            PersistentPath = UnityEngine.Application.persistentDataPath;
            _loadedInfoPath = Path.Combine(PersistentPath,LoadedBundlesManifest);
        }

        public State Status;
        /// <summary>
        /// Set once LoadAtlas starts and never cleared here, so every later retry skips the version
        /// and manifest checks and goes straight back to LoadAtlas.
        /// </summary>
        private bool _atlasLoadingState;
        public long BytesToLoad;
        /// <summary>
        /// Bytes of jobs already completed in the current batch; the running job's partial count is
        /// added on top in LoadedBytes.
        /// </summary>
        private long _loadedBytes;

        public long LoadedBytes
        {
            // Example: finished bundles of 300 and 200 bytes plus 50 bytes received by the running
            // job report 550.
            get { return ActiveJob != null ? _loadedBytes + ActiveJob.DownloadedBytes : _loadedBytes; }
        }

        public long FilesInZip { get; private set; }
        public long FilesUnZiped { get; private set; }

        private bool IgnoreZip
        {
            // Stored in PlayerPrefs, so after one failed zip download the per-bundle path is used
            // across restarts; this class never sets the key back to 0.
            get { return UnityEngine.PlayerPrefs.GetInt("ignore_zip_download", 0) == 1; }
        }

        private void SetIgnoreZip()
        {
            UnityEngine.PlayerPrefs.SetInt("ignore_zip_download", 1);
        }


        /// <summary>
        /// Entry point and retry target; a null or empty bundlesVersion falls back to the build's
        /// configured bundle version.
        /// </summary>
        public void Process(string bundlesVersion = null)
        {
            Status = State.SyncyngVersion;
            // Check connection
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {
                ShowRetryWindow(TextManager.GetText("bundles_loading_error_connection"));
                return;
            }

            // If atlas, then just download
            if (_atlasLoadingState)
            {
                // A retry after the atlas step began resumes only the atlas download.
                LoadAtlas();
                return;
            }

            _desiredVersion = string.IsNullOrEmpty(bundlesVersion) ? BuildInfo.Instance.BundlesVersion : bundlesVersion;
            var collectionFile = Path.Combine(PersistentPath, BundlesManager.BundlesManifestFilename);
            // Check if contains Collection file
            if (!File.Exists(collectionFile))
            {
                DownloadManifestCheckDiffAndLoad();
            }
            else
            {
                // A cached manifest of the desired version is reused; any other version triggers a
                // download that LoadBundleJob writes over this same file name.
                _bundleManifest = BundleInfoCollection.Load(collectionFile);
                if (_bundleManifest.Version == _desiredVersion)
                {
				
                    Log.Info(LogChannels.Loading, "Collection file is ok. Checking loaded...");
                    CheckLoadedBundlesFileAndLoad();
                }
                else
                {
                    Log.Info(LogChannels.Loading,
                             string.Format("Collection file is out of date. Collection {0}/ Desired {1}",
                                           _bundleManifest.Version, _desiredVersion));
                    DownloadManifestCheckDiffAndLoad();
                }
            }
        }

        private void DownloadManifestCheckDiffAndLoad()
        {
            Log.Info(LogChannels.Loading,"DownloadManifestCheckDiffAndLoad");
            // Desired size 0 turns off LoadBundleJob's length check, because no size is known
            // before the manifest itself is read.
            ActiveJob = new LoadBundleJob(BundlesManifestFilename, _desiredVersion, 0);
            ActiveJob.Done = DowloadedManifest;
            ActiveJob.Failed = ManiefstLoadingFailed;
            ActiveJob.OnProcess = OnJobProgress;
            ActiveJob.Start();
        }

        private void DowloadedManifest(LoadBundleJob job)
        {
            Log.Info(LogChannels.Loading,"DowloadedManifest");
            ActiveJob = null;
            var collectionFile = Path.Combine(PersistentPath, BundlesManager.BundlesManifestFilename);
            try
            {
                _bundleManifest = BundleInfoCollection.Load(collectionFile);
            }
            catch (Exception ex)
            {
                // A manifest that fails to parse is deleted, so the next Process finds no file and
                // downloads it again instead of rereading the same bad copy.
                Log.Error(LogChannels.Loading, "Collection Serialization Failed:\n" + ex);
                File.Delete(collectionFile);
                ShowRetryWindow(TextManager.GetText("bundles_loading_error_connection"));
                return;
            }
            // The timer is halted because no job is active until the next step starts one.
            _timeoutStopWatch.Reset();
            _timeoutStopWatch.Stop();
            // Deferred to the next scheduler turn instead of running inside the download's
            // completion callback.
            Scheduler.AddNextTurn(CheckLoadedBundlesFileAndLoad);
        }

        private void ManiefstLoadingFailed(Exception ex)
        {
            Log.Error(LogChannels.Loading, "ManiefstLoadingFailed:\n" + ex);
            _timeoutStopWatch.Reset();
            _timeoutStopWatch.Stop();
            ShowRetryWindow(TextManager.GetText("bundles_loading_error_connection"));
        }

        private long GetRequiredSpaceForQueue()
        {
            long size = 0;
            foreach (var job in _queue)
            {
                // Every queued name comes from _bundleManifest, so GetBundle finds it and Size is
                // never read from null.
                size += _bundleManifest.GetBundle(job.BundleName).Size;
            }
            return size;
        }

        private bool CheckFreeDiskSpace(long spaceRequired)
        {
            var freeSpace = FSUtil.GetFreeStorageSpace();
            if (spaceRequired > freeSpace)
            {
                ShowRetryWindow(TextManager.ParseAndFormat("bundles_loading_error_space", FSUtil.ConvertBytesToMegabytes(freeSpace), FSUtil.ConvertBytesToMegabytes(spaceRequired)));
                return false;
            }
            return true;
        }

        private bool StartDonwload()
        {
            long requiredSize = GetRequiredSpaceForQueue();

            if (!CheckFreeDiskSpace(requiredSize))
            {
                // Clearing the queue on shortage makes the retry rebuild it from a fresh diff
                // instead of appending to leftover jobs.
                _queue.Clear();
                return false;
            }
            BytesToLoad = requiredSize;
            _loadedBytes = 0;
            _timeoutStopWatch.Reset();
            _timeoutStopWatch.Stop();
            _timeoutStopWatch.Start();
            if (_loadedManifest == null)
            {
                // Created empty when the per-bundle path runs with no loaded-bundles file, as when
                // QueueAllBundles follows a failed zip download.
                _loadedManifest = new LoadedBundlesInfo();
            }
            // This edit stays open across all queued jobs and is closed by ProcessQueue when the
            // queue empties, or by OnJobFailed.
            _loadedManifest.BeginEdit(_loadedInfoPath, true);
            ProcessQueue();
            return true;
        }

        private void CheckLoadedBundlesFileAndLoad()
        {
            Log.Info(LogChannels.Loading,"CheckLoadedBundlesFile");
            // LoadBundleJob moves a file to its final name only after a complete download, so a
            // zip here means unpacking is what remains, not downloading.
            var zipFileName = PersistentPath + '/' + MainBundlePackName;
            if (File.Exists(zipFileName))
            {
                //Intrerrupted while zip and no unziping
                Scheduler.AddNextTurn(UnZipAll);
            }
            else if (File.Exists(_loadedInfoPath))
            {
                _loadedManifest = LoadedBundlesInfo.Load(_loadedInfoPath);
                UnityEngine.Debug.Log(_loadedManifest.Bundles.Count);
                // Fills _queue with the bundles that are missing or out of date.
                CheckNewDeletedAndUpdated();
                if (_queue.Count > 0)
                {
                    // Half the bundle count rounded up: with 7 bundles, 7 - 3 = 4, so 4 or more
                    // queued bundles switch to the zip.
                    int zipThreshold = _bundleManifest.Bundles.Count - (_bundleManifest.Bundles.Count / 2);
                    UnityEngine.Debug.Log(_queue.Count + ":" + zipThreshold);
                    // An independent build takes the zip whenever anything is queued; once
                    // IgnoreZip is set, per-bundle jobs run either way.
                    if (_bundleManifest.IndependentBuild || _queue.Count >= zipThreshold)
                    {
                        if (!IgnoreZip)  
                        {
                            // The queue is dropped because the zip supplies every bundle and
                            // DeleteOldAndReloadZip wipes the folder first.
                            _queue.Clear();
                            DeleteOldAndReloadZip();
                        }
                        else
                        {
                            if (!StartDonwload())
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (!StartDonwload())
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // Nothing missing or stale, so neither a download nor the atlas step runs.
                    Finished = true;
                }
            }
            else
            {
                // No record of loaded bundles means nothing is known to be on disk, so every
                // bundle is fetched.
                if (IgnoreZip)
                {
                    QueueAllBundles();
                    if (!StartDonwload())
                    {
                        return;
                    }
                }
                else
                {
                    Scheduler.AddNextTurn(LoadAndUnzipBundles);   
                }
            }
        }

        public void DeleteOldAndReloadZip()
        {
            // GetFiles lists only the top level of PersistentPath; every file there except the
            // manifest is deleted, including the loaded-bundles record and any earlier zip.
            var files = Directory.GetFiles(PersistentPath);
            foreach (var file in files)
            {
                if (Path.GetFileName(file) == BundlesManifestFilename)
                    continue;

                File.Delete(file);
            }
            LoadAndUnzipBundles();
        }

        public void LoadAndUnzipBundles()
        {
            Status = State.DownloadingZip;
            Log.Info(LogChannels.Loading, "LoadAndUnzipBundles");
            // Space is checked for the zip plus every bundle's unpacked size together; for
            // example, a 200 MB zip and 350 MB of bundles need 550 MB free.
            var requiredSize = _bundleManifest.TotalSize()+_bundleManifest.ZipFileSize;
            var freeSize = FSUtil.GetFreeStorageSpace();
            if (requiredSize > freeSize)
            {
                ShowRetryWindow(TextManager.ParseAndFormat("bundles_loading_error_space",FSUtil.ConvertBytesToMegabytes(freeSize),FSUtil.ConvertBytesToMegabytes(requiredSize)));
                return;
            }
            // Progress in this step counts only the zip's bytes.
            BytesToLoad = _bundleManifest.ZipFileSize;
            _loadedBytes = 0;
            _timeoutStopWatch.Reset();
            _timeoutStopWatch.Stop();
            _timeoutStopWatch.Start();
            // Passing ZipFileSize makes LoadBundleJob reject a download of any other length.
            ActiveJob = new LoadBundleJob(MainBundlePackName, _desiredVersion, _bundleManifest.ZipFileSize);
            ActiveJob.Done = ZipDownloadDone;
            ActiveJob.Failed = ZipDownloadFailed;
            ActiveJob.OnProcess = OnJobProgress;
            ActiveJob.Start();
        }

        public void ZipDownloadDone(LoadBundleJob job)
        {
            Log.Info(LogChannels.Loading, "ZipDownloadDone");
            _timeoutStopWatch.Stop();
            ActiveJob = null;
            UnZipAll();
        }

        private void ZipDownloadFailed(Exception ex)
        {
            _timeoutStopWatch.Stop();
            Log.Error(LogChannels.Loading, "ZipDownloadFailed:\n" + ex);
            Scheduler.AddNextTurn(() =>
            {
                // With IgnoreZip set, the retry downloads bundles one by one instead of trying the
                // zip again.
                SetIgnoreZip();
                ShowRetryWindow(TextManager.GetText("bundles_loading_error_connection"));
            });
        }

        private void UnZipAll()
        {
            Status = State.UnpackingZip;
            Log.Info(LogChannels.Loading, "UnZipAll");
            Action func = UnZipAllAsync;
            // BeginInvoke runs the delegate asynchronously, so this returns before any unpacking
            // work happens.
            func.BeginInvoke(null, null);
        }

        private void UnZipAllAsync()
        {
            throw new Exception("ICSharpCode.SharpZipLib was removed");
        }

        private void UnZipDone()
        {
            Log.Info(LogChannels.Loading, "UnZipDone");

            Scheduler.AddNextTurn(LoadAtlas);  
        }

        private void UnZipFailed(Exception ex)
        {
            Log.Error(LogChannels.Loading, "UnZipFailed:\n" + ex);
            ShowRetryWindow(TextManager.GetText("bundles_loading_error_connection"));
        }

        private void LoadAtlas()
        {
            _atlasLoadingState = true;
            string atlasName = GetAtlasName();
            var atlasInfo = _bundleManifest.GetBundle(atlasName);
            // The atlas name must be in the manifest, because its Size and ActualRevision are read
            // without a null check.
            var requiredSize = atlasInfo.Size;
            var freeSize = FSUtil.GetFreeStorageSpace();
            if (requiredSize > freeSize)
            {
                ShowRetryWindow(TextManager.ParseAndFormat("bundles_loading_error_space", FSUtil.ConvertBytesToMegabytes(freeSize), FSUtil.ConvertBytesToMegabytes(requiredSize)));
                return;
            }
            ActiveJob = new LoadBundleJob(atlasInfo.Name, atlasInfo.ActualRevision, atlasInfo.Size);
            // The job is newly created, so += leaves these as its only Done and Failed handlers.
            ActiveJob.Done += AtlasDownloadDone;
            ActiveJob.Failed += AtlasDownloadFailed;
            ActiveJob.OnProcess = OnJobProgress;
            BytesToLoad = requiredSize;
            _loadedBytes = 0;
            _timeoutStopWatch.Reset();
            _timeoutStopWatch.Stop();
            _timeoutStopWatch.Start();
            Status = State.LoadingAtlas;
            ActiveJob.Start();
        }

        public void AtlasDownloadDone(LoadBundleJob job)
        {
            Log.Info(LogChannels.Loading, "Atlas loading done");
            _loadedManifest.BeginEdit(_loadedInfoPath, true);
            // Recording the atlas lets a later CheckNewDeletedAndUpdated treat it as current
            // instead of queueing it again.
            _loadedManifest.AddAndWriteBundle(job.BundleName,job.BundleVersion);
            _loadedManifest.EndEdit();
            _timeoutStopWatch.Stop();
            ActiveJob = null;
            Finished = true;
        }

        private void AtlasDownloadFailed(Exception ex)
        {
            _timeoutStopWatch.Stop();
            Log.Error(LogChannels.Loading, "Atlas loading failed:\n" + ex);
            ShowRetryWindow(TextManager.GetText("bundles_loading_error_connection"));
        }

        private string GetAtlasName()
        {
            // Example: with UseSD on and a screen 1080 pixels high the SD atlas is chosen; at 1440
            // pixels, or with UseSD off, the full atlas is chosen.
            if (AtlasDataManager.UseSD)
            {
                if (UnityEngine.Screen.height <= 1280)
                {
                    return AtlasSdName;
                }
                return AtlasName;
            }
            return AtlasName;
        }
        private string GetIgnoreAtlasName()
        {
            // Always returns the atlas GetAtlasName does not choose, so the unused resolution is
            // left out of downloads.
            if (AtlasDataManager.UseSD)
            {
                if (UnityEngine.Screen.height <= 1280)
                {
                    return AtlasName;
                }
                return AtlasSdName;
            }
            return AtlasSdName;
        }

        //Removed bundles already downloaded that are not in the collection anymore.
        private void CheckNewDeletedAndUpdated()
        {
            // Besides pruning, this queues every bundle that is missing from the loaded record or
            // recorded under a different revision, and saves the record only when an entry
            // changed.
            Log.Info(LogChannels.Loading, "CheckNewDeletedAndUpdated");
            bool rewriteFlag = false;
            var removeList = new List<LoadedBundle>();
            foreach (var bundle in _loadedManifest.Bundles)
            {
                if (!_bundleManifest.HasBundle(bundle.Name))
                {
                    removeList.Add(bundle);
                }
            }
            foreach (var remove in removeList)
            {
                Log.Info(LogChannels.Loading,"Deleting old bundle: " + remove.Name);
                var oldBundlePath = Path.Combine(PersistentPath, remove.Name);
                // A recorded name that resolves outside PersistentPath is still dropped from the
                // record, but no file is deleted for it.
                if (IsInsideFolder(oldBundlePath, PersistentPath))
                {
                    File.Delete(oldBundlePath);
                }
                _loadedManifest.Bundles.Remove(remove);
                rewriteFlag = true;
            }
            string ignoreAtlasName = GetIgnoreAtlasName();
            foreach (var bundleInfo in _bundleManifest.Bundles)
            {
                var loaded = _loadedManifest.GetBundle(bundleInfo.Name);
                // The unused atlas is skipped only when it is missing; if it was recorded earlier
                // under another revision, the else branch still queues it.
                if (loaded == null && bundleInfo.Name != ignoreAtlasName)
                {
                    Log.Info(LogChannels.Loading, "Need download: " + bundleInfo.Name);
                    _queue.Enqueue(new LoadBundleJob(bundleInfo.Name, bundleInfo.ActualRevision, bundleInfo.Size));
                }
                else
                {
                    if (loaded != null && loaded.Version != bundleInfo.ActualRevision)
                    {
                        Log.Info(LogChannels.Loading, "Version mismatch: " + bundleInfo.Name);
                        _queue.Enqueue(new LoadBundleJob(bundleInfo.Name, bundleInfo.ActualRevision, bundleInfo.Size));
                        // The stale entry is removed now, so if its download fails the next diff
                        // sees the bundle as missing and queues it again.
                        _loadedManifest.RemoveBundle(loaded.Name);
                        rewriteFlag = true;
                    }
                }
            }
            if (rewriteFlag)
            {
                _loadedManifest.SaveNow(_loadedInfoPath);
            }
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            // Appending a separator stops a sibling such as /data/app2 from matching the root
            // /data/app; GetFullPath also resolves .. segments, so a name like ../x ends up
            // outside and fails.
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        private void QueueAllBundles()
        {
            string ignoreAtlasName = GetIgnoreAtlasName();
            foreach (var bundleInfo in _bundleManifest.Bundles)
            {
                if (bundleInfo.Name != ignoreAtlasName)
                {
                    Log.Info(LogChannels.Loading,"Need download: " + bundleInfo.Name);
                    _queue.Enqueue(new LoadBundleJob(bundleInfo.Name,bundleInfo.ActualRevision,bundleInfo.Size));   
                }
            }
        }

        private void ProcessQueue()
        {
            // Jobs run strictly one at a time, because each OnJobDone calls back here for the next
            // one.
            Status = State.SyncingAssets;
            if (_queue.Count == 0) // queue empty - all bundles loaded
            {
                _timeoutStopWatch.Stop();
                ActiveJob = null;
                _loadedManifest.EndEdit();
                Finished = true;
                return;
            }
            ActiveJob = _queue.Dequeue();
            ActiveJob.Done = OnJobDone;
            ActiveJob.Failed = OnJobFailed;
            ActiveJob.OnProcess = OnJobProgress;
            ActiveJob.Start();
        }

        private void OnJobDone(LoadBundleJob job)
        {
            // Adds the finished job's final byte count; until this point LoadedBytes was reporting
            // those bytes through ActiveJob.
            _loadedBytes += job.DownloadedBytes;
            _loadedManifest.AddAndWriteBundle(job.BundleName, job.BundleVersion);
            // Restarts the idle timer for the next job.
            _timeoutStopWatch.Reset();
            _timeoutStopWatch.Start();
            ProcessQueue();
        }

        private void OnJobFailed(Exception ex)
        {
            Log.Error(LogChannels.Loading, "JobFailed:\n" + ex);
            // Closes the edit and drops the rest of the queue; the retry rebuilds the queue by
            // diffing against the loaded-bundles record.
            _loadedManifest.EndEdit();
            ShowRetryWindow(TextManager.GetText("bundles_loading_error_connection"));
            _timeoutStopWatch.Reset();
            _timeoutStopWatch.Stop();
            _queue.Clear();
        }

        private void OnJobProgress(int progress)
        {
            // Any progress event restarts the idle timer, whatever its byte count.
            _timeoutStopWatch.Reset();
            _timeoutStopWatch.Start();
        }

        /// <summary>
        /// In some reasons WebClient may not send any messages. We need to abort operation manually if no progress.
        /// </summary>
        public void CheckTimeOut()
        {
            // Nothing is timed while no job is running, for example during unpacking.
            if (ActiveJob == null)
            {
                return;
            }
            // With TimeoutMs at 10000, a job that reports nothing for more than 10 seconds is
            // cancelled; the job then passes a TimeoutException to Failed, which shows the retry
            // alert.
            if (_timeoutStopWatch.ElapsedMilliseconds > LoadBundleJob.TimeoutMs)
            {
                ActiveJob.Abort();
                ActiveJob = null;
            }
        }

        private void Retry()
        {
            Process(_desiredVersion);
        }

        private void ShowRetryWindow(string msg)
        {
            // The alert is deferred to the next scheduler turn, and its button calls Retry, which
            // runs Process with the same version.
            Scheduler.AddNextTurn(() => { NativeWindows.ShowAlert(TextManager.GetText("bundles_loading_error_title"), msg, TextManager.GetText("bundles_loading_error_button"), Retry); });
        }


    }
}
