using System;
using System.IO;
using Xunit;
using ADMIN;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Points INIT.myPath at a new empty folder and loads a new Config.ini from it.
    /// </summary>
    public static class TempFolder
    {
        public static string New()
        {
            string path = Path.Combine(Path.GetTempPath(), "ipk_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            INIT.myPath = PROCKI.addFolderSeparator(path);
            Config.Load_config(true, false, true);
            return INIT.myPath;
        }
    }
}
