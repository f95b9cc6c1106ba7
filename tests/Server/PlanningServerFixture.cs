/*
 * Runs the planning server as a child process for one test class and points the add-in's
 * configuration at it. The constructor first waits for the server's readiness line, and only then
 * rewrites the configuration file name and calls CommonGlobal.Init. Dispose works in reverse: it
 * restores and re-reads the configuration before deleting the temporary file, then stops the
 * server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GARRETRA.FM.Common;

namespace Garretra.Tests.Server
{
    /// <summary>
    /// The planning-server stand-in, started on a free port of 127.0.0.1 for the tests of this class, and the
    /// add-in's configuration pointed at it (PlanningServerURL in a configuration file of its own, read
    /// again through CommonGlobal.Init). Both are undone at the end.
    /// </summary>
    public class PlanningServerFixture : IDisposable
    {
        public readonly string Url;
        private readonly Process m_Server;
        private readonly string m_Config;
        /// <summary>
        /// Read at construction, before the constructor body replaces Constants.ConfigurationFile,
        /// so Dispose can put the original back.
        /// </summary>
        private readonly string m_KeptConfigurationFile = Constants.ConfigurationFile;

        public PlanningServerFixture()
        {
            // Binding port 0 lets the operating system pick a free port. The listener stops at
            // once so that the server process can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;

            string exe = Path.Combine(Path.GetDirectoryName(typeof(PlanningServerFixture).Assembly.Location), "PlanningServer.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            m_Server = Process.Start(start);
            // The server's first standard output line is its readiness signal. ReadLine blocks
            // until it arrives, and null means the output closed before any line came.
            string line = m_Server.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("PlanningServer listening"))
                throw new InvalidOperationException("The planning server did not start: " + line);

            // The port in the file name keeps the configuration files of different fixtures apart.
            m_Config = Path.Combine(Path.GetTempPath(), "garretra-tests-" + port + ".config");
            File.WriteAllText(m_Config, "<configuration><assemblySettings><add key=\"PlanningServerURL\" value=\"" + Url + "\" /></assemblySettings></configuration>");
            Constants.ConfigurationFile = m_Config;
            CommonGlobal.Init();
        }

        public void Dispose()
        {
            // Init is re-run after restoring the name, so the add-in reads its normal
            // configuration again before the temporary file is removed.
            Constants.ConfigurationFile = m_KeptConfigurationFile;
            CommonGlobal.Init();
            File.Delete(m_Config);
            // The server is killed only if still running, and the wait makes sure it has exited
            // before its handle is released.
            if (!m_Server.HasExited)
            {
                m_Server.Kill();
                m_Server.WaitForExit();
            }
            m_Server.Dispose();
        }
    }
}
