using System;
using System.IO;
using Xunit;

// The configuration class loads once per process, and the tests share its data and files.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HostFileChangerEnhanced.Tests
{
    /// <summary>
    /// Moves the process into one fresh temporary folder before the first use of the program's
    /// classes, whose paths resolve against it; under Mono on Linux the hosts path names a file
    /// of that literal name there.
    /// </summary>
    internal static class WorkingFolder
    {
        public const string HostsFile = @"C:\Windows\System32\drivers\etc\hosts";

        static WorkingFolder()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        /// <summary>
        /// Does nothing past the static constructor, which runs on the first call.
        /// </summary>
        public static void Enter()
        {
        }

        public static void WriteHosts(string hostsContents)
        {
            File.WriteAllText(HostsFile, hostsContents);
        }
    }
}
