/*
 * Loads one named Unity object per job: from an asset bundle fetched with WWW (a local file URL or
 * an http/https address), from a bundle file read into memory, or from Resources. Each job's Start
 * launches a coroutine on _loaderData.UnityObject that advances State step by step and, after
 * every step, checks for an error or an unload request. A clean run ends at Done, reports JobDone
 * to _loaderData and hands Result to every queued callback. Unload releases whatever the job still
 * holds and reports JobUnloaded. LoaderJobProxy picks the job class from the item name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using nv;
using BELVANEX;

#pragma warning disable 414
namespace PWD
{
    /// <summary>
    /// The jobs here step through Created, LoadingFromFile, GettingBundle, CreatingAsset and Done,
    /// in that order; LoaderJobRuntimeRes goes from Created straight to Done. A job that fails
    /// keeps the state of the step that failed, and one unloaded while loading ends at Done.
    /// </summary>
    public enum JobState
    {
        Created,
        PendingLoadingFromFile,
        LoadingFromFile,
        PendingGettingBundle,
        GettingBundle,
        PendingCreatingAsset,
        CreatingAsset,
        Done,
    };

    /// <summary>
    /// Holds what every job shares: its name, state, error text, result and the callbacks waiting
    /// for it. Each subclass supplies Start, which must end by setting Done and calling
    /// ExecuteCallbacks, and supplies the unload methods.
    /// </summary>
    public abstract class LoaderJob<T> : ILoaderJob where T : UnityEngine.Object
    {
        public JobState State { get; protected set; }
        public string Name { get; private set; }
        public string Error { get; protected set; }
        public T Result { get; protected set; }
        public virtual bool IsAsset { get { return true; } }
        protected virtual string FilePath
        {
            get
            {
                string filepath = BuildInfo.Instance.BundlesIncluded ? Path.Combine(Application.streamingAssetsPath, Name.ToLower()) : Path.Combine(Application.persistentDataPath, Name.ToLower());
                if (Application.platform != RuntimePlatform.Android || !BuildInfo.Instance.BundlesIncluded)
                {
                    filepath = "file://" + filepath;
                }
                return filepath;
            }
        }

        protected readonly LoaderData _loaderData;
        /// <summary>
        /// Listeners waiting for Result; the list is cleared after each run, so no callback is
        /// called twice.
        /// </summary>
        protected readonly List<Action<T>> _callbacks = new List<Action<T>>();
        /// <summary>
        /// Set by UnloadNow. A load in progress checks it between steps and unloads instead of
        /// finishing; CancelUnload clears it, which only helps before the next check.
        /// </summary>
        protected bool MarkedToUnload;

        public abstract void Start();
        protected abstract void Unload();
        public abstract void UnloadNow();

        /// <summary>
        /// The job starts in Created with an empty Error and a null Result; AddCallback ignores a
        /// null callback.
        /// </summary>
        protected LoaderJob(string itemName, Action<T> callback, LoaderData loaderData)
        {
            _loaderData = loaderData;
            Name = itemName;
            Result = null;
            Error = String.Empty;
            State = JobState.Created;

            AddCallback(callback);
        }

        public virtual void CancelUnload()
        {
            MarkedToUnload = false;
        }

        /// <summary>
        /// Queues the callback or, when the job is already Done, runs it at once together with any
        /// still queued. A job that finished by being unloaded is also Done, so a late callback
        /// then receives a null Result.
        /// </summary>
        public void AddCallback(Action<T> callback)
        {
            if (callback != null)
            {
                _callbacks.Add(callback);
            }

            if (State == JobState.Done)
            {
                ExecuteCallbacks();
            }
        }

        /// <summary>
        /// Removing a callback that is not queued does nothing.
        /// </summary>
        public void RemoveCallback(Action<T> callback)
        {
            _callbacks.Remove(callback);
        }

        /// <summary>
        /// Calls each callback with the same Result, then empties the list. Callbacks must not add
        /// or remove callbacks on this job while they run: the list is walked with foreach, and
        /// changing a List&lt;T&gt; during that throws InvalidOperationException.
        /// </summary>
        protected void ExecuteCallbacks()
        {
            foreach (var callback in _callbacks)
            {
                callback(Result);
            }
            _callbacks.Clear();
        }
    }

    /// <summary>
    /// Job for items named by an http or https URL. It downloads with WWW and yields either a
    /// Texture2D built straight from the response (when T is Texture2D) or the bundle entry whose
    /// name is the item name itself.
    /// </summary>
    public class LoaderJobHttp<T> : LoaderJob<T> where T : UnityEngine.Object
    {
        /// <summary>
        /// _www exists only for the download; _bundle or _texture keeps the loaded data until the
        /// asset is made or the job is unloaded.
        /// </summary>
        private WWW _www;
        private AssetBundle _bundle;
        private Texture2D _texture;

        private readonly TimerAndNotes _notes;

        public LoaderJobHttp(string itemName, Action<T> callback, LoaderData loaderData)
            : base(itemName, callback, loaderData)
        {
            _notes = new TimerAndNotes();
        }


        /// <summary>
        /// The item name is already the URL, so it is used unchanged.
        /// </summary>
        protected override string FilePath
        {
            get { return Name; }
        }

        /// <summary>
        /// Textures come straight from the download rather than from a bundle, so they do not count
        /// as assets.
        /// </summary>
        public override bool IsAsset
        {
            get { return (typeof(T) != typeof(UnityEngine.Texture2D)); }
        }

        public override void Start()
        {
            _notes.AddNote("Start Loading: "  + Name);
                     
            _loaderData.UnityObject.StartCoroutine(LoadingCoroutine());
        }

        /// <summary>
        /// Runs the three steps in order, each between a _notes Reset and a FixAndReset tagged with
        /// the State name, so the dump lists one entry per step. After each step
        /// HadErrorsOnNeedUnload may end the coroutine; only a clean run reaches Done, JobDone and
        /// the callbacks, with JobDone reported before the callbacks run.
        /// </summary>
        public IEnumerator LoadingCoroutine()
        {
            _notes.Start();
            State = JobState.LoadingFromFile;

            // Waits for the nested download coroutine, including all its restarts, before Error is
            // read.
            yield return _loaderData.UnityObject.StartCoroutine(LoadWWW());

            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            _notes.Reset();
            State = JobState.GettingBundle;
            LoadBundle();
            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            _notes.Reset();
            State = JobState.CreatingAsset;
            LoadAssetNow();
            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            State = JobState.Done;
            _notes.Dump(LogChannels.Assets);
            _loaderData.JobDone(this);
            ExecuteCallbacks();
        }

        /// <summary>
        /// Repeats the download until one request finishes without interruption. It first waits out
        /// any pause; if the loader pauses while a request is in flight, that request is disposed
        /// and the outer loop starts a fresh one once the pause ends. There is no time limit here.
        /// On exit _www holds the finished request, and its error becomes Error.
        /// </summary>
        private IEnumerator LoadWWW()
        {
            bool exit = false;
                      
            while (!exit)
            {
                // Assumes this pass will finish; a reset below sets exit back to false.
                exit = true;
                while (Loader.IsPaused)
                {
                    yield return null;
                }
                _www = new WWW(FilePath);
                Log.Info(LogChannels.Assets, "Create WWW " );
                while (!_www.isDone)
                {
                    if (Loader.IsPaused)
                    {
                        _www.Dispose();
                        _www = null;
                        exit = false;
                        Log.Info(LogChannels.Assets, "Reset WWW " );
                        break;
                    }
                    yield return null;
                }
               
            }
            Log.Info(LogChannels.Assets, "End WWW " );
            Error = _www.error;
        }

        /// <summary>
        /// Depending on T, takes either a non-readable texture (no CPU copy kept) or an asset
        /// bundle from the finished download, then disposes the WWW; the texture or bundle stays
        /// alive in its field.
        /// </summary>
        private void LoadBundle()
        {
            if (typeof(T) == typeof(UnityEngine.Texture2D))
            {
                _texture = _www.textureNonReadable;
                if (_texture == null)
                {
                    Error = "_texture == null";
                }
            }
            else
            {
                _bundle = _www.assetBundle;
                if (_bundle == null)
                {
                    Error = "_bundle == null";
                }
            }
            _www.Dispose();
            _www = null;
        }

        /// <summary>
        /// For a bundle, loads the entry named Name with its sub-assets and takes the first object;
        /// if that is not a T, Result stays null and Error is set. Unload(false) then releases the
        /// bundle but keeps the objects loaded from it, so Result survives. For a texture, Result
        /// is the downloaded texture.
        /// </summary>
        private void LoadAssetNow()
        {
            if (typeof(T) != typeof(UnityEngine.Texture2D))
            {
                UnityEngine.Object [] assets = _bundle.LoadAssetWithSubAssets(Name);
                if (assets != null && assets.Length > 0)
                {
                    Result = assets[0] as T;
                }

                if (Result == null)
                {
                    Error = "The result of async load is null";
                }

                _bundle.Unload(false);
            }
            else 
            {
                Result = _texture as T;
                if (Result == null)
                {
                    Error = "The result of async load is null";
                }
            }
        }

        /// <summary>
        /// Runs after every step and returns true when the coroutine must stop. An error wins over
        /// an unload request: the notes are logged, held data released and State left at the failed
        /// step, so callbacks never run and AddCallback keeps queuing. An unload request releases
        /// data and only then sets Done, so Unload still sees an unfinished state and reports
        /// JobDone exactly once.
        /// </summary>
        private bool HadErrorsOnNeedUnload()
        {
            if (!string.IsNullOrEmpty(Error))
            {
                _notes.AddNote(string.Format("Loading asset failed with error:\n{0}", Error));
                _notes.Dump(LogChannels.Assets);
                Unload();
                return true;
            }
            if (MarkedToUnload)
            {
                _notes.AddNote("Unloaded during load");
                _notes.Dump(LogChannels.Assets);
                Unload();
                State = JobState.Done;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Releases everything still held: Unload(true) on a bundle also destroys the objects
        /// loaded from it, and the texture is destroyed at once. JobDone is sent only for a job
        /// that never reached Done, because a finished job has already sent it; JobUnloaded is
        /// always sent.
        /// </summary>
        protected override void Unload()
        {
            if (_bundle != null)
            {
                _bundle.Unload(true);
                _bundle = null;
            }

            if (_texture != null)
            {
                UnityEngine.Object.DestroyImmediate(_texture);
                _texture = null;
            }

            if (_www != null)
            {
                _www.Dispose();
                _www = null;
            }

            Result = null;

            if (State != JobState.Done)
            {
                _loaderData.JobDone(this);
            }

            _loaderData.JobUnloaded(this);
        }

        /// <summary>
        /// Always records the request. A Done job unloads at once; a job still loading is unloaded
        /// by its coroutine at the next check. Example: called during the download, the flag is
        /// seen after LoadWWW returns, and the job ends at Done with a null Result.
        /// </summary>
        public override void UnloadNow()
        {
            MarkedToUnload = true;
            if (State == JobState.Done)
            {            
                Log.Info(LogChannels.Assets, string.Format("Unloading Asset {0}", Name));
                Unload();
            }
        }
    }

    public static class LoaderJobProxy
    {
        private static int _maxAciveJobs = 1;
        public static bool IsHttp(string itemName)
        {
            return (!string.IsNullOrEmpty(itemName) && (itemName.StartsWith("http://") || itemName.StartsWith("https://")));
        }

        /// <summary>
        /// URLs get a download job; any other name gets a bundle job that loads its asset
        /// synchronously once the bundle is in.
        /// </summary>
        public static LoaderJob<T> CreateJob<T>(string itemName, Action<T> callback, LoaderData loaderData) where T : UnityEngine.Object
        {
            if (IsHttp(itemName))
            {
                return new LoaderJobHttp<T>(itemName, callback, loaderData);
            }
            return new LoaderJobRuntime<T>(itemName, callback, loaderData);
        }

        /// <summary>
        /// Makes the same choice, except that non-URL names load the asset with an async request;
        /// URL items still use LoaderJobHttp.
        /// </summary>
        public static LoaderJob<T> CreateJobAsyncAsset<T>(string itemName, Action<T> callback, LoaderData loaderData) where T : UnityEngine.Object
        {
            if (IsHttp(itemName))
            {
                return new LoaderJobHttp<T>(itemName, callback, loaderData);
            }
            return new LoaderJobRuntimeAsyncAsset<T>(itemName, callback, loaderData);
        }
		
		/// <summary>
		/// Returns int.MaxValue in the editor outside play mode and otherwise the stored value,
		/// which starts at 1. The setter always stores the value, but in the editor outside play
		/// mode the getter ignores it.
		/// </summary>
		public static int MaxActiveJobs
        {
            get
            {
                if (Application.isEditor && !Application.isPlaying)
                {
                    return int.MaxValue;
                }
                return _maxAciveJobs;
            }
            set { _maxAciveJobs = value; }
        }
    }


    /// <summary>
    /// Loads a bundle through WWW from the local URL built by the base FilePath, then takes the
    /// named asset from it synchronously.
    /// </summary>
    public class LoaderJobRuntime<T> : LoaderJob<T> where T : UnityEngine.Object
    {
        private WWW _www;
        private AssetBundle _bundle;

        private readonly TimerAndNotes _notes;

        public LoaderJobRuntime(string itemName, Action<T> callback, LoaderData loaderData)
            : base(itemName, callback, loaderData)
        {
            _notes = new TimerAndNotes();
        }

        public override void Start()
        {
            _notes.AddNote("Start Loading: " + Name);

            _loaderData.UnityObject.StartCoroutine(LoadingCoroutine());
        }

        public IEnumerator LoadingCoroutine()
        {
            _notes.Start();
            State = JobState.LoadingFromFile;

            yield return _loaderData.UnityObject.StartCoroutine(LoadWWW());

            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            _notes.Reset();
            State = JobState.GettingBundle;
            LoadBundle();
            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            _notes.Reset();
            State = JobState.CreatingAsset;
            LoadAssetNow();

            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            State = JobState.Done;
            _notes.Dump(LogChannels.Assets);
            _loaderData.JobDone(this);
            ExecuteCallbacks();
        }

        /// <summary>
        /// Unlike the http job, this checks for a pause only before a request starts; once running,
        /// a request is restarted only when it has not finished within 30000 ms. Example: a read
        /// still pending at 30001 ms is disposed, and a new request starts with a fresh stopwatch
        /// after any pause ends.
        /// </summary>
        private IEnumerator LoadWWW()
        {


            bool exit = false;
            
            while(!exit)
            {
                exit = true;
                while (Loader.IsPaused)
                {
                    yield return null;
                }
                System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                _www = new WWW(FilePath);
                Log.Info(LogChannels.Assets, "Create WWW " + FilePath);
                while (!_www.isDone)
                {
                    if (sw.ElapsedMilliseconds > 30000)
                    {
                        _www.Dispose();
                        _www = null;
                        exit = false;
                        Log.Info(LogChannels.Assets, "Reset WWW " + FilePath + " timeout : " + sw.ElapsedMilliseconds );
                        break;
                    }
                    yield return null;
                }
             

            }
            Log.Info(LogChannels.Assets, "End WWW " + FilePath);
            Error = _www.error;
        }

        /// <summary>
        /// The bundle outlives the disposed WWW; it is released by LoadAssetNow or by Unload.
        /// </summary>
        private void LoadBundle()
        {
            _bundle = _www.assetBundle;
            if (_bundle == null)
            {
                Error = "_bundle == null";
            }
            _www.Dispose();
            _www = null;
        }

        /// <summary>
        /// Takes the first object of the named entry as Result, then calls Unload(false) so the
        /// bundle is released while Result stays alive.
        /// </summary>
        private void LoadAssetNow()
        {
            UnityEngine.Object [] assets = _bundle.LoadAssetWithSubAssets(Name);
            if (assets != null && assets.Length > 0)
            {
                Result = assets[0] as T;
            }

            if (Result == null)
            {
                Error = "The result of async load is null";
            }

            _bundle.Unload(false);
        }

        /// <summary>
        /// Follows the same rules as the http job, but a failure is logged through DumpAsError.
        /// </summary>
        private bool HadErrorsOnNeedUnload()
        {
            if (!string.IsNullOrEmpty(Error))
            {
                _notes.AddNote(string.Format("Loading asset failed with error:\n{0}", Error));
                _notes.DumpAsError(LogChannels.Assets);
                Unload();
                return true;
            }
            if (MarkedToUnload)
            {
                _notes.AddNote("Unloaded during load");
                _notes.Dump(LogChannels.Assets);
                Unload();
                State = JobState.Done;
                return true;
            }
            return false;
        }

        protected override void Unload()
        {
            if (_bundle != null)
            {
                _bundle.Unload(true);
                _bundle = null;
            }

            if (_www != null)
            {
                _www.Dispose();
                _www = null;
            }
            
            Result = null;
            if (State != JobState.Done)
            {
                _loaderData.JobDone(this);
            }

            _loaderData.JobUnloaded(this);
        }

        public override void UnloadNow()
        {
            MarkedToUnload = true;
            if (State == JobState.Done)
            {
                Log.Info(LogChannels.Assets, string.Format("Unloading Asset {0}", Name));
                Unload();
            }
        }
    }


    /// <summary>
    /// Downloads the same way as LoaderJobRuntime, but takes the asset with an async request spread
    /// over frames. The bundle stays loaded, so Unload's Unload(true) later destroys it together
    /// with Result.
    /// </summary>
    public class LoaderJobRuntimeAsyncAsset<T> : LoaderJob<T> where T : UnityEngine.Object
    {
        private WWW _www;
        private AssetBundle _bundle;

        private readonly TimerAndNotes _notes;

        public LoaderJobRuntimeAsyncAsset(string itemName, Action<T> callback, LoaderData loaderData)
            : base(itemName, callback, loaderData)
        {
            _notes = new TimerAndNotes();
        }

        public override void Start()
        {
            _notes.AddNote("Start Loading: " + Name);

            _loaderData.UnityObject.StartCoroutine(LoadingCoroutine());
        }

        /// <summary>
        /// Each step is also named to UpdateStateManager before it starts.
        /// </summary>
        public IEnumerator LoadingCoroutine()
        {
            _notes.Start();
            State = JobState.LoadingFromFile;
            UpdateStateManager.StartState("LoadWWW");
            yield return _loaderData.UnityObject.StartCoroutine(LoadWWW());

            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            _notes.Reset();
            State = JobState.GettingBundle;
            UpdateStateManager.StartState("LoadBundle");
            LoadBundle();
            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            _notes.Reset();
            State = JobState.CreatingAsset;
            UpdateStateManager.StartState("LoadAsset");
            yield return _loaderData.UnityObject.StartCoroutine(LoadAsset());

            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            State = JobState.Done;
            _notes.Dump(LogChannels.Assets);
            UpdateStateManager.StartState("JobDone");
            _loaderData.JobDone(this);
            ExecuteCallbacks();
        }

        private IEnumerator LoadWWW()
        {                       
            bool exit = false;
                      
            while (!exit)
            {
                exit = true;
                while (Loader.IsPaused)
                {
                    yield return null;
                }
                System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                _www = new WWW(FilePath);
                Log.Info(LogChannels.Assets, "Create WWW " + FilePath);
                while (!_www.isDone)
                {
                    if (sw.ElapsedMilliseconds > 30000)
                    {
                        _www.Dispose();
                        _www = null;
                        exit = false;
                        Log.Info(LogChannels.Assets, "Reset WWW " + FilePath + " timeout : " + sw.ElapsedMilliseconds);
                        break;
                    }
                    yield return null;
                }
                
            }
            Log.Info(LogChannels.Assets, "End WWW " + FilePath );
            Error = _www.error;
        }

        private void LoadBundle()
        {
            _bundle = _www.assetBundle;
            if (_bundle == null)
            {
                Error = "_bundle == null";
            }
            _www.Dispose();
            _www = null;
        }

        /// <summary>
        /// asyncOp.asset is the request's main object; if it is not a T, Result is null and Error
        /// is set. The bundle is not unloaded here, so Result stays tied to it until Unload.
        /// </summary>
        private IEnumerator LoadAsset()
        {
            AssetBundleRequest asyncOp = _bundle.LoadAssetWithSubAssetsAsync(Name);
            yield return asyncOp;

            Result = asyncOp.asset as T;
            if (Result == null)
            {
                Error = "The result of async load is null";
            }
        }

        private void LoadAssetNow()
        {
            UnityEngine.Object [] assets = _bundle.LoadAssetWithSubAssets(Name);
            if (assets != null && assets.Length > 0)
            {
                Result = assets[0] as T;
            }

            if (Result == null)
            {
                Error = "The result of async load is null";
            }

            _bundle.Unload(false);
        }

        private bool HadErrorsOnNeedUnload()
        {
            if (!string.IsNullOrEmpty(Error))
            {
                _notes.AddNote(string.Format("Loading asset failed with error:\n{0}", Error));
                _notes.DumpAsError(LogChannels.Assets);
                Unload();
                return true;
            }
            if (MarkedToUnload)
            {
                _notes.AddNote("Unloaded during load");
                _notes.Dump(LogChannels.Assets);
                Unload();
                State = JobState.Done;
                return true;
            }
            return false;
        }

        protected override void Unload()
        {
            if (_bundle != null)
            {
                _bundle.Unload(true);
                _bundle = null;
            }

            if (_www != null)
            {
                _www.Dispose();
                _www = null;
            }
            
            Result = null;
            if (State != JobState.Done)
            {
                _loaderData.JobDone(this);
            }

            _loaderData.JobUnloaded(this);
        }

        public override void UnloadNow()
        {
            MarkedToUnload = true;
            if (State == JobState.Done)
            {
                Log.Info(LogChannels.Assets, string.Format("Unloading Asset {0}", Name));
                Unload();
            }
        }
    }

    /// <summary>
    /// Reads the bundle bytes from streaming assets with plain file IO, builds the bundle from
    /// memory asynchronously, then loads the asset asynchronously.
    /// </summary>
    public class LoaderJobRuntimeFromFile<T> : LoaderJob<T> where T : UnityEngine.Object
    {
        private AssetBundle _bundle;

        private readonly TimerAndNotes _notes;

        public LoaderJobRuntimeFromFile(string itemName, Action<T> callback, LoaderData loaderData)
            : base(itemName, callback, loaderData)
        {
            _notes = new TimerAndNotes();
        }
        protected override string FilePath
        {
            get
            {
                return System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, Name.ToLower());
            }
        }

        public override void Start()
        {
            _notes.AddNote("Start Loading: " + Name);

            _loaderData.UnityObject.StartCoroutine(LoadingCoroutine());
        }

        public IEnumerator LoadingCoroutine()
        {
            _notes.Start();
            State = JobState.LoadingFromFile;
            UpdateStateManager.StartState("LoadFromFile");
            
            // Reads the whole file synchronously within the current frame; a missing or unreadable
            // file sets Error.
            byte []  bytes = null;
            try
            {
                bytes = System.IO.File.ReadAllBytes(FilePath);
            }
            catch (Exception e)
            {
                Error = e.Message;
            }

            _notes.FixAndReset(string.Format("{0}", State));
            // A read error or an unload request stops the job here.
            if (HadErrorsOnNeedUnload()) yield break;

            _notes.Reset();

            State = JobState.GettingBundle;
            UpdateStateManager.StartState("CreateFromMemory");
            // Builds the bundle from the bytes over several frames; bytes that do not form a
            // bundle leave assetBundle null, which becomes an error.
            AssetBundleCreateRequest assetBundleCreateRequest = AssetBundle.LoadFromMemoryAsync(bytes);
            yield return assetBundleCreateRequest;
            _bundle = assetBundleCreateRequest.assetBundle;
            if (_bundle == null)
            {
                Error = "_bundle == null";
            }

            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            _notes.Reset();
            State = JobState.CreatingAsset;
            UpdateStateManager.StartState("LoadAsset");
            yield return _loaderData.UnityObject.StartCoroutine(LoadAsset());

            _notes.FixAndReset(string.Format("{0}", State));
            if (HadErrorsOnNeedUnload()) yield break;

            State = JobState.Done;
            _notes.Dump(LogChannels.Assets);
            UpdateStateManager.StartState("JobDone");
            _loaderData.JobDone(this);
            ExecuteCallbacks();
        }

        /// <summary>
        /// If the main object of the request is not a T, Result is null and Error is set; the
        /// bundle stays loaded until Unload.
        /// </summary>
        private IEnumerator LoadAsset()
        {
            AssetBundleRequest asyncOp = _bundle.LoadAssetWithSubAssetsAsync(Name);
            yield return asyncOp;

            Result = asyncOp.asset as T;
            if (Result == null)
            {
                Error = "The result of async load is null";
            }
        }

        private void LoadAssetNow()
        {
            UnityEngine.Object [] assets = _bundle.LoadAssetWithSubAssets(Name);
            if (assets != null && assets.Length > 0)
            {
                Result = assets[0] as T;
            }

            if (Result == null)
            {
                Error = "The result of async load is null";
            }

            _bundle.Unload(false);
        }

        private bool HadErrorsOnNeedUnload()
        {
            if (!string.IsNullOrEmpty(Error))
            {
                _notes.AddNote(string.Format("Loading asset failed with error:\n{0}", Error));
                _notes.DumpAsError(LogChannels.Assets);
                Unload();
                return true;
            }
            if (MarkedToUnload)
            {
                _notes.AddNote("Unloaded during load");
                _notes.Dump(LogChannels.Assets);
                Unload();
                State = JobState.Done;
                return true;
            }
            return false;
        }

        protected override void Unload()
        {
            if (_bundle != null)
            {
                _bundle.Unload(true);
                _bundle = null;
            }
            Result = null;
            if (State != JobState.Done)
            {
                _loaderData.JobDone(this);
            }

            _loaderData.JobUnloaded(this);
        }

        public override void UnloadNow()
        {
            MarkedToUnload = true;
            if (State == JobState.Done)
            {
                Log.Info(LogChannels.Assets, string.Format("Unloading Asset {0}", Name));
                Unload();
            }
        }
    }

    /// <summary>
    /// Loads from Resources under Bundles/ with no bundle to manage, and does not check for unload
    /// requests while loading.
    /// </summary>
    public class LoaderJobRuntimeRes<T> : LoaderJob<T> where T : UnityEngine.Object
    {
        private readonly TimerAndNotes _notes;

        public LoaderJobRuntimeRes(string itemName, Action<T> callback, LoaderData loaderData)
            : base(itemName, callback, loaderData)
        {
            _notes = new TimerAndNotes();
        }
        

        public override void Start()
        {
            _notes.AddNote("Start Loading: " + Name);

            _loaderData.UnityObject.StartCoroutine(LoadingCoroutine());
        }

        public IEnumerator LoadingCoroutine()
        {
            // Path.Combine keeps the single slash, so Name "ui/menu" becomes "Bundles/ui/menu";
            // only objects of type T are matched.
            ResourceRequest request = Resources.LoadAsync(Path.Combine("Bundles/", Name), typeof (T));
            yield return request;

            // A missing asset is only logged: Error stays empty and Result null, and the job still
            // finishes and calls back with null.
            if (request.asset != null)
            {
                Result = request.asset as T;
            }
            else
            {
                Debug.LogError("Error Loading Asset: " + Name);
            }
            // Completion is reported only when a JobDone handler is set, and before State becomes
            // Done.
            if (_loaderData.JobDone != null)    
            {
                _loaderData.JobDone(this);
            }
            State = JobState.Done;
            ExecuteCallbacks();
        }


        /// <summary>
        /// Only drops the reference; the object from Resources is not destroyed.
        /// </summary>
        protected override void Unload()
        {
            Result = null;
            if (State != JobState.Done)
            {
                _loaderData.JobDone(this);
            }

            _loaderData.JobUnloaded(this);
        }

        public override void UnloadNow()
        {
            MarkedToUnload = true;
            if (State == JobState.Done)
            {
                Log.Info(LogChannels.Assets, string.Format("Unloading Asset {0}", Name));
                Unload();
            }
        }
    }
}
