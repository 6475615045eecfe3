/*
 * Buffers timestamped error lines in memory and appends them to a per-session log file in a
 * BotStat folder under the persistent data path. The constructor first prunes old logs so that,
 * with the new file, at most maxFilesCount remain, and then opens a fresh file. The caller must
 * drive Update with elapsed time so that the buffer is flushed every writeDelay seconds. PushError
 * only touches the buffer, so nothing reaches disk until the timer expires or Dispose writes the
 * remainder and closes the writer.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class BotStatistic : IDisposable
{
    private int _maxFilesCount;
    private float _writeDelay;
    private float _timer;
    private string _fullPath;
    private string _currentPath;

    private StreamWriter _fileWriter;
    private StringBuilder _bufferBuilder;

    /// <summary>
    /// Defaults: keep up to five log files and flush about every two seconds.
    /// </summary>
    public BotStatistic() : this(5, 2.0f) { }

    public BotStatistic(int maxFilesCount, float writeDelay)
    {
        _maxFilesCount = maxFilesCount;
        _writeDelay = writeDelay;

        _bufferBuilder = new StringBuilder(10000);

        _fullPath = Path.Combine(Application.persistentDataPath, "BotStat");
        RemoveOldFiles();
        CreateNewFile();
    }

    public void Dispose()
    {
        WriteFile();
        CloseFile();
    }

    public void PushError(string error)
    {
        string date = DateTime.UtcNow.ToString("MM.dd.yy-HH:mm:ss");
        _bufferBuilder.AppendLine(string.Format("[{0}] {1}", date, error));
    }

    public void Update(float deltaTime)
    {
        // _timer starts at zero, so the first Update with a positive deltaTime flushes at once;
        // after that a flush happens each time the accumulated time passes _writeDelay.
        _timer -= deltaTime;
        if (_timer < 0f)
        {
            _timer = _writeDelay;
            WriteFile();
        }
    }

    private void WriteFile()
    {
        if (_bufferBuilder != null && _bufferBuilder.Length > 0)
        {
            string toWrite = _bufferBuilder.ToString();
            if (_fileWriter != null)
            {
                _fileWriter.Write(toWrite);
                _fileWriter.Flush();
            }

            // The buffer is emptied even when no writer is open, so text pushed then is dropped
            // rather than kept for later.
            _bufferBuilder.Remove(0, _bufferBuilder.Length);
        }
    }

    private void CloseFile()
    {
        if (_fileWriter != null)
        {
            _fileWriter.Flush();
            _fileWriter.Close();
            _fileWriter.Dispose();
            _fileWriter = null;
        }
    }

    private void RemoveOldFiles()
    {
        if (Directory.Exists(_fullPath))
        {
            var files = Directory.GetFiles(_fullPath);
            int count = files.Length;
            if (count > 0 && count >= _maxFilesCount)
            {      
                // Files is not sorted already
                Array.Sort(files, new LogFilesCreationTimeComparer());        
                // Example: with 5 files and _maxFilesCount 5, this deletes 5 - 5 + 1 = 1 file,
                // leaving room for the one CreateNewFile adds; which files go depends on the
                // comparer's sort order.
                for (int i = 0; i < count - _maxFilesCount + 1; ++i)
                {
                    File.Delete(files[i]);
                }
            }
        }
    }

    private void CreateNewFile()
    {
        CloseFile();
        if (!Directory.Exists(_fullPath))
        {
            Directory.CreateDirectory(_fullPath);
        }

        string fileName = string.Format("BOT_{0}.log", DateTime.UtcNow.ToString("MM.dd.yy_HH.mm.ss"));
        _currentPath = Path.Combine(_fullPath, fileName);
        Debug.Log("Bot statistic file path: " + _currentPath);
        // AppendText creates the file or, if a log with the same second-resolution name already
        // exists, appends to it.
        _fileWriter = File.AppendText(_currentPath);
    }

}
