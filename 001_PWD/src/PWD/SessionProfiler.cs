/*
 * Records frame timing for a play session into a text file under Application.persistentDataPath,
 * then passes that file to MailSender.SendMail when stopped. The constructor opens the file and
 * starts two stopwatches: one runs for the whole session and one is restarted every frame. Update
 * is meant to be called once per frame. It gathers frame lengths and writes one comma-separated
 * row each time the session clock crosses a whole second. Stop writes the totals and closes the
 * writer, after which Update returns at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace PWD
{
    public class SessionProfiler
    {
        private StreamWriter _stream;
        private Stopwatch _sw = new Stopwatch();
        private Stopwatch _frameSw = new Stopwatch();
        private long _frameSum;
        private long _min;
        private long _max;
        private int _frameCount;
        private int _framesTotal;
        private long _prevTime;

        private string _fileName;
        private string _filePath;

        public SessionProfiler(string name)
        {
            // Slashes are turned into underscores so that the name becomes a single file name
            // inside persistentDataPath rather than a subfolder path.
            _fileName = name.Replace('/', '_').Replace('\\', '_');
            _filePath = Path.Combine(Application.persistentDataPath, _fileName);
            _stream = new StreamWriter(_filePath);
            _stream.WriteLine(name);

            _sw.Start();
            _frameSw.Start();
            // The minimum starts at Int64.MaxValue so the first measured frame always replaces it.
            _min = Int64.MaxValue;
            _max = 0;
        }

        public void Stop()
        {
            // Integer division over the whole session, for example 60500 ms over 3000 frames gives
            // 20. Zero frames gives 0 instead of dividing by zero.
            long avgLenght = _framesTotal > 0 ? _sw.ElapsedMilliseconds / _framesTotal : 0;
            _stream.WriteLine("Total frames: {0} Avg length: {1}", _framesTotal, avgLenght);
            _stream.Close();
            // Clearing the writer is what makes later Update calls return early.
            _stream = null;
            
            string subject = "#benchmark " + _fileName;
            string body = string.Empty;
            MailSender.SendMail(subject, body, new string[] { _filePath });
        }

        public void Update(int waveNumber)
        {
            if (_stream == null) return;

            // The frame length is the time since the previous Update restarted _frameSw. For the
            // first call, it is the time since the constructor ran.
            long frameTime = _frameSw.ElapsedMilliseconds;
            _min = Math.Min(_min, frameTime);
            _max = Math.Max(_max, frameTime);
            _frameSum += frameTime;
            ++_frameCount;
            ++_framesTotal;
            _frameSw.Reset();
            _frameSw.Start();

            long time = _sw.ElapsedMilliseconds;
            // A row is written when the whole-second part changes. For example, with a previous
            // time of 1980 and a current time of 2010, the row is labelled second 1 and includes
            // the frame that crossed the boundary. _frameCount is at least 1 at this point, so the
            // average cannot divide by zero.
            if (time / 1000 != _prevTime / 1000)
            {
                long avgTime = _frameSum / _frameCount;
                _stream.WriteLine("{0},{1},{2},{3},{4}", _prevTime / 1000, waveNumber, avgTime, _min, _max);
                _frameCount = 0;
                _frameSum = 0;
                _min = Int64.MaxValue;
                _max = 0;
            }

            _prevTime = time;
        }
    }
}
