using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace Instant_Photo_Publisher
{
	/// <summary>
	/// The FTP client of frmPublish: a control connection on port 21 and a passive data
	/// connection for each upload or listing. It runs on frmPublish's upload thread; a login or a
	/// command that the server refuses is shown in the status box, Publish is enabled again and
	/// the upload thread ends.
	/// </summary>
	public class FtpClient
	{
		private string server;
		private string user;
		private string pass;
		private frmPublish publish;
		private TcpClient control;
		private StreamReader reader;
		private string reply;
		private long fileLength;
		private long fileSent;

		public FtpClient(string server, string user, string pass, frmPublish publish)
		{
			this.server = server;
			this.user = user;
			this.pass = pass;
			this.publish = publish;
		}

		public void Login()
		{
			try
			{
				this.control = new TcpClient(this.server, 21);
			}
			catch(SocketException ex)
			{
				this.Fail(ex.Message);
			}
			this.reader = new StreamReader(this.control.GetStream(), Encoding.UTF8);
			this.Check(this.ReadReply());
			int code = this.Command("USER " + this.user);
			if(code == 331)
			{
				this.Send("PASS " + this.pass);
			}
			else
			{
				this.Check(code);
			}
			this.Send("TYPE I");
		}

		/// <summary>
		/// A folder that is there already is no error, since the same gallery is published again;
		/// one that could not be made shows when ChangeDir refuses it.
		/// </summary>
		public void MakeDir(string name)
		{
			int code = this.Command("MKD " + name);
			if(code != 550)
			{
				this.Check(code);
			}
		}

		public void ChangeDir(string name)
		{
			this.Send("CWD " + name);
		}

		/// <summary>
		/// Removes the folder name, which frmPublish has just made and entered, with all it holds,
		/// and makes and enters it again empty, so that the upload goes on into it.
		/// </summary>
		public void RemoveNonEmptyDirectory(string name)
		{
			this.ChangeDir("..");
			this.DeleteTree(name);
			this.MakeDir(name);
			this.ChangeDir(name);
		}

		/// <summary>
		/// Stores the local file under its own name in the current remote folder and moves
		/// frmPublish's per-file progress bar.
		/// </summary>
		public void Upload(string path)
		{
			string name = path.Substring(path.LastIndexOfAny(new char[] {'\\', '/'}) + 1);
			FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
			TcpClient data = this.OpenData();
			this.Send("STOR " + name);

			NetworkStream stream = data.GetStream();
			byte[] buffer = new byte[65536];
			int count;
			this.fileLength = file.Length;
			this.fileSent = 0;
			while((count = file.Read(buffer, 0, buffer.Length)) > 0)
			{
				stream.Write(buffer, 0, count);
				this.fileSent += count;
				this.publish.Invoke(new MethodInvoker(this.ShowFileProgress));
			}
			file.Close();
			data.Close();
			this.Check(this.ReadReply());
		}

		public void Close()
		{
			if(this.control != null)
			{
				byte[] quit = Encoding.UTF8.GetBytes("QUIT\r\n");
				this.control.GetStream().Write(quit, 0, quit.Length);
				this.control.Close();
				this.control = null;
			}
		}

		/// <summary>
		/// Deletes the files of folder name, each subfolder the same way, then the folder itself.
		/// A name that DELE refuses is taken for a subfolder.
		/// </summary>
		private void DeleteTree(string name)
		{
			this.ChangeDir(name);
			foreach(string entry in this.NameList())
			{
				if(this.Command("DELE " + entry) >= 400)
				{
					this.DeleteTree(entry);
				}
			}
			this.ChangeDir("..");
			this.Send("RMD " + name);
		}

		private ArrayList NameList()
		{
			TcpClient data = this.OpenData();
			this.Send("NLST");
			StreamReader listing = new StreamReader(data.GetStream(), Encoding.UTF8);
			ArrayList names = new ArrayList();
			string line;
			while((line = listing.ReadLine()) != null)
			{
				names.Add(line.Substring(line.LastIndexOf('/') + 1));
			}
			data.Close();
			this.Check(this.ReadReply());
			return names;
		}

		/// <summary>
		/// Asks for passive mode and connects to the port of the reply "227 ... (h1,h2,h3,h4,p1,p2)"
		/// on the server of the control connection.
		/// </summary>
		private TcpClient OpenData()
		{
			this.Send("PASV");
			int start = this.reply.IndexOf('(') + 1;
			string[] numbers = this.reply.Substring(start, this.reply.IndexOf(')') - start).Split(',');
			int port = Convert.ToInt32(numbers[4]) * 256 + Convert.ToInt32(numbers[5]);
			return new TcpClient(this.server, port);
		}

		/// <summary>
		/// Sends a command that the server must accept.
		/// </summary>
		private void Send(string command)
		{
			this.Check(this.Command(command));
		}

		/// <summary>
		/// A reply code of 400 or more is a refusal.
		/// </summary>
		private void Check(int code)
		{
			if(code >= 400)
			{
				this.Fail(this.reply);
			}
		}

		private int Command(string command)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(command + "\r\n");
			this.control.GetStream().Write(bytes, 0, bytes.Length);
			return this.ReadReply();
		}

		/// <summary>
		/// Reads one reply, the last line of a multi-line one ("123-" ... "123 "), and gives its code.
		/// </summary>
		private int ReadReply()
		{
			this.reply = this.reader.ReadLine();
			if(this.reply == null)
			{
				this.Fail("The server closed the connection.");
			}
			if(this.reply.Length > 3 && this.reply[3] == '-')
			{
				string last = this.reply.Substring(0, 3) + " ";
				while(!this.reply.StartsWith(last))
				{
					this.reply = this.reader.ReadLine();
				}
			}
			return Convert.ToInt32(this.reply.Substring(0, 3));
		}

		/// <summary>
		/// Shows the server's answer, enables Publish again and ends the upload thread.
		/// </summary>
		private void Fail(string message)
		{
			this.reply = message;
			this.publish.Invoke(new MethodInvoker(this.ShowFailure));
			this.Close();
			this.publish.thread_upload.Abort();
		}

		private void ShowFailure()
		{
			this.publish.txtStatus.SelectedText = this.reply + "\r\n";
			this.publish.txtStatus.ScrollToCaret();
			this.publish.btnPublish.Enabled = true;
			this.publish.btnCancel.Enabled = false;
		}

		private void ShowFileProgress()
		{
			this.publish.prgBarPerFile.Maximum = (int)this.fileLength;
			this.publish.prgBarPerFile.Value = (int)this.fileSent;
		}
	}
}
