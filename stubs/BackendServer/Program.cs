// A plain stand-in for the game's server: run it with
//   dotnet run --project stubs/BackendServer -- 8080
// and point the client's baseUrl at http://127.0.0.1:8080. It runs until killed (or Ctrl+C).

using System;
using System.Globalization;
using System.Threading;

namespace BackendServer {
	public static class Program {
		public static int Main(string[] args) {
			int port = 8080;
			if (args.Length > 1 || (args.Length == 1 && (!int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port) || port < 1 || port > 65535))) {
				Console.Error.WriteLine("usage: BackendServer [port]   (1 to 65535, default 8080)");
				return 2;
			}
			Server server = new Server();
			server.Log = Console.Out;
			try {
				server.Start(port);
			} catch (Exception e) {
				Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
				return 1;
			}
			Console.WriteLine("Backend stand-in listening on " + server.BaseUrl + "/ (records kept in memory only)");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => {
				e.Cancel = true;
				stop.Set();
			};
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
