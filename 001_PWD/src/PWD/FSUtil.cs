/*
 * Reports how many bytes are free on the drive that holds Unity's persistent data path, and
 * converts a byte count to megabytes by dividing by 1024 twice.
 */
using System.IO;
using UnityEngine;

namespace PWD
{
    public static class FSUtil
    {
        public static long GetFreeStorageSpace()
        {
            string path = Path.GetFullPath(Application.persistentDataPath);
            return new DriveInfo(Path.GetPathRoot(path)).AvailableFreeSpace;
        }

        public static float ConvertBytesToMegabytes(long bytes)
        {
            return bytes / 1024f / 1024f;
        }
    }
}
