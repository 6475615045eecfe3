/*
 * Implements a file-backed logger for a Unity app. Each record gets a timestamp, channel and
 * level, is appended to an in-memory StringBuilder buffer, and is echoed to the Unity console when
 * its channel is enabled; Update or Flush later writes the buffer to a per-session file under
 * persistentDataPath/Logs. Initialize must run before any logging call: it prunes old files, opens
 * a new one, restores the channel mask from PlayerPrefs and hooks Unity's own log messages. Quit
 * flushes, closes and saves the mask. The send methods copy log files, and optionally a
 * screenshot, into a ToSend folder and hand them to MailSender, which mails them asynchronously
 * over SMTP and reports the result through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A 64-bit flag set where each primary member owns one distinct bit from 0 to 62. Members from Ui
/// onward are aliases that share a primary bit, so at runtime they cannot be told apart, and
/// formatting such a value may print any of the names that share its bit.
/// </summary>
[Flags]
public enum LogChannels : long
{
    /// <summary>
    /// With None, IsSetLogChannel always returns true, because any mask ANDed with zero equals
    /// zero.
    /// </summary>
    None                = 0,
    Session             = 1 << 0,
    Purchases           = 1 << 1,
    Server              = 1 << 2,
    Profile             = 1 << 3,
    UI                  = 1 << 4,
    Unity               = 1 << 5,
    Client              = 1 << 6,
    Streaming           = 1 << 7,
    Bot                 = 1 << 8,
    Localization        = 1 << 9,
    Kontagent           = 1 << 10,
    Resources           = 1 << 11,
    Generator           = 1 << 12,
    PushNotifications   = 1 << 13,
    Monetization        = 1 << 14,
    /// <summary>
    /// Shifts from here on use a long 1. With an int, 1 &lt;&lt; 31 would be negative and widen to
    /// a value with every upper bit set, and 1 &lt;&lt; 32 would wrap around to 1.
    /// </summary>
    Core                = 1L << 15,
    Web                 = 1L << 16,
    Sync                = 1L << 17,
    Assets              = 1L << 18,
    Offers              = 1L << 19,
    Loading             = 1L << 20,
    Supersonic          = 1L << 21,
    Currency            = 1L << 22,
    Social              = 1L << 23,
    General             = 1L << 24,
    Metagame            = 1L << 25,
    Network             = 1L << 26,
    PremiumShop         = 1L << 27,
    AppsFlyer           = 1L << 28,
    Audio               = 1L << 29,
    Ballance            = 1L << 30,
    Cabins              = 1L << 31,
    Config              = 1L << 32,
    Contexts            = 1L << 33,
    Diagnostics         = 1L << 34,
    Drop                = 1L << 35,
    ENTITY              = 1L << 36,
    Facebook            = 1L << 37,
    Files               = 1L << 38,
    FirebaseController  = 1L << 39,
    GMEvent             = 1L << 40,
    GName               = 1L << 41,
    Game                = 1L << 42,
    Map                 = 1L << 43,
    Missions            = 1L << 44,
    Pirates             = 1L << 45,
    Platform            = 1L << 46,
    Quavifen            = 1L << 47,
    RandomShop          = 1L << 48,
    SOCOMMONDATA        = 1L << 49,
    SOMODEL             = 1L << 50,
    Save                = 1L << 51,
    SessionGenerator    = 1L << 52,
    Shop                = 1L << 53,
    StaticData          = 1L << 54,
    Tasks               = 1L << 55,
    Templates           = 1L << 56,
    Tutorial            = 1L << 57,
    User                = 1L << 58,
    cards               = 1L << 59,
    simulation          = 1L << 60,
    ProfileData         = 1L << 61,
    IAP                 = 1L << 62,
    Ui                  = UI,
    GUI                 = UI,
    Ngui                = UI,
    UserInterface       = UI,
    SOUI                = UI,
    TasksWindow         = UI,
    Dialog              = UI,
    Desktop             = UI,
    core                = Core,
    Systems             = Core,
    Push                = PushNotifications,
    PlayerProfile       = Profile,
    Player              = Profile,
    GMEvents            = GMEvent,
    Gm                  = GMEvent,
    Unspecified         = General,
    Error               = General,
    Common              = General,
    DefaultLoaderLog    = Loading,
    Gameplay            = Game,
    Editor              = Unity,
    Online              = Network,
    Performance         = Diagnostics,

    /// <summary>
    /// long.MaxValue sets bits 0 through 62 and leaves the sign bit clear, which covers every bit
    /// defined above.
    /// </summary>
    All                 = long.MaxValue,
}

/// <summary>
/// Orders file paths by File.GetCreationTime in local time, ascending, so after Array.Sort the
/// oldest file is first and the newest is last. The four fields are only scratch storage for the
/// last comparison. An element that is not a string throws InvalidCastException.
/// </summary>
public class LogFilesCreationTimeComparer : IComparer
{
    private string xString;
    private string yString;
    private DateTime xDateTime;
    private DateTime yDateTime;

    public int Compare(object x, object y)
    {
        xString     = (String)x;
        yString     = (String)y;

        xDateTime   = File.GetCreationTime(xString);
        yDateTime   = File.GetCreationTime(yString);

        return xDateTime.CompareTo(yDateTime);
    }
}

public static class Log
{
    #region Static Properties

    /// <summary>
    /// Включить/выключить вывод логов каналов в Unity консоль
    /// </summary>
    private static LogChannels _logChannels = LogChannels.All;

    /// <summary>
    /// Set by Initialize and cleared by Quit. Update only runs its timed flush while this is true;
    /// the logging methods do not check it.
    /// </summary>
    private static bool _isInitialized = false;
    /// <summary>
    /// Seconds between automatic flushes. _timer counts down from this value in Update.
    /// </summary>
    private static float _flushDeltaTime = 2.0f;
    private static float _timer;
    /// <summary>
    /// Limits used by RemoveOldLogFiles, both replaced by the arguments to Initialize.
    /// </summary>
    private static int _maxLogFilesCount = 5;
    private static int _maxLogFilesLifetimeDays = 3;

    private const string LogFilePrefix = "PWD_";
    private const string LogFileExtension = ".log";
    /// <summary>
    /// Uses dots and an underscore instead of slashes and colons so the timestamp is legal in a
    /// file name. Because it only goes down to whole seconds, two sessions started in the same
    /// second produce the same name.
    /// </summary>
    private const string FileNameDatePattern = "MM.dd.yyyy_HH.mm.ss";
    private const string HeaderDatePattern = "MM/dd/yyyy HH:mm:ss";
    /// <summary>
    /// Records carry only the day of month and time, with no month or year. The session header
    /// supplies the full start date.
    /// </summary>
    private const string RecordDatePattern = "dd-HH:mm:ss";

    private const string StartSymbol = "[";
    private const string EndSymbol = "]";
    private const string StartMessageSymbol = "#";
    private const string Separator = " ";

    private const string ScreenshotFileName = "Screenshot.png";
    private const string LogChannelKey = "Log_LogChannels";
    /// <summary>
    /// When true, every send method first captures the screen and includes the PNG among the
    /// attachments.
    /// </summary>
    public static bool CreateScreenshotOnSend = false;
    public static readonly LogChannels AllWithoutMask = LogChannels.All;

    /// <summary>
    /// Holds the header and every record since the last flush. It is null until Initialize, so any
    /// logging call made before then throws NullReferenceException.
    /// </summary>
    private static System.Text.StringBuilder _bufferBuilder;
    private static string _bufferString;
    private static string _fullLogFilePath;
    private static string _fullScreenshotFilePath;
    private static string _fullToSendFilesPath;
    private static string _currentFullLogFileName;

    /// <summary>
    /// Null before Initialize, after Quit, or when every open attempt in CreateNewLogFile failed.
    /// In those cases FlushBufferToFile writes nothing.
    /// </summary>
    private static StreamWriter _fileWriter;

    #endregion Static Properties

    #region Events

    /// <summary>
    /// Raised from ToUnityConsole for every record made through Info, Warning, Error, Exception and
    /// Assert, before the channel mask is checked. Messages captured from Unity's own log through
    /// HandleLogCallback do not raise it.
    /// </summary>
    public static event Action<LogType, LogChannels, string> Callback;
    
    #endregion Events

    #region Public Static Methods

    /// <summary>
    /// Инициализация логгера. Необходимо вызывать при старте приложения.
    /// </summary>
    public static void Initialize(int maxLogFilesCount = 5, int maxLogFilesLifetimeDays = 3)
    {
        // Repeated calls do nothing, so the file and the event subscription are only set up once
        // per Initialize/Quit cycle.
        if (!_isInitialized)
        {
            _maxLogFilesCount       = maxLogFilesCount;
            _maxLogFilesLifetimeDays= maxLogFilesLifetimeDays;

            _bufferBuilder          = new System.Text.StringBuilder(10000);
            _fullLogFilePath        = Application.persistentDataPath + "/Logs/";
            _fullScreenshotFilePath = Application.persistentDataPath + "/Screenshot/" + ScreenshotFileName;
            _fullToSendFilesPath    = Application.persistentDataPath + "/ToSend/";

            // Pruning runs before the new file is created, so the new file is never counted or
            // deleted, and the count limit leaves room for it.
            RemoveOldLogFiles();
            CreateNewLogFile();

            LoadSettings();
            // From here on, every message Unity logs, including this class's own Debug calls,
            // reaches HandleLogCallback. The path message logged in CreateNewLogFile comes before
            // this subscription, so it is not captured.
            Application.logMessageReceived += HandleLogCallback;
            _timer = _flushDeltaTime;

            _isInitialized = true;
        }
    }

    /// <summary>
    /// Необходимо вызывать перед выходом из приложения.
    /// </summary>
    public static void Quit()
    {
        // Flush must come before CloseFile, or the buffered records would never reach the file.
        // Resetting the flag lets a later Initialize start a new file. The buffer survives Quit,
        // so logging calls still append to it.
        if (_isInitialized)
        {
            Flush();
            CloseFile();
            SaveSettings();

            Application.logMessageReceived -= HandleLogCallback;
            _isInitialized = false;
        }
    }

    /// <summary>
    /// Необходимо вызывать для автоматического сохранения буфера с логами в файл.
    /// </summary>
    /// <param name="deltaTime">Время в секундах</param>
    public static void Update(float deltaTime)
    {
        // With the 2-second interval at 60 fps (deltaTime about 0.0167), the timer drops below
        // zero after about 120 frames. A value of exactly zero does not flush. One call flushes at
        // most once, however large deltaTime is.
        if (_isInitialized)
        {
            _timer -= deltaTime;

            if (_timer < 0f)
            {
                _timer = _flushDeltaTime;
                Flush();
            }
        }
    }

    /// <summary>
    /// Copies the current screen into an RGB24 texture of screen size, encodes it as PNG and
    /// destroys the texture. It then writes the PNG to the Screenshot folder, overwriting the
    /// previous capture.
    /// </summary>
    private static void CreateScreenshot()
    {
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();
        UnityEngine.Object.Destroy(tex);

		string FullDirectoryName = Path.GetDirectoryName(_fullScreenshotFilePath);
        if (!Directory.Exists(FullDirectoryName))
        {
            Directory.CreateDirectory(FullDirectoryName);
        }

        File.WriteAllBytes(_fullScreenshotFilePath, bytes);
    }

    /// <summary>
    /// Creates the ToSend folder when needed and copies with overwrite, so a resend replaces an
    /// earlier copy of the same name. A missing source is skipped silently; callers check the
    /// destination afterwards.
    /// </summary>
    private static void CopyFileToSend(string sourceFileName, string destinationFileName)
    {
        if (!Directory.Exists(_fullToSendFilesPath))
        {
            Directory.CreateDirectory(_fullToSendFilesPath);
        }

        if (File.Exists(sourceFileName))
        {
            File.Copy(sourceFileName, destinationFileName, true);
        }
    }

    /// <summary>
    /// Flushes first so the copied file holds every record buffered so far. It attaches the
    /// optional screenshot and a copy of the current session's log file, and reports false through
    /// callback when nothing could be attached or the Logs folder is missing.
    /// </summary>
    public static void SendCurrentLogByMail(string subject, string body, Action<bool> callback = null)
    {
        Flush();

        string screenshootFileName = null;

        if (CreateScreenshotOnSend)
        {
            CreateScreenshot();
        
            screenshootFileName = _fullToSendFilesPath + ScreenshotFileName;
            CopyFileToSend(_fullScreenshotFilePath, screenshootFileName);
        }

        string logFileName = _fullToSendFilesPath + Path.GetFileName(_currentFullLogFileName);
        CopyFileToSend(_currentFullLogFileName, logFileName);

        if (Directory.Exists(_fullLogFilePath))
        {
            List<string> filesList = new List<string>();

            if (screenshootFileName != null && File.Exists(screenshootFileName))
            {
                filesList.Add(screenshootFileName);
            }

            if (File.Exists(logFileName))
            {
                filesList.Add(logFileName);
            }

            string[] AttachFilePathes = filesList.ToArray();

            if (AttachFilePathes.Length == 0)
            {
                Debug.LogError("Log.SendAllLogsByMail(). Log files by path: \"" + _fullLogFilePath + "\" not found");
                callback?.Invoke(false);
                return;
            }

            // Null subject or body is replaced with this method's own defaults. An empty string is
            // passed through, and MailSender replaces it with its own defaults.
            MailSender.SendMail(
                subject != null ? subject : "[FENBENIX RED] - ingame logger. Current log files.",
                body != null ? body : "All log files in attachment.",
                AttachFilePathes,
                callback);
        }
        else
        {
            callback?.Invoke(false);
        }
    }

    /// <summary>
    /// Sends the second-newest file in Logs by creation time, which is normally the file from the
    /// session before this one. With fewer than two files it reports false.
    /// </summary>
    public static void SendPreviousLogByMail(string subject, string body, Action<bool> callback)
    {
        Flush();

        string screenshootFileName = null;
        
        if (CreateScreenshotOnSend)
        {
            CreateScreenshot();

            screenshootFileName = _fullToSendFilesPath + ScreenshotFileName;
            CopyFileToSend(_fullScreenshotFilePath, screenshootFileName);
        }

        if (Directory.Exists(_fullLogFilePath))
        {
            string[] dirFiles = Directory.GetFiles(_fullLogFilePath);

            int filesCount = dirFiles.Length;
            if (filesCount < 2)
            {
                Debug.LogError("Have no previous log file.");
                callback?.Invoke(false);
                return;
            }

            // Sorting is oldest first. For example, with three files the newest sits at index 2,
            // so index filesCount - 2 = 1 picks the one before it.
            Array.Sort(dirFiles, new LogFilesCreationTimeComparer());

            string sourceFileName = dirFiles[filesCount - 2];
            string destinationFileName = _fullToSendFilesPath + Path.GetFileName(sourceFileName);
            CopyFileToSend(sourceFileName, destinationFileName);

            List<string> filesList = new List<string>();
            if (screenshootFileName != null && File.Exists(screenshootFileName))
            {
                filesList.Add(screenshootFileName);
            }

            if (File.Exists(destinationFileName))
            {
                filesList.Add(destinationFileName);
            }

            // Unlike the other send methods, this one does not check for an empty attachment list,
            // so the mail can go out without attachments.
            MailSender.SendMail(
                subject != null ? subject : "[FENBENIX RED] - ingame logger. Previous log file.",
                body != null ? body : "Previous log file in attachment.",
                filesList.ToArray(),
                callback);
        }
        else
        {
            callback?.Invoke(false);
        }
    }

    /// <summary>
    /// Copies every file in Logs into ToSend and then attaches everything found in ToSend. That
    /// includes the screenshot and any file left there by an earlier send, since nothing in this
    /// class empties that folder.
    /// </summary>
    public static void SendAllLogsByMail(string subject, string body, Action<bool> callback)
    {
        Flush();

        if (CreateScreenshotOnSend)
        {
            CreateScreenshot();

            // The screenshot path is not kept here; the directory listing below picks the file up.
            string screenshootFileName = _fullToSendFilesPath + ScreenshotFileName;
            CopyFileToSend(_fullScreenshotFilePath, screenshootFileName);
        }

        if (Directory.Exists(_fullLogFilePath))
        {
            string[] dirFiles = Directory.GetFiles(_fullLogFilePath);
            
            if (dirFiles.Length == 0)
            {
                Debug.LogError("Log.SendAllLogsByMail(). Log files by path: \"" + _fullLogFilePath + "\" not found");
                callback?.Invoke(false);
                return;
            }

            int dirFilesCount = dirFiles.Length;
            for (int i = 0; i < dirFilesCount; ++i)
            {
                string sourceFileName = dirFiles[i];
                string destFileName = _fullToSendFilesPath + Path.GetFileName(sourceFileName);
                CopyFileToSend(sourceFileName, destFileName);
            }

            string[] AttachFilePathes = Directory.GetFiles(_fullToSendFilesPath);
            
            if (AttachFilePathes.Length == 0)
            {
                Debug.LogError("Log.SendAllLogsByMail(). Log files by path: \"" + _fullToSendFilesPath + "\" not found");
                callback?.Invoke(false);
                return;
            }

            MailSender.SendMail(
                subject != null ? subject : "[FENBENIX RED] - ingame logger. All log files.",
                body != null ? body : "All log files in attachment.",
                AttachFilePathes,
                callback);
        }
        else
        {
            callback?.Invoke(false);
        }
    }

    #region LogChannels

    /// <summary>
    /// When the key is absent or its value does not parse as a long, the mask keeps its current
    /// value, which is All on first start.
    /// </summary>
    private static void LoadSettings()
    {
        long channels;
        if (long.TryParse(PlayerPrefs.GetString(LogChannelKey), out channels))
        {
            _logChannels = (LogChannels)channels;
        }
    }

    /// <summary>
    /// The mask is stored as a decimal string because PlayerPrefs has no 64-bit integer setter.
    /// Save writes the preferences to storage immediately.
    /// </summary>
    public static void SaveSettings()
    {
        PlayerPrefs.SetString(LogChannelKey, ((long)_logChannels).ToString());
        PlayerPrefs.Save();
    }

    #endregion LogChannels

    #region File

    /// <summary>
    /// Runs two passes. First it deletes every file whose UTC creation time is more than
    /// _maxLogFilesLifetimeDays old; with 3, a file 3.5 days old goes and one exactly 3.0 days old
    /// stays. Then it trims by count. The count pass works from the listing taken before the age
    /// pass.
    /// </summary>
    private static void RemoveOldLogFiles()
    {
        if (Directory.Exists(_fullLogFilePath))
        {
            string[] dirFiles = Directory.GetFiles(_fullLogFilePath);

            int filesCount = dirFiles.Length;
            if (filesCount > 0)
            {
                foreach (var file in dirFiles)
                {
                    double daysLifetime = (DateTime.UtcNow - File.GetCreationTimeUtc(file)).TotalDays;
                    bool needDelete     = daysLifetime > _maxLogFilesLifetimeDays;

                    if (needDelete)
                    {
                        File.Delete(file);
                    }
                }

                if (filesCount >= _maxLogFilesCount)
                {
                    Array.Sort(dirFiles, new LogFilesCreationTimeComparer());
                    // Deletes the oldest filesCount - max + 1 files. For example, with a limit of
                    // 5 and 7 files, the 3 oldest go, leaving 4, and the new file makes 5.
                    for (int i = 0; i < filesCount - _maxLogFilesCount + 1; i++)
                    {
                        File.Delete(dirFiles[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes any open writer, then tries up to 20 names. Each attempt recomputes the timestamp;
    /// from the second attempt on it appends "_1", "_2" and so on after the .log extension.
    /// AppendText opens an existing file for appending, so only an I/O error such as a file held
    /// open moves on to the next attempt.
    /// </summary>
    private static void CreateNewLogFile()
    {
        CloseFile();

        if (!Directory.Exists(_fullLogFilePath))
        {
            Directory.CreateDirectory(_fullLogFilePath);
        }

        const int attempts = 20;

        for (int i = 0; i < attempts; i++)
        {
            _currentFullLogFileName = _fullLogFilePath + LogFilePrefix + DateTime.UtcNow.ToString(FileNameDatePattern) + LogFileExtension;
            if (i > 0)
            {
                _currentFullLogFileName += "_" + i;
            }

            try
            {
                _fileWriter = File.AppendText(_currentFullLogFileName);
            }
            catch
            {
                Debug.Log("Failed to open log file " + _currentFullLogFileName);
                continue;
            }
          
            break;
        }

        // The header goes into the buffer, not straight to disk. It reaches the new file at the
        // next flush, ahead of any record logged after this call.
        AddLogHeader();
        Debug.Log("Log file FullPath: " + _currentFullLogFileName);
    }

    /// <summary>
    /// Flushes and closes the writer, then clears the field, so a second call does nothing and
    /// later flushes skip writing.
    /// </summary>
    private static void CloseFile()
    {
        if (_fileWriter != null)
        {
            _fileWriter.Flush();
            _fileWriter.Close();
            _fileWriter.Dispose();
            _fileWriter = null;
        }
    }

    /// <summary>
    /// Returns the concatenated text of up to logsCount earlier log files, newest first, each
    /// followed by a newline. The current session's file is left out, and empty files neither
    /// appear nor count. For example, with files A, B, C and current D and logsCount 2, the result
    /// is C then B. It returns null when the folder is missing or empty, and an empty string when
    /// no file qualifies.
    /// </summary>
    public static string GetLogFilesData(int logsCount)
    {
        if (Directory.Exists(_fullLogFilePath))
        {
            string[] dirFiles = Directory.GetFiles(_fullLogFilePath);

            int dirFilesCount = dirFiles.Length;

            if (dirFilesCount == 0)
                return null;

            string result = string.Empty;
            Array.Sort(dirFiles, new LogFilesCreationTimeComparer());

            // Get logs from all files
            int numLogsAdded = 0;
            for (int i = dirFilesCount - 1; i >= 0 ; i--)
            {
                // The exclusion is exact string equality. It matches because both paths are built
                // from the same _fullLogFilePath prefix.
                if (numLogsAdded < logsCount && File.Exists(dirFiles[i]) && dirFiles[i] != _currentFullLogFileName)
                    try
                    {
                        StreamReader reader = new StreamReader(dirFiles[i]);
                        if (reader != null)
                        {
                            string contents = reader.ReadToEnd();
                        
                            if (!string.IsNullOrEmpty(contents))
                            {
                                result += contents + Environment.NewLine;
                                numLogsAdded++;
                            }

                            reader.Close();
                            reader.Dispose();
                        }
                    }
                    catch (Exception e)
                    {
                        // A file that cannot be read is logged and skipped, and the loop moves on
                        // to older files.
                        Debug.LogException(e);
                    }
            }

            return result;
        }

        return null;
    }

    #endregion File

    /// <summary>
    /// Writes the buffered text to the file and then removes only the bufferSize characters that
    /// existed when the flush began. Text appended during the write, such as the capture of the
    /// LogException below through HandleLogCallback, stays for the next flush. If the write fails,
    /// the buffered records are still removed.
    /// </summary>
    public static void Flush()
    {
        if (_bufferBuilder == null)
        {
            Debug.LogError("Log.cs -> Flush() -> _bufferBuilder == null");
            return;
        }

        int bufferSize = _bufferBuilder.Length;
        if (bufferSize == 0)
        {
            return;
        }

        _bufferString = _bufferBuilder.ToString();

        try
        {
            FlushBuffer();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        _bufferString = string.Empty;
        _bufferBuilder.Remove(0, bufferSize);
    }

    private static void FlushBuffer()
    {
        FlushBufferToFile();
    }

    /// <summary>
    /// The stream is flushed after every write, so records are on disk as soon as Flush returns.
    /// </summary>
    private static void FlushBufferToFile()
    {
        if (_fileWriter != null)
        {
            _fileWriter.Write(_bufferString);
            _fileWriter.Flush();
        }
    }

    #region LogChannels

    /// <summary>
    /// Only updates the in-memory mask. It is persisted later by SaveSettings, for example in Quit.
    /// </summary>
    public static void AddLogChannel(LogChannels logChannel)
    {
        _logChannels |= logChannel;
    }

    /// <summary>
    /// Clears every channel and saves at once. Non-error records then stop reaching the console,
    /// while errors are still echoed. It always returns true.
    /// </summary>
    public static bool ResetLogChannels()
    {
        _logChannels = LogChannels.None;

        SaveSettings();
        return true;
    }

    /// <summary>
    /// Выключает/включает вывод логов определенного канала в Unity консоль
    /// </summary>
    /// <param name="logChannel"></param>
    public static bool SwitchLogChannel(LogChannels logChannel)
    {
        // Counts as set only when every bit of the argument is set. For example, passing
        // Session|UI while only Session is enabled adds both bits and returns true. The return
        // value is the channel's new state.
        bool isSeted = ((_logChannels & logChannel) == logChannel);
        if (isSeted)
        {
            RemoveLogChannel(logChannel);
            return false;
        }
        else
        {
            AddLogChannel(logChannel);
            return true;
        }
    }

    private static void RemoveLogChannel(LogChannels logChannel)
    {
        _logChannels &= ~logChannel;
    }

    /// <summary>
    /// Replaces the whole mask with the OR of the arguments and saves it. With no arguments the
    /// mask becomes None.
    /// </summary>
    private static void SetLogChannels(params LogChannels[] args)
    {
        _logChannels = LogChannels.None;

        int argsCount = args.Length;
        for (int i = 0; i < argsCount; ++i)
        {
            _logChannels |= args[i];
        }

        SaveSettings();
    }

    /// <summary>
    /// Посмотреть, включен (true) или выключен (false) определенный канал логгирования.
    /// </summary>
    /// <param name="logChannel"></param>
    public static bool IsSetLogChannel(LogChannels logChannel)
    {
        return (_logChannels & logChannel) == logChannel;
    }

    #endregion LogChannels

    #region Log message logic

    /// <summary>
    /// Appends to the buffer before echoing. The echo fires Unity's log callback, and
    /// HandleLogCallback then finds the text already buffered and does not add it twice. The record
    /// reaches the file only at the next flush.
    /// </summary>
    public static void Info(LogChannels logChannel, string message, params object[] args)
    {
        string formattedRecord = FormatLogRecord(UnityEngine.LogType.Log, logChannel, message, args);

        _bufferBuilder.AppendLine(formattedRecord);
        ToUnityConsole(UnityEngine.LogType.Log, logChannel, formattedRecord);
    }

    /// <summary>
    /// Writes immediately, along with everything buffered before this record.
    /// </summary>
    public static void InfoFlush(LogChannels logChannel, string message, params object[] args)
    {
        Info(logChannel, message, args);
        Flush();
    }

    public static void Warning(LogChannels logChannel, string message, params object[] args)
    {
        string formattedRecord = FormatLogRecord(UnityEngine.LogType.Warning, logChannel, message, args);
        
        _bufferBuilder.AppendLine(formattedRecord);
        ToUnityConsole(UnityEngine.LogType.Warning, logChannel, formattedRecord);
    }

    public static void Error(LogChannels logChannel, string message, params object[] args)
    {
        string formattedRecord = FormatLogRecord(UnityEngine.LogType.Error, logChannel, message, args);
        
        _bufferBuilder.AppendLine(formattedRecord);
        ToUnityConsole(UnityEngine.LogType.Error, logChannel, formattedRecord);
    }

    public static void Exception(LogChannels logChannel, Exception exception)
    {
        // The exception text is passed as an argument to "{0}" rather than used as the format, so
        // braces inside the exception message cannot break string.Format.
        string formattedRecord = FormatLogRecord(UnityEngine.LogType.Exception, logChannel, "{0}", exception.ToString());

        _bufferBuilder.AppendLine(formattedRecord);
        ToUnityConsole(UnityEngine.LogType.Exception, logChannel, formattedRecord);
    }

    /// <summary>
    /// message is formatted with args first. The combined text is then passed as an argument to
    /// "{0}", so the exception text is never parsed as a format string.
    /// </summary>
    public static void Exception(LogChannels logChannel, Exception exception, string message, params object[] args)
    {
        string record = exception + " " + string.Format(message, args);
        string formattedRecord = FormatLogRecord(UnityEngine.LogType.Exception, logChannel, "{0}", record);

        _bufferBuilder.AppendLine(formattedRecord);
        ToUnityConsole(UnityEngine.LogType.Exception, logChannel, formattedRecord);
    }

    /// <summary>
    /// Assert records are echoed as ordinary Debug.Log output, not through Unity's assertion API.
    /// </summary>
    public static void Assert(LogChannels logChannel, string message, params object[] args)
    {
        string formattedRecord = FormatLogRecord(UnityEngine.LogType.Assert, logChannel, message, args);

        _bufferBuilder.AppendLine(formattedRecord);
        ToUnityConsole(UnityEngine.LogType.Assert, logChannel, formattedRecord);
    }

    #endregion Log message logic

    #endregion

    #region Private Static Methods

    /// <summary>
    /// Produces "# [dd-HH:mm:ss] [Channel] [Level] text". For example, Info(LogChannels.Save,
    /// "Saved {0} slots", 3) gives "# [dd-HH:mm:ss] [Save] [Log] Saved 3 slots". A combined channel
    /// value prints its flag names separated by commas.
    /// </summary>
    private static string FormatLogRecord(LogType logLevel, LogChannels channel, string message, params object[] args)
    {
        string utcTimestamp = DateTime.UtcNow.ToString(RecordDatePattern);

        // "# [dd-HH:mm:ss] [Channel] [logLevel] Message"
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        
        builder.Append(StartMessageSymbol);
        builder.Append(Separator);
        builder.Append(StartSymbol);
        builder.Append(utcTimestamp);
        builder.Append(EndSymbol);
        builder.Append(Separator);
        builder.Append(StartSymbol);
        builder.Append(channel);
        builder.Append(EndSymbol);
        builder.Append(Separator);
        builder.Append(StartSymbol);
        builder.Append(logLevel);
        builder.Append(EndSymbol);
        builder.Append(Separator);

        // string.Format parses message even when args is empty, so a lone brace in a message
        // logged without arguments throws FormatException.
        string formattedRecord = string.Format(message, args);
        builder.Append(formattedRecord);

        return builder.ToString();
    }

    /// <summary>
    /// Callback fires for every record first. Errors always reach the console; every other level is
    /// echoed only when all of the channel's bits are enabled. Exceptions are wrapped in a new
    /// Exception carrying the record text, so the console shows the record rather than the original
    /// stack trace.
    /// </summary>
    private static void ToUnityConsole(LogType logLevel, LogChannels logChannel, string record)
    {
        Callback?.Invoke(logLevel, logChannel, record);
        
        if (logLevel == UnityEngine.LogType.Error)
        {
            Debug.LogError(record);
            return;
        }

        bool isSetted = ((_logChannels & logChannel) == logChannel);
        if (isSetted)
        {
            switch (logLevel)
            {
                case UnityEngine.LogType.Log:
                case UnityEngine.LogType.Assert:
                    Debug.Log(record);
                    break;
                case UnityEngine.LogType.Warning:
                    Debug.LogWarning(record);
                    break;
                case UnityEngine.LogType.Exception:
                    Debug.LogException(new Exception(record));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Written once per new file: session start time in UTC, device model and name, and graphics
    /// device ID and name. AppendLine(Environment.NewLine) adds two line breaks, which leaves a
    /// blank line before the first record.
    /// </summary>
    private static void AddLogHeader()
    {
        string timestamp = DateTime.UtcNow.ToString(HeaderDatePattern);
        _bufferBuilder.AppendLine("StartSession:\t\t" + timestamp);
        _bufferBuilder.AppendLine("DeviceModel:\t\t" + SystemInfo.deviceModel);
        _bufferBuilder.AppendLine("DeviceName:\t\t\t" + SystemInfo.deviceName);
        _bufferBuilder.AppendLine("GraphicsDeviceID:\t" + SystemInfo.graphicsDeviceID);
        _bufferBuilder.AppendLine("GraphicsDeviceName:\t" + SystemInfo.graphicsDeviceName);
        _bufferBuilder.AppendLine(Environment.NewLine);
    }

    /// <summary>
    /// Records every message Unity logs under the Unity channel, with its stack trace appended
    /// after a space. Text already present anywhere in the buffer since the last flush is skipped,
    /// which is what stops this class's own echoed records being stored twice. Each call scans a
    /// fresh copy of the whole buffer.
    /// </summary>
    private static void HandleLogCallback(string logString, string stackTrace, LogType type)
    {
        if (!_bufferBuilder.ToString().Contains(logString))
        {
            string formattedRecord = FormatLogRecord(type, LogChannels.Unity, "{0}", logString + " " + stackTrace);
            _bufferBuilder.AppendLine(formattedRecord);
        }
    }

    #endregion Private Static Methods
}

/// <summary>
/// Static mail settings plus SendMail. Host and port are read from the environment once, when the
/// class is first used.
/// </summary>
public static class MailSender
{
    public static string Sender = "crash@mail.example";                   // e-mail sender
    public static string SmtpPassword = "<SMTP_PASSWORD>";               // password for SMTP mail server
    public static string SmtpHost = GetSetting("PWD_SMTP_HOST", "127.0.0.1");        // SMTP mail server
    /// <summary>
    /// A non-numeric PWD_SMTP_PORT value makes int.Parse throw during type initialization. Any use
    /// of MailSender then fails with TypeInitializationException.
    /// </summary>
    public static int SmtpPort = int.Parse(GetSetting("PWD_SMTP_PORT", "2525"));     // port for SMTP mail server
    public static string Receiver = "crash@mail.example";                 // e-mail receiver
    public static string DefaultSubject = "[FENBENIX RED] - InGame E-Mail"; // Default subject for InGameMail
    public static string DefaultBody = "Mail from FENBENIX RED game";       // Default body for InGameMail


    /// <summary>
    ///  Отправковка InGameMail
    /// </summary>
    /// <param name="setSubject">Заголовок письма. Если пустой, используется Default Subject</param>
    /// <param name="setBody">Текст письма. Если пустой, используется Default Body</param>
    /// <param name="setFilePathes">Пути к прикрепляемым файлам</param>
    public static void SendMail(string setSubject, string setBody, string[] setFilePathes, Action<bool> callback = null)
    {
        // Only an empty subject or body is replaced with the defaults; null passes through
        // unchanged. Files that do not exist are logged and left out. Any exception before
        // sending, including a null setFilePathes array, is logged, and callback is then never
        // invoked.
        try
        {
            // создаем письмо: параметр - адрес отправителя
            var mail = new System.Net.Mail.MailMessage();
            mail.From = new System.Net.Mail.MailAddress(Sender);

            //адрес получателя
            mail.To.Add(Receiver);

            // Тема письма
            mail.Subject = setSubject == string.Empty ? DefaultSubject : setSubject;

            // Текст письма
            mail.Body = setBody == string.Empty ? DefaultBody : setBody;

            #region Add Atachments

            int attachFilePathesCount = setFilePathes.Length;
            if (attachFilePathesCount > 0)
            {
                for (int i = 0; i < attachFilePathesCount; ++i)
                {
                    var attachFilePath = setFilePathes[i];

                    if (File.Exists(attachFilePath))
                    {
                        AttachFile(mail, attachFilePath);
                    }
                    else
                    {
                        Debug.LogError("Attach file: \"" + attachFilePath + "\" not found");
                    }
                }
            }

            #endregion Add Atachments

            // SendAsync below returns at once. The outcome arrives later through SendCompleted.
            var smtp = new System.Net.Mail.SmtpClient(SmtpHost, SmtpPort)
            {
                DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network,
            };

            // This assigns the process-wide ServicePointManager callback, so it affects every
            // connection that consults it, not only this client. It accepts a certificate only
            // when there were no SSL policy errors.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = 
                (sender, certificate, chain, sslPolicyErrors) =>
            {
                return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            };

            // Logs the result and reports true to callback only when the send completed without an
            // error.
            smtp.SendCompleted += (sender, e) => 
            {
                if (e.Error != null)
                {
                    UnityEngine.Debug.LogError("Mail Send Error! " + e.Error);
                }
                else
                {
                    UnityEngine.Debug.Log("Mail Send Success!");
                }

                callback?.Invoke(e.Error == null);
            };

            Debug.Log("Before Mail Sending " + mail.Subject);
            // The client itself is passed as the user state for the completion event.
            smtp.SendAsync(mail, smtp);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Falls back to defaultValue when the variable is unset or empty.
    /// </summary>
    private static string GetSetting(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }

    /// <summary>
    /// Attaches the file as application/octet-stream and copies the file's creation, write and
    /// access times into the content disposition. Any failure is logged and only this attachment is
    /// dropped, so the mail still goes out with the remaining files.
    /// </summary>
    private static void AttachFile(System.Net.Mail.MailMessage mailMessage, string setFilePath)
    {
        try
        {
            var attach = new System.Net.Mail.Attachment(setFilePath, System.Net.Mime.MediaTypeNames.Application.Octet);

            System.Net.Mime.ContentDisposition disposition = attach.ContentDisposition;

            disposition.CreationDate    = File.GetCreationTime(setFilePath);
            disposition.ModificationDate= File.GetLastWriteTime(setFilePath);
            disposition.ReadDate        = File.GetLastAccessTime(setFilePath);

            mailMessage.Attachments.Add(attach);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
