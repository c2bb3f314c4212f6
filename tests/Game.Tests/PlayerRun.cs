using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    /// <summary>
    /// Runs the player program (player/) as the user would: a device is a working folder, the touch screen
    /// is the typed lines, and the game talks to an in-process server stand-in on loopback.
    /// </summary>
    sealed class PlayerRun
    {
        /// <summary>
        /// Found once per test process; FindRoot throws if no Game.sln sits above the test
        /// binaries.
        /// </summary>
        static readonly string Root = FindRoot();

        /// <summary>The repository's data/ folder, which the server stand-in and the player read.</summary>
        public static string DataDirectory { get { return Path.Combine(Root, "data"); } }

        /// <summary>A new device's first start to Top: start, accept the terms of use.</summary>
        public const string FirstStart = "tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\n";

        /// <summary>A later start on the same device: close the news page, start.</summary>
        public const string NextStart = "tap newsView OnButtonClickClose\ntap LoginScene OnButtonClickStart\n";

        /// <summary>Club creation in scene CreateClub: an area and a town picked from their lists, a name typed, decided.</summary>
        public const string CreateClub = "tap areaChoice OnButtonClick\ntap CreateClubAreaListGenerator TapItem 2\ntap townChoice OnButtonClick\n" +
            "tap CreateClubTownListGenerator TapItem 1\ntype nameInputField 青空FC\ntap CreateClubScene OnButtonClickPanelNameDecide\n";

        public readonly GameServer.Server Server;
        public readonly string Device;

        public PlayerRun()
        {
            Server = new GameServer.Server(Path.Combine(Root, "data"));
            // The player is told where the server listens through Server.Port, read at each Start.
            Server.Start(0);
            Device = NewDevice();
        }

        /// <summary>A run whose each new user is past the tutorials (the menu bar without the challenge missions) and gets what the test gives it as the server makes it.</summary>
        public static PlayerRun PastTutorials(Action<PlayerRun, GameServer.Player> give)
        {
            var run = new PlayerRun();
            // This replaces Server.Log; a test that sets Log again drops this hook.
            run.Server.Log = line =>
            {
                if (line.Contains("/create_dummy_user?"))
                {
                    // The hook runs when the create request is logged, so the last player is the
                    // one just made.
                    GameServer.Player player = System.Linq.Enumerable.Last(run.Server.State.Players);
                    player.User.tutorial = -1;
                    player.User.tutorial2.progress = 2;
                    give(run, player);
                }
            };
            return run;
        }

        public static string NewDevice()
        {
            // Every call gives a new, empty folder, so a new device has no saved settings or club.
            string dir = Path.Combine(Path.GetTempPath(), "game-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Starts the player on a device with the given typed lines (booting scene, when given, in place of Initial); returns what it printed.</summary>
        public string Start(string input, string device = null, int seconds = 120, string scene = null)
        {
            string dll = Path.Combine(Root, "player", "bin", Configuration, "net10.0", "player.dll");
            var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + (scene != null ? scene + " " : "") + "--quiet")
            {
                WorkingDirectory = device ?? Device,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["BFB_SERVER_URL"] = "http://127.0.0.1:" + Server.Port;
            info.Environment["GAME_DATA_DIR"] = Path.Combine(Root, "data");
            using (Process process = Process.Start(info))
            {
                // Stderr is drained in the background while stdin and stdout are handled, so a
                // full stderr pipe cannot block the player.
                var error = process.StandardError.ReadToEndAsync();
                // The quit line is always added, so the player ends even if the input has none;
                // closing stdin then gives it end of input.
                process.StandardInput.Write(input + "quit\n");
                process.StandardInput.Close();
                // This returns only once the player closes stdout, so the timeout below only
                // counts from then.
                string output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(seconds * 1000))
                {
                    process.Kill(true);
                }
                // Stderr comes after all of stdout, not interleaved with it.
                return output + error.Result;
            }
        }

        /// <summary>
        /// Starts the player and types the parts one after another, each ending with a look. Before part i (i &gt; 0) is typed,
        /// once the previous part's look has printed, between(i) runs (say, the server stops or comes back). Returns what it printed.
        /// </summary>
        public string StartInParts(string[] parts, Action<int> between, string device = null, int seconds = 180)
        {
            var info = StartInfo(device);
            var output = new System.Text.StringBuilder();
            var looks = new System.Threading.SemaphoreSlim(0);
            using (Process process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                process.OutputDataReceived += (sender, e) =>
                {
                    if (e.Data == null) return;
                    lock (output) output.AppendLine(e.Data);
                    // Only look prints a line starting with "scene: " ("== scene" lines do not),
                    // so the semaphore counts finished looks.
                    if (e.Data.StartsWith("scene: ", StringComparison.Ordinal)) looks.Release();
                };
                process.BeginOutputReadLine();
                DateTime end = DateTime.Now.AddSeconds(seconds);
                for (int i = 0; i < parts.Length; i++)
                {
                    if (i > 0)
                    {
                        TimeSpan left = end - DateTime.Now;
                        // When the deadline passes or a look never comes, the rest of the parts
                        // are not typed; quit is still sent below.
                        if (left <= TimeSpan.Zero || !looks.Wait(left)) break;
                        between(i);
                    }
                    process.StandardInput.Write(parts[i] + "look\n");
                    process.StandardInput.Flush();
                }
                process.StandardInput.Write("quit\n");
                process.StandardInput.Close();
                TimeSpan rest = end - DateTime.Now;
                // The player gets at least one second to exit, even when the deadline has already
                // passed.
                if (!process.WaitForExit((int)Math.Max(1000, rest.TotalMilliseconds)))
                {
                    process.Kill(true);
                }
                // The wait with no timeout also waits for the async output handlers to finish, so
                // nothing is appended after the return.
                process.WaitForExit();
                // The handler appends on another thread, so output is read under the same lock.
                lock (output) return output + error.Result;
            }
        }

        ProcessStartInfo StartInfo(string device)
        {
            string dll = Path.Combine(Root, "player", "bin", Configuration, "net10.0", "player.dll");
            var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --quiet")
            {
                WorkingDirectory = device ?? Device,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["BFB_SERVER_URL"] = "http://127.0.0.1:" + Server.Port;
            info.Environment["GAME_DATA_DIR"] = Path.Combine(Root, "data");
            return info;
        }

        static string Configuration
        {
            get
            {
                string here = AppContext.BaseDirectory;
                // The player is run from the same build configuration as this test assembly:
                // Release only when the test binaries sit under a Release folder.
                return here.Contains(Path.DirectorySeparatorChar + "Release" + Path.DirectorySeparatorChar) ? "Release" : "Debug";
            }
        }

        static string FindRoot()
        {
            for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (File.Exists(Path.Combine(dir, "Game.sln")))
                {
                    return dir;
                }
            }
            throw new InvalidOperationException("Game.sln not found above " + AppContext.BaseDirectory);
        }
    }
}
