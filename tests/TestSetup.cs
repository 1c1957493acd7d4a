using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using RentaBex.WelviNor.Plugin.Manager;
using UnityEngine;
using Xunit;

// The engine's frame loop, scenes and singletons are global, as in one Unity player: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bang.Tests
{
    /// <summary>
    /// Each test starts on an empty player whose data folder is a new temporary folder, with a new persistence and a new connection manager:
    /// the logics that an earlier test left following its connection (and reconnecting it) follow the old one.
    /// </summary>
    public abstract class GameTest
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "bang-tests-" + Guid.NewGuid());

        protected GameTest()
        {
            // Set first, so the reset and the new persistence that follow resolve their files in
            // this test's own folder.
            Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
            EngineLoop.Reset();
            PersistenceManager.Persistence = new Assets.Code.Model.Persistence.BangPersistence();
            // Clearing the private static singleton makes the next Instance access build a new
            // manager. A renamed field makes this throw in every test.
            typeof(NordadexNetManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Runs frames until the condition holds, twenty seconds (wall time) at most: the servers, the look-ups and the
        /// links answer on their own threads, at their own pace, whatever the frames' game time.
        /// </summary>
        protected static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Returning false instead of throwing lets each caller's Assert.True report the
                // wait that ran out.
                if (watch.ElapsedMilliseconds > 20000)
                {
                    return false;
                }
                EngineLoop.Frame();
                // Gives the other threads time between frames instead of spinning on the
                // condition.
                Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>A loopback port free now, for a stand-in server.</summary>
        protected static int FreePort()
        {
            // Port 0 lets the system choose. The listener is stopped again so the server can bind
            // the port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
