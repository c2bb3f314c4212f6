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
        static readonly string Root = FindRoot();

        public readonly GameServer.Server Server;
        public readonly string Device;

        public PlayerRun()
        {
            Server = new GameServer.Server(Path.Combine(Root, "data"));
            Server.Start(0);
            Device = NewDevice();
        }

        public static string NewDevice()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Starts the player on a device with the given typed lines; returns what it printed.</summary>
        public string Start(string input, string device = null, int seconds = 120)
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
            using (Process process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(input + "quit\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(seconds * 1000))
                {
                    process.Kill(true);
                }
                return output + error.Result;
            }
        }

        static string Configuration
        {
            get
            {
                string here = AppContext.BaseDirectory;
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
