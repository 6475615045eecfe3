/*
 * Collects timing notes from a Stopwatch and logs them as one message. FixAndReset appends a note
 * such as "load: 42 ms" and restarts the clock from zero, so each note measures the span since the
 * previous one or since Start. Dump and DumpAsError join the notes with newlines, log them at info
 * or error level, then clear them.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace nv
{
    public class TimerAndNotes
    {
        private readonly Stopwatch _timer = new Stopwatch();
        private readonly List<string> _notes = new List<string>();

        public void Start()
        {
            _timer.Start();
        }

        public void Reset()
        {
            _timer.Reset();
            _timer.Start();
        }

        public void AddNote(string note)
        {
            _notes.Add(note);
        }

        public void FixAndReset(string label)
        {
            _notes.Add(label + ": " + _timer.ElapsedMilliseconds + " ms");
            Reset();
        }

        public void Dump(LogChannels channel)
        {
            Log.Info(channel, "{0}", string.Join("\n", _notes.ToArray()));
            _notes.Clear();
        }

        public void DumpAsError(LogChannels channel)
        {
            Log.Error(channel, "{0}", string.Join("\n", _notes.ToArray()));
            _notes.Clear();
        }
    }
}
