/*
 * Takes a snapshot of the Java runtime's free, total and maximum heap sizes, in bytes; any failure
 * is printed to the console and rethrown.
 */
using System;
using Java.Lang;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public static class MemoryHelper
    {
        public static MemoryInfo GetInfo()
        {
            try
            {
                // A full .NET collection runs first, before the Java figures are read.
                GC.Collect();
                Runtime info = Runtime.GetRuntime();
                MemoryInfo m = new MemoryInfo
                {
                    free = info?.FreeMemory(),
                    total = info?.TotalMemory(),
                    max = info?.MaxMemory()
                };
                return m;
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        public class MemoryInfo
        {
            public long? free { get; set; }
            public long? total { get; set; }
            public long? max { get; set; }
        }
    }
}
