/*
 * Makes a new, randomly named folder under the temp path and returns its full path.
 */
using System.IO;

namespace OldFileFinder.Tests
{
    static class TempDir
    {
        public static string Create()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }
    }
}
