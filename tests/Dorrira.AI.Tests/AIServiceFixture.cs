using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Dorrira.AI.Auto;

namespace Dorrira.AI.Tests
{
    /// <summary>Starts the AI service stand-in from stubs/ on a free loopback port and points the settings at it.</summary>
    public sealed class AIServiceFixture : IDisposable
    {
        private readonly Process process;

        public AIServiceFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            process = Process.Start(new ProcessStartInfo("dotnet", $"AIServiceStandIn.dll {port} phi3.5,llama3.2")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string url = $"http://127.0.0.1:{port}";
            OllamaModel.Settings.OllamBaseAddress = url;
            OllamaModel.Settings.TranslateBaseAddress = url;

            using var client = new HttpClient();
            for (int i = 0; i < 100; i++)
            {
                try { client.GetStringAsync(url + "/health").Wait(); return; }
                catch (AggregateException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("The AI service stand-in did not start.");
        }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }
}
