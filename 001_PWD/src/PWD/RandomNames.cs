/*
 * Loads bot nicknames from a text resource, one per line, and returns one at random; Load must run
 * before GenerateName.
 */
using System;
using UnityEngine;

namespace PWD
{
    public static class RandomNames
    {
        private static string[] Names;

        public static void Load()
        {
            TextAsset sourceFile = Resources.Load("TextResources/BotNicknames") as TextAsset;

            // Splitting on both CR and LF with empty entries removed accepts either line ending
            // and drops blank lines.
            Names = sourceFile.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            Resources.UnloadAsset(sourceFile);
        }

        public static string GenerateName(System.Random rnd)
        {
            if(Names == null)
                throw new Exception("Random names not loaded");

            // If the file held no names, Next(0) returns 0 and indexing the empty array throws.
            int nameIndex = rnd.Next(Names.Length);
            return Names[nameIndex];
        }
    }
}
