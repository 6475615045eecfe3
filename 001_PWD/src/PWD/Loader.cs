/*
 * Queues asset load jobs by item name and runs at most LoaderJobProxy.MaxActiveJobs of them at
 * once. A second request for a name already known reuses the same job, so the asset is shared. The
 * request also cancels any pending unload and adds its callback. Jobs report back through the
 * LoaderData delegates: DoneJob frees a slot and starts the next queued job, and UnloadedJob drops
 * the job so that a later request creates a new one. For example, with a limit of 2, a third Load
 * only queues its job until one of the first two calls DoneJob.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace PWD
{
  public class Loader
  {
    #region Unity serialized fields
    #endregion

    #region Inner and Anonymous classes, Enums, Delegates
    #endregion

    #region Global public Static(Shared) fields
    public static bool IsPaused;
    #endregion

    #region Global public fields
    #endregion

    #region Sub-Classes
    #endregion

    #region Public Properties
    #endregion

    #region Private Properties
    #endregion

    #region Global static Functions - Public and Private
    #endregion

    #region Public Functions

    /// <summary>
    /// Passes the completion and unload handlers to every job through a single shared LoaderData.
    /// </summary>
    public Loader(MonoBehaviour unityObject)
    {
      _loaderData = new LoaderData
      {
        JobDone = DoneJob,
        JobUnloaded = UnloadedJob,
        UnityObject = unityObject
      };
    }

    /// <summary>
    /// A new job is cached before it starts, so repeat requests made while it waits or runs find
    /// it.
    /// </summary>
    public LoaderJob<T> Load<T>(string itemName, Action<T> action = null) where T : Object
    {
      if (string.IsNullOrEmpty(itemName))
      {
        return null;
      }

      if (_jobCache.ContainsKey(itemName))
      {
        LoaderJob<T> job0 = Get<T>(itemName);
        job0.CancelUnload();
        job0.AddCallback(action);
        return job0;
      }

      LoaderJob<T> job = LoaderJobProxy.CreateJob(itemName, action, _loaderData);
      _jobCache.Add(itemName, job);
      _jobsQueue.Add(job);
      TryLoadNext();
      return job;
    }

    /// <summary>
    /// Same flow as Load, but the job comes from CreateJobAsyncAsset.
    /// </summary>
    public LoaderJob<T> LoadAsyncAsset<T>(string itemName, Action<T> action = null) where T : Object
    {
      if (string.IsNullOrEmpty(itemName))
      {
        return null;
      }

      if (_jobCache.ContainsKey(itemName))
      {
        LoaderJob<T> job0 = Get<T>(itemName);
        job0.CancelUnload();
        job0.AddCallback(action);
        return job0;
      }

      LoaderJob<T> job = LoaderJobProxy.CreateJobAsyncAsset(itemName, action, _loaderData);
      _jobCache.Add(itemName, job);
      _jobsQueue.Add(job);
      TryLoadNext();
      return job;
    }

    /// <summary>
    /// Only asks the job to unload. It leaves the cache and queue until the job calls UnloadedJob.
    /// </summary>
    public void Unload(string itemName)
    {
      if (!_jobCache.ContainsKey(itemName))
      {
        return;
      }

      ILoaderJob job = _jobCache[itemName];
      job.UnloadNow();
    }

    /// <summary>
    /// The as cast yields null when the cached job was created for a different T.
    /// </summary>
    public LoaderJob<T> Get<T>(string itemName) where T : Object
    {
      if (string.IsNullOrEmpty(itemName))
      {
        return null;
      }

      if (!_jobCache.ContainsKey(itemName))
      {
        return null;
      }

      return _jobCache[itemName] as LoaderJob<T>;
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Starts at most one job per call. Further queued jobs start one at a time as DoneJob calls
    /// arrive. Jobs run in the order they were queued.
    /// </summary>
    private void TryLoadNext()
    {
      if (_activeJobsCount >= LoaderJobProxy.MaxActiveJobs)
      {
        return;
      }

      if (_jobsQueue.Count == 0)
      {
        return;
      }

      ILoaderJob job = _jobsQueue.First();
      _activeJobsCount++;
      _jobsQueue.Remove(job);
      job.Start();
    }

    private void DoneJob(ILoaderJob job)
    {
      _activeJobsCount--;
      TryLoadNext();
    }

    /// <summary>
    /// Removing the job from the queue prevents a job that never started from being started after
    /// it was unloaded.
    /// </summary>
    private void UnloadedJob(ILoaderJob job)
    {
      _jobsQueue.Remove(job);
      _jobCache.Remove(job.Name);
      TryLoadNext();
    }

    public void RemoveCallback<T>(string name, Action<T> action) where T : UnityEngine.Object
    {
      LoaderJob<T> job = Get<T>(name);
      if (job == null)
      {
        return;
      }
      job.RemoveCallback(action);
    }

    /// <summary>
    /// Logs every cached item name, each followed by "; ".
    /// </summary>
    public void DumpCache()
    {
      string cacheToString = string.Empty;
      foreach (KeyValuePair<string,ILoaderJob> pair in _jobCache)
      {
        cacheToString += pair.Key + "; ";
      }
      Log.Info(LogChannels.DefaultLoaderLog, cacheToString);
    }

    #endregion
    
    #region Константы

    #endregion
    private readonly LoaderData _loaderData;
    private int _activeJobsCount = 0;

    #region События

    #endregion

    #region Зависимости

    #endregion

    private readonly Dictionary<string, ILoaderJob> _jobCache = new Dictionary<string,ILoaderJob>();
    private readonly List<ILoaderJob> _jobsQueue = new List<ILoaderJob>();


    #region Вложенные типы
    #endregion
  }
}
