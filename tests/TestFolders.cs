using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share the static site address and the settings and log folders, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KosherPhoneBurner.Tests
{
    internal static class TestFolders
    {
        /// <summary>
        /// Points the settings and log folders at a temporary one before any test touches them.
        /// </summary>
        [ModuleInitializer]
        internal static void UseTemporaryFolders()
        {
            string root = Path.Combine(Path.GetTempPath(), "kpb-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
        }
    }
}
