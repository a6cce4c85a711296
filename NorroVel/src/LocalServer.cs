/*
 * Hosts one WorldServer on a background thread that ticks at a fixed 50 ms pace. Callers on other
 * threads start it, queue console commands, open a TCP listener and ask it to stop. Commands cross
 * threads through a concurrent queue and run between ticks on the world thread. The same queue
 * object is the lock that orders opening the listener against the shutdown that closes it. Output
 * reaches the caller only through the Logged and LogDebug events.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VelleMex.Util;
using VelleMex.World;

namespace NorroVel
{
    /// <summary>
    /// Runs a world on its own thread at 20 ticks a second, with a TCP port and the console
    /// </summary>
    public class LocalServer
    {
        /// <summary>
        /// Raised on whichever thread logs: the world thread during Run, or the caller's thread in
        /// OpenNet and ExecutionCommandConsole.
        /// </summary>
        public event StringEventHandler Logged;
        /// <summary>
        /// Raised every 20 ticks with tick, chunk and entity counts, and only when StartServer was
        /// given isLogDebug.
        /// </summary>
        public event StringEventHandler LogDebug;

        public bool IsStartWorld { get; private set; }
        public WorldServer World { get; private set; }

        /// <summary>
        /// The world seed of each slot
        /// </summary>
        private static readonly Dictionary<byte, long> seeds = new Dictionary<byte, long>();
        /// <summary>
        /// Filled by ExecutionCommandConsole on any thread and drained by the world loop before
        /// each tick; it is also the lock object for the listener and for shutdown.
        /// </summary>
        private readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        private TcpListener listener;
        /// <summary>
        /// Volatile so that the loop on the world thread sees the flag that ExitingWorld sets from
        /// another thread.
        /// </summary>
        private volatile bool exiting;
        /// <summary>
        /// Written by ExitingWorld and read once when the loop ends, to finish the stop message; it
        /// stays null if the loop ended through an exception alone.
        /// </summary>
        private string reason;

        /// <summary>
        /// Does nothing if a world is already running. A slot's seed is drawn once and kept in the
        /// static map, so starting the same slot again in this process reuses that seed.
        /// </summary>
        public void StartServer(byte slot, int version, bool isLogDebug)
        {
            if (IsStartWorld)
            {
                return;
            }
            if (!seeds.ContainsKey(slot))
            {
                seeds[slot] = new Random().Next();
            }
            long seed = seeds[slot];
            // Set before the thread starts, so a second call or a queued command sees the world as
            // running at once.
            IsStartWorld = true;
            exiting = false;
            // A background thread, so it does not keep the process alive on exit.
            new Thread(() => Run(seed, version, isLogDebug)) { IsBackground = true }.Start();
        }

        private void Run(long seed, int version, bool isLogDebug)
        {
            try
            {
                World = new WorldServer(seed);
                Log(Client.Text("World started, version ", "Мир запущен, версия ") + version + ", seed " + seed);
                Stopwatch stopwatch = Stopwatch.StartNew();
                // Tick n is due n*50 ms after the stopwatch started, which gives 20 ticks a
                // second.
                for (long tick = 1; !exiting; tick++)
                {
                    // Commands queued since the last tick run here, before World.Tick, and each is
                    // logged with its answer.
                    while (commands.TryDequeue(out string command))
                    {
                        Log(command + ": " + World.ExecuteCommand(command));
                    }
                    World.Tick();
                    if (isLogDebug && tick % 20 == 0)
                    {
                        LogDebug?.Invoke(this, new StringEventArgs(Client.Text("Ticks ", "Такты ") + tick + "\r\n"
                            + Client.Text("Chunks ", "Чанки ") + World.ChunkPr.Count + "\r\n"
                            + Client.Text("Entities ", "Сущности ") + World.LoadedEntityList.Count));
                    }
                    // Sleeps only until the tick's deadline. When the loop is behind, for example
                    // tick 10 reached at 530 ms, wait is -30 and the next tick starts at once, so
                    // the loop catches up instead of drifting.
                    long wait = tick * 50 - stopwatch.ElapsedMilliseconds;
                    if (wait > 0)
                    {
                        Thread.Sleep((int)wait);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from creating or ticking the world ends the loop, and only its
                // message is logged. The shutdown below still runs.
                Log(e.Message);
            }
            // Uses the same lock as OpenNet, so after IsStartWorld goes false no new listener can
            // be opened.
            lock (commands)
            {
                listener?.Stop();
                listener = null;
                Log(Client.Text("World stopped ", "Мир остановлен ") + reason);
                IsStartWorld = false;
            }
        }

        /// <summary>
        /// Opens the port on all interfaces. A failure, such as a port already in use, is logged
        /// and leaves no listener.
        /// </summary>
        public void OpenNet(int port)
        {
            lock (commands)
            {
                // A listener is only opened while a world is running.
                if (!IsStartWorld)
                {
                    return;
                }
                try
                {
                    listener = new TcpListener(IPAddress.Any, port);
                    listener.Start();
                    Log(Client.Text("Listening on port ", "Открыт порт ") + port);
                }
                catch (Exception e)
                {
                    listener = null;
                    Log(e.Message);
                }
            }
        }

        /// <summary>
        /// The command runs in a world tick; its answer goes to the log
        /// </summary>
        public void ExecutionCommandConsole(string text)
        {
            // A command sent while no world is running is reported and not kept.
            if (IsStartWorld)
            {
                commands.Enqueue(text);
            }
            else
            {
                Log(Client.Text("The world is not started", "Мир не запущен"));
            }
        }

        /// <summary>
        /// Asks the world to stop and returns at once
        /// </summary>
        public void ExitingWorld(string reason)
        {
            // The reason is stored before the volatile flag, so the loop sees it once it observes
            // the flag.
            this.reason = reason;
            exiting = true;
        }

        private void Log(string text) => Logged?.Invoke(this, new StringEventArgs(text));
    }
}
