/*
 * Records which content bundles and versions have been loaded, as lines of the form name:version
 * in a text file. Load rebuilds the list from such a file, and FillCache then indexes the list by
 * name so that lookups and removals go through the dictionary. SaveNow rewrites the whole file
 * from memory. An edit session instead appends one line per added bundle: BeginEdit must open the
 * writer before AddAndWriteBundle, and EndEdit closes it.
 */
#region Imports

using System.Collections.Generic;
using System.IO;
using PWD;

#endregion

namespace PWD
{
  public class LoadedBundlesInfo
  {
    #region Unity serialized fields

    #endregion

    #region Inner and Anonymous classes, Enums, Delegates
    #endregion

    #region Global public Static(Shared) fields

    #endregion

    #region Global public fields

    #endregion

    #region Sub-Classes
    #endregion

    #region Public Properties
    public List<LoadedBundle> Bundles
    {
      get { return _bundles; }
    }
    #endregion 

    #region Private Properties
    #endregion

    #region Global static Functions - Public and Private

    /// <summary>
    /// Peek returns -1 at end of stream, which stops the loop. A line without ':' makes l[1] throw,
    /// and any text after a second ':' is dropped.
    /// </summary>
    public static LoadedBundlesInfo Load(string path)
    {
      var result = new LoadedBundlesInfo();
      using(var reader = new StreamReader(path))
      while (reader.Peek() > 0)
      {
        string line = reader.ReadLine();
        string[] l = line.Split(':');
        result._bundles.Add(
          new LoadedBundle()
          {
            Name = l[0],
            Version = l[1]
          });
      }

      result.FillCache();
      return result;
    }

    /// <summary>
    /// Dictionary.Add throws if two lines share a name, so names must be unique in the file.
    /// </summary>
    private void FillCache()
    {
      foreach (LoadedBundle bundle in _bundles)
      {
        _cache.Add(bundle.Name, bundle);
      }
    }

    public void SaveNow(string path)
    {
      using (var stream = new StreamWriter(path))
      {
        foreach (LoadedBundle bundle in _bundles)
        {
          stream.WriteLine(bundle.Name + ":" + bundle.Version);
        }
      }
    }

    /// <summary>
    /// With append false the file is truncated at once, so only bundles added during this session
    /// remain unless SaveNow runs later.
    /// </summary>
    public void BeginEdit(string path, bool append)
    {
      _wStream = new StreamWriter(path, append);
    }

    /// <summary>
    /// Calling this without a prior BeginEdit throws, because _wStream is null.
    /// </summary>
    public void EndEdit()
    {
      _wStream.Flush();
      _wStream.Close();
      _wStream = null;
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Flushing after each line keeps bundles written so far on disk even if EndEdit never runs. A
    /// name already present makes _cache.Add throw.
    /// </summary>
    public void AddAndWriteBundle(string bundleName, string version)
    {
      var bundle = new LoadedBundle()
      {
        Name = bundleName,
        Version = version
      };

      _bundles.Add(bundle);
      _cache.Add(bundle.Name, bundle);

      if (_wStream != null)
      {
        _wStream.WriteLine(bundleName + ":" + version);
        _wStream.Flush();
      }
    }

    public bool HasBundle(string bundleName)
    {
      return _cache.ContainsKey(bundleName);
    }

    public LoadedBundle GetBundle(string bundleName)
    {
      if (!_cache.ContainsKey(bundleName))
      {
        return null;
      }
      return _cache[bundleName];
    }

    /// <summary>
    /// Changes memory only; the file keeps the line until SaveNow rewrites it.
    /// </summary>
    public void RemoveBundle(string bundleName)
    {
      LoadedBundle l = GetBundle(bundleName);
      if (l == null)
      {
        return;
      }

      _cache.Remove(l.Name);
      _bundles.Remove(l);
    }
    #endregion

    #region Private Functions
    #endregion

    private StreamWriter _wStream;
    private List<LoadedBundle> _bundles = new List<LoadedBundle>();
    private Dictionary<string, LoadedBundle> _cache = new Dictionary<string, LoadedBundle>();
  }
}
