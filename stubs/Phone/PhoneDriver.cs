// Drives a stand-in phone from a test: starts it as its own process (StartProcess), sends command
// lines and waits for screens. A screen is the block from a line "==== title [PageType] ===="
// (or "==== ALERTA: ... ====") to the line "====".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace DalviDex.Phone
{
    public sealed class PhoneDriver : IDisposable
    {
        #region Private Members

        private readonly object gate = new object();
        private readonly List<string> lines = new List<string>();
        private readonly List<KeyValuePair<int, string>> screens = new List<KeyValuePair<int, string>>();
        private readonly ManualResetEventSlim exited = new ManualResetEventSlim();
        private StringBuilder block;
        private int echoes;
        private int sent;
        private Process process;

        #endregion

        #region Start

        /// <summary>Runs the phone as its own process (Phone.dll beside this assembly, through dotnet).</summary>
        public static PhoneDriver StartProcess(params string[] args)
        {
            var phone = Path.Combine(Path.GetDirectoryName(typeof(PhoneDriver).Assembly.Location), "Phone.dll");
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                StandardOutputEncoding = Encoding.UTF8
            };
            info.ArgumentList.Add(phone);
            foreach (var arg in args)
                info.ArgumentList.Add(arg);

            var driver = new PhoneDriver();
            driver.process = Process.Start(info);
            driver.process.OutputDataReceived += (s, e) =>
            {
                if (e.Data != null)
                    driver.OnLine(e.Data);
            };
            driver.process.ErrorDataReceived += (s, e) => { };
            driver.process.EnableRaisingEvents = true;
            driver.process.Exited += (s, e) =>
            {
                driver.process.WaitForExit();
                driver.ExitCode = driver.process.ExitCode;
                driver.exited.Set();
            };
            driver.process.BeginOutputReadLine();
            driver.process.BeginErrorReadLine();
            return driver;
        }

        #endregion

        #region Public

        public int? ExitCode { get; private set; }

        public bool HasExited
        {
            get { return exited.IsSet; }
        }

        /// <summary>Everything the phone printed so far.</summary>
        public string Output
        {
            get { lock (gate) return string.Join("\n", lines); }
        }

        /// <summary>The screen printed last.</summary>
        public string Screen
        {
            get { lock (gate) return screens.Count == 0 ? null : screens[screens.Count - 1].Value; }
        }

        /// <summary>Sends a line: a command, or the answer to the alert on screen.</summary>
        public void Send(string line)
        {
            lock (gate)
                sent++;
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        /// <summary>
        /// Waits for a screen, printed after the phone took the last line sent, that contains the
        /// text; returns that screen. Throws TimeoutException with the last screen otherwise.
        /// </summary>
        public string WaitFor(string text, int timeoutMilliseconds = 30000)
        {
            return WaitUntil(() =>
            {
                var found = screens.Where(s => s.Key >= sent).Select(s => s.Value).FirstOrDefault(s => s.Contains(text));
                return found;
            }, "una pantalla con \"" + text + "\"", timeoutMilliseconds);
        }

        /// <summary>Waits for a printed line (e.g. a report "&gt;&gt; ...") that contains the text.</summary>
        public string WaitForLine(string text, int timeoutMilliseconds = 30000)
        {
            return WaitUntil(() => lines.FirstOrDefault(l => l.Contains(text)), "una línea con \"" + text + "\"", timeoutMilliseconds);
        }

        /// <summary>The number of the first element on the last screen whose line contains the text.</summary>
        public int Find(string text)
        {
            var line = (Screen ?? string.Empty).Split('\n').FirstOrDefault(l => l.Contains("] ") && l.Contains(text));
            if (line == null)
                throw new InvalidOperationException("No hay elemento con \"" + text + "\" en:\n" + Screen);
            return int.Parse(line.Substring(0, line.IndexOf('.')).Trim());
        }

        public int WaitForExit(int timeoutMilliseconds = 30000)
        {
            if (!exited.Wait(timeoutMilliseconds))
                throw new TimeoutException("El teléfono no terminó.\n" + Output);
            return ExitCode ?? -1;
        }

        public void Dispose()
        {
            if (!HasExited)
            {
                try
                {
                    process.StandardInput.WriteLine("quit");
                    process.StandardInput.Close();
                }
                catch (IOException)
                {
                }
                if (!exited.Wait(10000))
                    process.Kill(true);
            }
            process.Dispose();
        }

        #endregion

        #region Private Methods

        private void OnLine(string line)
        {
            lock (gate)
            {
                lines.Add(line);
                if (line.StartsWith("> "))
                    echoes++;
                else if (block == null && line.StartsWith("==== "))
                    block = new StringBuilder(line);
                else if (block != null)
                {
                    block.Append('\n').Append(line);
                    if (line == "====")
                    {
                        screens.Add(new KeyValuePair<int, string>(echoes, block.ToString()));
                        block = null;
                    }
                }
                Monitor.PulseAll(gate);
            }
        }

        private string WaitUntil(Func<string> probe, string what, int timeoutMilliseconds)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            lock (gate)
            {
                while (true)
                {
                    var found = probe();
                    if (found != null)
                        return found;
                    var left = deadline - DateTime.UtcNow;
                    // Once the phone has ended, only output already on its way can still come.
                    if (left <= TimeSpan.Zero || (exited.IsSet && !Monitor.Wait(gate, 500)))
                        throw new TimeoutException("No llegó " + what + ". Última pantalla:\n" + Screen + "\nÚltimas líneas:\n" + string.Join("\n", lines.Skip(Math.Max(0, lines.Count - 15))));
                    if (!exited.IsSet)
                        Monitor.Wait(gate, left);
                }
            }
        }

        #endregion
    }
}
