/*
 * Tests for log files and channel masks, the Encryption helpers, secure number types through Spark
 * serialization, and logging of exceptions whose text holds braces. Log is static and writes under
 * the persistent data path, so these tests share a collection with parallel runs turned off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NivalCrypt;
using UnityEngine;
using Xunit;

namespace PWD.Tests
{
    /// <summary>
    /// Tests placed in this collection run only after the other collections, never alongside them.
    /// Tests that change Log's shared state or the data path are kept apart this way.
    /// </summary>
    [CollectionDefinition("Log files", DisableParallelization = true)]
    public class LogFilesCollection
    {
    }

    [Collection("Log files")]
    public class LogAndHelpersTests
    {
        [Fact]
        public void LogWritesItsFileAndKeepsTheFilesItIsTold()
        {
            // The data path is moved to a fresh temp folder so only this test's files are counted;
            // finally restores the old path.
            string previous = EngineHost.PersistentDataPath;
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "pwd-log-" + Guid.NewGuid().ToString("N"));
            string logs = Path.Combine(Application.persistentDataPath, "Logs");
            Directory.CreateDirectory(logs);
            // Four old log files are in place before the log starts.
            for (int i = 0; i < 4; i++)
            {
                File.WriteAllText(Path.Combine(logs, "PWD_old" + i + ".log"), "old");
            }

            try
            {
                // Quit closes any log left open by an earlier test, so Initialize opens its file
                // under the new path.
                Log.Quit();
                Log.Initialize(3, 3);
                Log.Info(LogChannels.Core, "profile {0} saved", 42);
                Log.Quit();

                string[] files = Directory.GetFiles(logs);
                // The four old files plus the new one make five, and the log was started with 3;
                // three files are left.
                Assert.Equal(3, files.Length);
                // A record has the form "[channel] [Log] text", with {0} replaced by 42.
                Assert.Contains(files, f => File.ReadAllText(f).Contains("[" + LogChannels.Core + "] [Log] profile 42 saved"));
            }
            finally
            {
                EngineHost.PersistentDataPath = previous;
            }
        }

        [Fact]
        public void ChannelsPastTheFifteenthReachTheConsoleAndTheSavedMaskKeepsThemApart()
        {
            Log.Initialize(5, 3);
            // All channels are switched on, so the Config switch below turns Config off.
            Log.AddLogChannel(LogChannels.All);
            var lines = new List<string>();
            // Captures what reaches Unity's console. The list is only touched under a lock.
            Application.LogCallback capture = (text, stack, type) => { lock (lines) lines.Add(text); };
            Application.logMessageReceived += capture;
            try
            {
                Log.Info(LogChannels.Network, "network line");
                Log.Warning(LogChannels.IAP, "store line");
                Log.SwitchLogChannel(LogChannels.Config);
                // After Quit and a new Initialize, the channel mask is read back: Config stays off
                // and Network stays on.
                Log.Quit();
                Log.Initialize(5, 3);

                Assert.False(Log.IsSetLogChannel(LogChannels.Config));
                Assert.True(Log.IsSetLogChannel(LogChannels.Network));
                // Config is off here, so this line must not reach the console (see the
                // DoesNotContain below).
                Log.Info(LogChannels.Config, "config line");
            }
            finally
            {
                Application.logMessageReceived -= capture;
                // Switches Config back on and saves, so the stored mask is not left with Config
                // off.
                Log.SwitchLogChannel(LogChannels.Config);
                Log.SaveSettings();
            }
            lock (lines)
            {
                Assert.Contains(lines, l => l.EndsWith("[Log] network line"));
                Assert.Contains(lines, l => l.EndsWith("[Warning] store line"));
                Assert.DoesNotContain(lines, l => l.EndsWith("config line"));
            }
        }

        [Fact]
        public void EncryptionRoundTripsAndAlteredDataFailsTheHash()
        {
            // A 16-byte key taken from 16 ASCII characters.
            byte[] key = Encoding.UTF8.GetBytes("0123456789abcdef");
            byte[] data = Encoding.UTF8.GetBytes("local profile bytes, more than one block long");
            // The hash is taken from the plain data before encryption, as a check value.
            byte[] hash = Encryption.ComputeMD5(data);

            byte[] stored = Encryption.Encrypt(data, key, Encryption.Mode.New);
            Assert.Equal(data, Encryption.Decrypt(stored, key, Encryption.Mode.New));

            // Flipping the lowest bit of the first stored byte still decrypts without an
            // exception, but the result's MD5 no longer matches the original.
            stored[0] ^= 1;
            byte[] altered = Encryption.Decrypt(stored, key, Encryption.Mode.New);
            Assert.False(Encryption.CompareBytes(hash, Encryption.ComputeMD5(altered)));
        }

        [Fact]
        public void SecureValuesKeepTheirNumbersThroughArithmeticAndSpark()
        {
            var settings = new SpawnEntitySettings
            {
                EntityName = "creep",
                Count = 3,
                AdditionalModifiers = new[] { new ModifierSettings { Value = (SecureFloat)1.5f } }
            };
            // Count 3 + 4 = 7, Swarm 7 × 2 − 1 = 13, and the modifier 1.5 × 2 = 3. Each step uses
            // the secure types' operators.
            settings.Count += 4;
            settings.Swarm = settings.Count * 2 - 1;
            settings.AdditionalModifiers[0].Value *= 2f;

            // A Spark round trip; the copy must keep the numbers and still compare with <.
            var copy = Spark.Deserialize<SpawnEntitySettings>(Spark.Serialize(settings, true));

            Assert.Equal(7, (int)copy.Count);
            Assert.Equal(13, (int)copy.Swarm);
            Assert.True(copy.Count < copy.Swarm);
            Assert.Equal(3f, (float)copy.AdditionalModifiers[0].Value);
        }

        // An exception whose text holds braces (a receipt's JSON, say) is logged as it is, by both overloads.
        [Fact]
        public void AnExceptionWhoseTextHoldsBracesIsLogged()
        {
            Log.Initialize(5, 3);
            var records = new List<string>();
            // Log.Callback passes each record's type, channel and text; the handler is removed in
            // finally.
            Action<LogType, LogChannels, string> capture = (type, channel, record) => records.Add(record);
            Log.Callback += capture;
            try
            {
                // The braces in the message text must not be taken as format placeholders.
                var receipt = new FormatException("bad receipt {\"Payload\":1}");
                Log.Exception(LogChannels.PremiumShop, receipt);
                Log.Exception(LogChannels.PremiumShop, receipt, "Exception on parsing receipt!");
            }
            finally
            {
                Log.Callback -= capture;
            }
            // Both overloads, with and without an extra message, log the text unchanged: two
            // records.
            Assert.Equal(2, records.Count(r => r.Contains("bad receipt {\"Payload\":1}")));
        }
    }
}
