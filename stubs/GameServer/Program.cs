// Game server stand-in: the command line (port, data folder, what the server reports) and the run until Ctrl+C / SIGTERM.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		const string Usage =
@"usage: GameServer [PORT] [options]       (serves http://127.0.0.1:PORT/api/v1/<command>; PORT defaults to 8780)
  --port N                      port to listen on (0: any free one)
  --data DIR                    folder of the CSV master tables (default: the repository's data/)
  --newest-client-version N     newest_client_version to report (default: the version the client sends)
  --client-update-location URL  client_update_location to report
  --redirect-url URL            get_url_redirect's url (default: this server)
  --pending                     application_pending_flag = 1
  --maintenance                 every command answers result_code 100
  --payment-transaction-type N  login's payment_transaction_type (default 2)
  --clock-start TIME            the server's clock starts at TIME (yyyy-MM-dd HH:mm, local) and runs on from there";

		public static int Main(string[] args)
		{
			int port = Server.DefaultPort;
			string data = null;
			var settings = new Settings();
			DateTime? clockStart = null;
			try
			{
				for (int i = 0; i < args.Length; i++)
				{
					string arg = args[i];
					switch (arg)
					{
					case "-h":
					case "--help":
						Console.WriteLine(Usage);
						return 0;
					case "--port": port = Number(args, ++i); break;
					case "--data": data = Value(args, ++i); break;
					case "--newest-client-version": settings.NewestClientVersion = Number(args, ++i); break;
					case "--client-update-location": settings.ClientUpdateLocation = Value(args, ++i); break;
					case "--redirect-url": settings.RedirectUrl = Value(args, ++i); break;
					case "--pending": settings.ApplicationPending = true; break;
					case "--maintenance": settings.Maintenance = true; break;
					case "--payment-transaction-type": settings.PaymentTransactionType = Number(args, ++i); break;
					case "--clock-start": clockStart = Time(args, ++i); break;
					default:
						if (arg.StartsWith("-", StringComparison.Ordinal))
						{
							throw new ArgumentException("unknown option " + arg);
						}
						port = Number(args, i);
						break;
					}
				}
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine(Usage);
				return 2;
			}

			using (var server = new Server(data))
			{
				server.Settings.NewestClientVersion = settings.NewestClientVersion;
				server.Settings.ClientUpdateLocation = settings.ClientUpdateLocation;
				server.Settings.RedirectUrl = settings.RedirectUrl;
				server.Settings.ApplicationPending = settings.ApplicationPending;
				server.Settings.Maintenance = settings.Maintenance;
				server.Settings.PaymentTransactionType = settings.PaymentTransactionType;
				if (clockStart.HasValue)
				{
					DateTime started = DateTime.Now;
					server.Clock = () => clockStart.Value + (DateTime.Now - started);
				}
				server.Log = line => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ", CultureInfo.InvariantCulture) + line);

				var stop = new ManualResetEventSlim();
				Action<PosixSignalContext> onSignal = context => { context.Cancel = true; stop.Set(); };
				using var onInterrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal);
				using var onTerminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal);

				server.Start(port);
				int tables = 0;
				foreach (var table in server.Masters.Tables)
				{
					tables++;
				}
				Console.WriteLine("game server stand-in on " + server.BaseUrl + "api/v1/ ("
					+ tables + " master tables from " + (server.Masters.Directory ?? "nowhere") + "); Ctrl+C or SIGTERM stops it");
				stop.Wait();
			}
			return 0;
		}

		static string Value(string[] args, int i)
		{
			if (i >= args.Length)
			{
				throw new ArgumentException("missing value after " + args[i - 1]);
			}
			return args[i];
		}

		static DateTime Time(string[] args, int i)
		{
			DateTime time;
			string value = Value(args, i);
			if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
			{
				throw new ArgumentException("not a time: " + value);
			}
			return time;
		}

		static int Number(string[] args, int i)
		{
			int number;
			string value = Value(args, i);
			if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
			{
				throw new ArgumentException("not a number: " + value);
			}
			return number;
		}
	}
}
