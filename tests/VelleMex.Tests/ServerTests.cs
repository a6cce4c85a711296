/*
 * Runs a LocalServer end to end and collects its Logged lines in a blocking queue. WaitLog takes
 * lines until one starts with the wanted prefix, dropping the others, and throws TimeoutException
 * if any single wait passes 30 seconds. Each test asserts by waiting for the line it expects.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NorroVel;
using VelleMex.Util;
using Xunit;

namespace VelleMex.Tests
{
    public class ServerTests
    {
        private readonly LocalServer server = new LocalServer();
        private readonly BlockingCollection<string> log = new BlockingCollection<string>();

        public ServerTests()
        {
            // Set before any world starts, so each world preloads only 5 x 5 chunks.
            MvkStatic.OverviewChunkMaxNet = 2;
            server.Logged += (sender, e) => log.Add(e.Text);
        }

        private string WaitLog(string start)
        {
            while (log.TryTake(out string line, 30000))
                if (line.StartsWith(start)) return line;
            throw new TimeoutException(start);
        }

        [Fact]
        public void ConsoleAnswersSeedAndUnknownCommand()
        {
            server.StartServer(3, Client.GetIndexVersion(), true);
            WaitLog("World started");
            server.ExecutionCommandConsole("seed");
            // The console echoes each command name, a colon and the answer, here the running
            // world's seed.
            Assert.Equal("seed: " + server.World.Info.Seed, WaitLog("seed:"));
            server.ExecutionCommandConsole("nosuch");
            Assert.Equal("nosuch: Command 'nosuch' not found", WaitLog("nosuch:"));
            server.ExitingWorld("");
            WaitLog("World stopped");
        }

        [Fact]
        public void StopClearsStartAndClosesPortAndSlotKeepsSeed()
        {
            // Binding to port 0 makes the system pick a free port, and the probe is stopped so the
            // server can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server.StartServer(4, Client.GetIndexVersion(), false);
            server.OpenNet(port);
            WaitLog("Listening on port " + port);
            WaitLog("World started");
            long seed = server.World.Info.Seed;
            using (var client = new TcpClient()) client.Connect(IPAddress.Loopback, port);
            server.ExitingWorld("test");
            Assert.Equal("World stopped test", WaitLog("World stopped"));
            // After the stop, IsStartWorld must turn false within 5 seconds, and a new connection
            // must be refused.
            Assert.True(SpinWait.SpinUntil(() => !server.IsStartWorld, 5000));
            Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, port));
            // Starting again with the same first argument, 4, must bring back the same seed.
            server.StartServer(4, Client.GetIndexVersion(), false);
            WaitLog("World started");
            Assert.Equal(seed, server.World.Info.Seed);
            server.ExitingWorld("");
            WaitLog("World stopped");
        }
    }
}
