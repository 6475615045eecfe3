/*
 * Detects and masks words listed in the BadWords text resource. The regex is built lazily from the
 * resource on first use and cached. With no resource or no words, text counts as clean and is
 * returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PWD
{
    public static class Censor
    {
        private const string BadWordsResource = "BadWords";

        private static Regex _badWords;

        public static bool HasBadWords(string text)
        {
            // Null or empty text returns false before any resource load.
            return !string.IsNullOrEmpty(text) && BadWords != null && BadWords.IsMatch(text);
        }

        public static string CensorText(string text)
        {
            if (string.IsNullOrEmpty(text) || BadWords == null)
            {
                return text;
            }

            // Each match becomes asterisks of the same length, so a four-letter match turns into
            // "****".
            return BadWords.Replace(text, match => new string('*', match.Length));
        }

        private static Regex BadWords
        {
            get
            {
                // A missing or empty resource returns null without caching anything, so the load
                // is tried again on every call.
                if (_badWords == null)
                {
                    TextAsset asset = Resources.Load<TextAsset>(BadWordsResource);
                    if (asset == null)
                    {
                        return null;
                    }

                    List<string> words = new List<string>();
                    foreach (string line in asset.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string word = line.Trim();
                        if (word.Length > 0)
                        {
                            // Each non-blank trimmed line is one word, escaped so that punctuation
                            // matches literally.
                            words.Add(Regex.Escape(word));
                        }
                    }

                    if (words.Count == 0)
                    {
                        return null;
                    }

                    // The word boundaries and ignore-case flag make "cat" match in "a Cat" but not
                    // in "concatenate".
                    _badWords = new Regex(@"\b(" + string.Join("|", words.ToArray()) + @")\b", RegexOptions.IgnoreCase);
                }

                return _badWords;
            }
        }
    }
}
