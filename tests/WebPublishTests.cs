/*
 * Publishes saved galleries by FTP to the local server from FtpServer, which all tests in the
 * class share through IClassFixture, and checks what lands under its Root. WebGallery runs Preview
 * first so the web files exist. StartPublish fills frmPublish and clicks Publish, then Publish
 * pumps the message loop while thread_upload works. The full path through frmMain chains
 * Answers.Act handlers: ChooseWeb, then FillInAndPublish, then DoneWhenUploaded, which registers
 * itself again until Done is enabled. These handlers leave their results in fields that the test
 * reads after the Publish click returns.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Instant_Photo_Publisher.Tests
{
	public class WebPublishTests : IClassFixture<FtpServer>
	{
		private FtpServer ftp;

		public WebPublishTests(FtpServer ftp)
		{
			this.ftp = ftp;
		}

		/// <summary>A saved gallery after Preview, as Publish makes it before frmPublish opens.</summary>
		private static string WebGallery()
		{
			frmMain main = App.Start();
			string gallery = App.SavedGallery(main, App.Images(App.NewFolder(), 40, 30, "a.jpg", "b.png"));
			App.ClickOpeningPage(main, "btnPreview");
			main.Close();
			return gallery;
		}

		/// <summary>Opens frmPublish on the gallery, fills it in and clicks Publish until it is done.</summary>
		private static frmPublish Publish(string gallery, string password, string directory, bool delete)
		{
			frmPublish publish = StartPublish(gallery, password, directory, delete);
			// The loop stops after 400 rounds of 50 ms, when no upload thread was started, or when
			// the thread has ended and either Done or Publish is enabled again.
			for(int i = 0; i < 400 && publish.thread_upload != null && (publish.thread_upload.IsAlive || !(publish.btnDone.Enabled || publish.btnPublish.Enabled)); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			// One last DoEvents lets the final status updates reach the form before it is read.
			Application.DoEvents();
			return publish;
		}

		private static frmPublish StartPublish(string gallery, string password, string directory, bool delete)
		{
			frmPublish publish = new frmPublish();
			// directory is the local gallery folder to upload.
			publish.directory = gallery;
			publish.Show();
			((TextBox)Answers.Get(publish, "txtServerName")).Text = "127.0.0.1";
			((TextBox)Answers.Get(publish, "txtUserName")).Text = "gallery";
			((TextBox)Answers.Get(publish, "txtPassword")).Text = password;
			((TextBox)Answers.Get(publish, "txtDirectory")).Text = directory;
			((CheckBox)Answers.Get(publish, "chBxDelete")).Checked = delete;
			App.Click(publish, "btnPublish");
			return publish;
		}

		private Answers answers;
		/// <summary>
		/// Counts how many times DoneWhenUploaded has waited; it gives up at 600.
		/// </summary>
		private int polls;
		private string status;
		private int overall;
		private int fileMaximum;

		[Fact]
		public void PublishToTheWebUploadsTheGalleryAndDoneRemembersThePassword()
		{
			frmMain main = App.Start();
			App.SavedGallery(main, App.Images(App.NewFolder(), 40, 30, "a.jpg", "b.png"));

			this.answers = new Answers();
			this.answers.Act(typeof(frmChosePublishMethod), new EventHandler(this.ChooseWeb));
			this.answers.Act(typeof(frmPublish), new EventHandler(this.FillInAndPublish));
			App.Click(main, "btnPublish");
			this.answers.Dispose();
			main.Close();

			Assert.EndsWith("GALLERY UPLOAD FINISHED.", this.status);
			Assert.True(this.overall > 0 && this.fileMaximum > 0);
			// The directory "my trip" is created on the server as my_trip.
			string remote = Path.Combine(this.ftp.Root, "my_trip");
			foreach(string file in new string[] {"index.html", "photogallery.swf", "photosindex.xml", "swfobject.js", "a.jpg", "b.jpg", "thumbnails/a.jpg", "thumbnails/b.jpg"})
			{
				Assert.True(File.Exists(Path.Combine(remote, file)), file);
			}
			XmlNode stored = App.Xml(App.Settings).SelectSingleNode("/settings/publish");
			Assert.Equal("127.0.0.1", stored.Attributes["server"].Value);
			Assert.Equal("true", stored.Attributes["remember"].Value);
			// The remembered password is not stored as the plain text typed.
			Assert.DoesNotContain("secret", stored.Attributes["pass"].Value);

			// A new frmPublish fills in the remembered user and password.
			frmPublish again = new frmPublish();
			again.Show();
			Assert.Equal("secret", ((TextBox)Answers.Get(again, "txtPassword")).Text);
			Assert.Equal("gallery", ((TextBox)Answers.Get(again, "txtUserName")).Text);
			again.Close();
		}

		private void ChooseWeb(object sender, EventArgs e)
		{
			((RadioButton)Answers.Get(sender, "rbtnToTheWeb")).Checked = true;
			App.Click(sender, "btnOK");
		}

		private void FillInAndPublish(object sender, EventArgs e)
		{
			((TextBox)Answers.Get(sender, "txtServerName")).Text = "127.0.0.1";
			((TextBox)Answers.Get(sender, "txtUserName")).Text = "gallery";
			((TextBox)Answers.Get(sender, "txtPassword")).Text = "secret";
			((TextBox)Answers.Get(sender, "txtDirectory")).Text = "my trip";
			((CheckBox)Answers.Get(sender, "chxbxRememberPass")).Checked = true;
			App.Click(sender, "btnPublish");
			// DoneWhenUploaded is registered only after Publish is clicked, so it only sees the
			// form once the upload has started.
			this.answers.Act(typeof(frmPublish), new EventHandler(this.DoneWhenUploaded));
		}

		/// <summary>Clicks Done once the upload has finished; gives up after 30 seconds.</summary>
		private void DoneWhenUploaded(object sender, EventArgs e)
		{
			frmPublish publish = (frmPublish)sender;
			if(!publish.btnDone.Enabled && this.polls++ < 600)
			{
				this.answers.Act(typeof(frmPublish), new EventHandler(this.DoneWhenUploaded));
				return;
			}
			// The status and progress values are captured before Done closes the form.
			this.status = publish.txtStatus.Text;
			this.overall = ((ProgressBar)Answers.Get(publish, "prgBarPerAll")).Value;
			this.fileMaximum = publish.prgBarPerFile.Maximum;
			App.Click(publish, "btnDone");
		}

		[Fact]
		public void PublishingAgainWithDeleteLeavesJustTheNewUpload()
		{
			string gallery = WebGallery();
			string remote = Path.Combine(this.ftp.Root, "again");
			// Old files and a nested old folder on the server must be gone after a publish with
			// delete.
			Directory.CreateDirectory(Path.Combine(remote, "thumbnails/old"));
			File.WriteAllText(Path.Combine(remote, "old.jpg"), "old");
			File.WriteAllText(Path.Combine(remote, "thumbnails/old/old.jpg"), "old");

			Answers answers = new Answers();
			// As under a debugger on Windows: a control touched from another thread throws.
			Control.CheckForIllegalCrossThreadCalls = true;
			frmPublish publish = Publish(gallery, "secret", "again", true);
			Control.CheckForIllegalCrossThreadCalls = false;
			answers.Dispose();

			// The single message is the delete confirmation that chBxDelete causes, as the closing
			// test below also shows.
			Assert.Equal(1, answers.Messages.Count);
			Assert.Contains("-- \r\nDELETED CONTENT OF FOLDER...CONTINUING \r\n--", publish.txtStatus.Text);
			Assert.EndsWith("GALLERY UPLOAD FINISHED.", publish.txtStatus.Text);
			Assert.False(File.Exists(Path.Combine(remote, "old.jpg")));
			Assert.False(Directory.Exists(Path.Combine(remote, "thumbnails/old")));
			Assert.True(File.Exists(Path.Combine(remote, "thumbnails/a.jpg")));
			publish.Close();
		}

		[Fact]
		public void ClosingDuringTheUploadAsksAndStopsIt()
		{
			// Closed while the upload thread sleeps after deleting the folder's old content.
			string gallery = WebGallery();
			Answers answers = new Answers();
			frmPublish publish = StartPublish(gallery, "secret", "closed", true);
			// The loop waits up to 500 rounds of 10 ms for the status line that marks the old
			// content as deleted.
			for(int i = 0; i < 500 && !publish.txtStatus.Text.Contains("CONTINUING \r\n--"); i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			publish.Close();
			answers.Dispose();

			// The close asks for confirmation after the delete question, and the upload then
			// stops.
			Assert.Equal(new object[] {"Are you sure you want to delete all content in selected directory?", "Upload in progress. Do you want to exit Publish Wizard?"}, answers.Messages.ToArray());
			// The upload thread has to end within 5 seconds of the close.
			Assert.True(publish.thread_upload.Join(5000));
			Assert.False(File.Exists(Path.Combine(this.ftp.Root, "closed/index.html")));
		}

		[Theory]
		[InlineData("Yes", true)]
		[InlineData("No", false)]
		public void EmptyDirectoryAsksWhetherToUploadIntoTheServersFolder(string answer, bool uploaded)
		{
			string gallery = WebGallery();
			// photosindex.xml is removed from the server root first, so the Yes case can show a
			// fresh upload there even if an earlier run put it there.
			File.Delete(Path.Combine(this.ftp.Root, "photosindex.xml"));

			Answers answers = new Answers();
			// frmUploadMissingDir appears because the directory box is empty; it is answered with
			// the case's Yes or No.
			answers.Click(typeof(frmUploadMissingDir), answer);
			frmPublish publish = Publish(gallery, "secret", "", false);
			answers.Dispose();

			// The answer was used, so the question was asked.
			Assert.False(answers.Pending);
			Assert.Equal(uploaded, File.Exists(Path.Combine(this.ftp.Root, "photosindex.xml")));
			Assert.Equal(uploaded, publish.txtStatus.Text.EndsWith("GALLERY UPLOAD FINISHED."));
			// After No, Publish is enabled again for another try.
			Assert.Equal(!uploaded, publish.btnPublish.Enabled);
			publish.Close();
		}

		[Theory]
		[InlineData("", "You did not enter your password.")]
		[InlineData("wrong", "530 ")]
		public void RefusedPasswordIsShownAndPublishStaysEnabled(string password, string status)
		{
			frmPublish publish = Publish(WebGallery(), password, "refused", false);

			Assert.Contains(status, publish.txtStatus.Text);
			Assert.True(publish.btnPublish.Enabled);
			// A refused login creates no remote folder.
			Assert.False(Directory.Exists(Path.Combine(this.ftp.Root, "refused")));
			publish.Close();
		}
	}
}
