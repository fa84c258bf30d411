/*
 * Starts two local server processes for a run, each on its own loopback port, with all their data
 * in a fresh temp folder: a blob storage server (Azurite, run under node) and a backend run with
 * dotnet. The constructor starts storage first because the backend is given its blob URL. It then
 * blocks until both answer HTTP. Program holds one instance for the whole run through using, so
 * Dispose kills both process trees and deletes the folder at the end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace RenneZo.Start
{
    /// <summary>
    /// The stand-in backend and Azurite, each on a free loopback port, with their data in a new temp folder.
    /// </summary>
    public sealed class Servers : IDisposable
    {
        private readonly Process backend;
        private readonly Process azurite;

        public string Folder { get; }
        public string BackendUrl { get; }
        public string BlobUrl { get; }
        public string ConfigSettingsUrl => BackendUrl + "/api/config/getconfigsettings";

        public Servers()
        {
            // A new GUID for each run keeps concurrent runs from sharing data.
            Folder = Path.Combine(Path.GetTempPath(), "rennezo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            var root = Metadata("Root");
            var blobPort = FreePort();
            BlobUrl = $"http://127.0.0.1:{blobPort}/devstoreaccount1";
            azurite = Run("node", Path.Combine(root, "stubs", "node_modules", "azurite", "dist", "src", "blob", "main.js"),
                "--blobHost", "127.0.0.1", "--blobPort", blobPort.ToString(), "--location", Path.Combine(Folder, "azurite"),
                "--skipApiVersionCheck", "--silent");
            var port = FreePort();
            BackendUrl = $"http://127.0.0.1:{port}";
            backend = Run("dotnet", Metadata("Backend"),
                port.ToString(), "--data", Path.Combine(Folder, "backend.json"), "--blob", BlobUrl);
            // The backend is polled on the config settings URL, the same address Program hands to
            // Configuration. Any HTTP reply, even an error status, counts as ready.
            WaitFor(ConfigSettingsUrl);
            WaitFor($"http://127.0.0.1:{blobPort}/");
        }

        /// <summary>
        /// Reads values from AssemblyMetadata attributes on this assembly. First throws
        /// InvalidOperationException when the key is absent.
        /// </summary>
        private static string Metadata(string key) => typeof(Servers).Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == key).Value;

        private static int FreePort()
        {
            // Binding to port 0 makes the OS choose an unused port. The listener is stopped at
            // once so the child process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process Run(string file, params string[] args)
        {
            var info = new ProcessStartInfo(file) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var arg in args)
            {
                info.ArgumentList.Add(arg);
            }
            var process = Process.Start(info);
            // Standard output is read but discarded, while error lines are echoed to this
            // process's standard error. Reading both streams asynchronously keeps a child from
            // blocking on a full pipe.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        private static void WaitFor(string url)
        {
            using var client = new HttpClient();
            // At most 300 tries, 100 ms apart (about 30 seconds plus the time of each request),
            // before giving up with TimeoutException.
            for (var i = 0; i < 300; i++)
            {
                try
                {
                    // A refused connection surfaces as an AggregateException from Wait. A response
                    // with any status returns at once.
                    client.GetAsync(url).Wait();
                    return;
                }
                catch (AggregateException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("no answer from " + url);
        }

        public void Dispose()
        {
            foreach (var process in new[] { backend, azurite })
            {
                try
                {
                    // Kill(true) ends the whole process tree. An InvalidOperationException is
                    // swallowed so the other process and the folder are still cleaned up.
                    process.Kill(true);
                    process.WaitForExit();
                }
                catch (InvalidOperationException)
                {
                }
            }
            try
            {
                // Deleting the folder recursively removes both servers' data. An IOException, such
                // as one from a file still in use, is ignored.
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
