using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace Instant_Photo_Publisher.Tests
{
	/// <summary>
	/// Starts frmMain as the program does and works its buttons. The test run has a HOME of its
	/// own, so the trial key and settings.ipp are the run's.
	/// </summary>
	internal static class App
	{
		public const string TrialKey = "Software\\Instant_Photo_Publisher\\30Trial";
		public static readonly string Settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Instant Photo Publisher/settings.ipp");

		public static frmMain Start()
		{
			frmMain main = new frmMain(false);
			main.Show();
			return main;
		}

		public static void Click(object form, string button)
		{
			((Button)Answers.Get(form, button)).PerformClick();
		}

		/// <summary>
		/// Clicks a button whose handler ends by opening a page. Mono here has no browser to hand
		/// it to, so that last step throws Win32Exception, after the work is done.
		/// </summary>
		public static void ClickOpeningPage(object form, string button)
		{
			try
			{
				Click(form, button);
			}
			catch(System.ComponentModel.Win32Exception)
			{
			}
		}

		public static object Call(object obj, string method, params object[] args)
		{
			try
			{
				return obj.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(obj, args);
			}
			catch(TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}

		public static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "Photos " + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>Writes a width x height image in the format of each name's extension.</summary>
		public static string Images(string folder, int width, int height, params string[] names)
		{
			foreach(string name in names)
			{
				Bitmap bitmap = new Bitmap(width, height);
				Graphics.FromImage(bitmap).Clear(Color.SteelBlue);
				ImageFormat format = ImageFormat.Jpeg;
				if(name.EndsWith(".png"))
				{
					format = ImageFormat.Png;
				}
				else if(name.EndsWith(".bmp"))
				{
					format = ImageFormat.Bmp;
				}
				bitmap.Save(Path.Combine(folder, name), format);
				bitmap.Dispose();
			}
			return folder;
		}

		/// <summary>Create Gallery on the folders, filled into the wizard as a user does.</summary>
		public static void CreateGallery(frmMain main, string title, params string[] folders)
		{
			Answers answers = new Answers();
			answers.Act(typeof(frmNewGallery), new EventHandler(new Wizard(title, folders).Fill));
			Click(main, "btnCreateGallery");
			answers.Dispose();
		}

		private class Wizard
		{
			private string title;
			private string[] folders;

			public Wizard(string title, string[] folders)
			{
				this.title = title;
				this.folders = folders;
			}

			public void Fill(object sender, EventArgs e)
			{
				frmNewGallery wizard = (frmNewGallery)sender;
				wizard.lstbxFolders.Items.AddRange(this.folders);
				wizard.txtTitle.Text = this.title;
				Click(wizard, "btnFinish");
			}
		}

		/// <summary>Creates a gallery of photos, saves it into a new folder and gives that folder.</summary>
		public static string SavedGallery(frmMain main, string photos)
		{
			string gallery = NewFolder();
			CreateGallery(main, "Trip", photos);
			Answers answers = new Answers();
			answers.Folder((FolderBrowserDialog)Answers.Get(main, "folderBrowserDialog1"), gallery);
			Click(main, "btnSaveThumb");
			answers.Dispose();
			return gallery;
		}

		/// <summary>Load Gallery on the folder's photosource.jpp, picked as a user does.</summary>
		public static void LoadGallery(frmMain main, string folder)
		{
			Answers answers = new Answers();
			answers.Files((OpenFileDialog)Answers.Get(main, "openFileDialog1"), folder, "photosource.jpp");
			Click(main, "btnLoadGallery");
			answers.Dispose();
		}

		public static XmlDocument Xml(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			return doc;
		}
	}
}
