// Starts the stand-in server once for a test class and fresh stand-in phones against it.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using DalviDex.Phone;
using Xunit;

namespace DalviDex.Tests
{
    [CollectionDefinition("app", DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>The stand-in server on ApiRoot (http://localhost:5080/), fresh for each test class.</summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly Process process;
        private readonly ManualResetEventSlim listening = new ManualResetEventSlim();

        public ServerFixture()
            : this(3600)
        {
        }

        /// <summary>A server whose tokens last the given seconds.</summary>
        internal ServerFixture(int tokenSeconds)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ApiServer.dll"));
            start.ArgumentList.Add("--settings");
            start.ArgumentList.Add(Path.Combine(RepoRoot(), "DalviDex.Logic", "src", "Resources", "AppConfigurations.resx"));
            start.ArgumentList.Add("--token-seconds");
            start.ArgumentList.Add(tokenSeconds.ToString());
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) =>
            {
                if (e.Data != null && e.Data.Contains("ApiServer listening")) listening.Set();
            };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            if (!listening.Wait(TimeSpan.FromSeconds(60)))
            {
                Dispose();
                throw new InvalidOperationException("the stand-in server did not start");
            }
        }

        /// <summary>A new, empty phone storage folder: a freshly installed app.</summary>
        public static string NewStorage()
        {
            return Path.Combine(Path.GetTempPath(), "dalvidex-phone-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>A new phone with its own empty storage, started like Android starts the app.</summary>
        public PhoneDriver NewPhone(params string[] extras)
        {
            return StartPhone(NewStorage(), extras);
        }

        /// <summary>A phone on the given storage folder (a restart of the same phone).</summary>
        public PhoneDriver StartPhone(string storage, params string[] extras)
        {
            var args = new System.Collections.Generic.List<string> { "--storage", storage, "--position", "4.6761,-74.0483" };
            args.AddRange(extras);
            return PhoneDriver.StartProcess(args.ToArray());
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill(true);
                    process.WaitForExit(10000);
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private static string RepoRoot([CallerFilePath] string path = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", ".."));
        }
    }
}
