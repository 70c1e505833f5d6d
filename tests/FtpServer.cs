using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Instant_Photo_Publisher.Tests
{
	/// <summary>
	/// A real FTP server on this machine for the publish tests: Debian's python3-pyftpdlib on
	/// 127.0.0.1 port 21, user "gallery", password "secret", serving Root.
	/// </summary>
	public class FtpServer : IDisposable
	{
		public readonly string Root = App.NewFolder();
		private Process server;

		public FtpServer()
		{
			ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 21 -w -d \"" + this.Root + "\" -u gallery -P secret");
			start.UseShellExecute = false;
			start.RedirectStandardError = true;
			this.server = Process.Start(start);
			this.server.BeginErrorReadLine();
			for(int i = 0; i < 100; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", 21).Close();
					return;
				}
				catch(SocketException)
				{
					Thread.Sleep(100);
				}
			}
		}

		public void Dispose()
		{
			this.server.Kill();
		}
	}
}
