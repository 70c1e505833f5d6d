/*
 * Covers Preview, which writes the web gallery into the saved gallery's folder, as well as Publish
 * to a CD folder and Help. Tests save a gallery with App.SavedGallery and click buttons whose
 * handlers end by opening a page through App.ClickOpeningPage. They then check the files and
 * photosindex.xml written. The CD tests answer frmChosePublishMethod with handlers that read the
 * answers, target and gallery fields, so each test sets those fields before clicking Publish.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Instant_Photo_Publisher.Tests
{
	public class PreviewPublishTests
	{
		private Answers answers;
		private string target;

		[Fact]
		public void PreviewWritesTheWebGalleryIntoTheGalleryFolder()
		{
			// Deleting settings.ipp makes frmMain write fresh defaults, so a quality change saved
			// by another test, such as recompress False, cannot alter the sizes checked here.
			File.Delete(App.Settings);
			frmMain main = App.Start();
			string gallery = App.SavedGallery(main, App.Images(App.NewFolder(), 1200, 900, "a.jpg", "b.png", "c.bmp"));

			Answers answers = new Answers();
			App.ClickOpeningPage(main, "btnPreview");
			answers.Dispose();

			Assert.Empty(answers.Messages);
			// With the default settings, the 1200 wide photo comes out 1024 wide.
			Assert.Equal(1024, Image.FromFile(Path.Combine(gallery, "a.jpg")).Width);
			// The png is written as b.jpg.
			Assert.True(File.Exists(Path.Combine(gallery, "b.jpg")));
			Assert.Equal(150, Image.FromFile(Path.Combine(gallery, "thumbnails/c.jpg")).Width);
			XmlDocument index = App.Xml(Path.Combine(gallery, "photosindex.xml"));
			Assert.Equal(3, index.SelectNodes("//photoinfo").Count);
			// The thumbnail path is stored relative to the gallery folder.
			Assert.Equal("thumbnails/b.jpg", index.SelectSingleNode("//photoinfo[@filename='b.jpg']/@thumbnail").Value);
			Assert.Equal("Trip", index.SelectSingleNode("//gallery/@title").Value);
			foreach(string viewer in new string[] {"index.html", "photogallery.swf", "swfobject.js"})
			{
				Assert.True(File.Exists(Path.Combine(gallery, viewer)), viewer);
			}
			main.Close();
		}

		[Fact]
		public void WithoutRecompressJpegsAreOnlyResizedAndAMissingOneIsReported()
		{
			File.Delete(App.Settings);
			frmMain main = App.Start();
			// recompress is switched off after frmMain has started; the test relies on Preview
			// reading the setting when it runs.
			XmlDocument settings = App.Xml(App.Settings);
			settings.SelectSingleNode("/settings/quality/@recompress").Value = "False";
			settings.Save(App.Settings);
			string photos = App.Images(App.NewFolder(), 40, 30, "small.jpg", "gone.jpg");
			// big.jpg goes into the same folder at 1200x900, next to the two small 40x30 photos.
			App.Images(photos, 1200, 900, "big.jpg");
			string gallery = App.SavedGallery(main, photos);
			// gone.jpg is deleted after the gallery is saved, so Preview meets a photo that the
			// gallery lists but the disk no longer has.
			File.Delete(Path.Combine(photos, "gone.jpg"));

			Answers answers = new Answers();
			App.ClickOpeningPage(main, "btnPreview");
			answers.Dispose();

			Assert.Equal(new object[] {"Main image: gone.jpg is missing. Galley will be saved without it."}, answers.Messages.ToArray());
			// Without recompression, a photo already under the size limit is copied byte for byte.
			Assert.Equal(File.ReadAllBytes(Path.Combine(photos, "small.jpg")), File.ReadAllBytes(Path.Combine(gallery, "small.jpg")));
			Assert.Equal(1024, Image.FromFile(Path.Combine(gallery, "big.jpg")).Width);
			// Two entries remain: three photos minus the missing one.
			Assert.Equal(2, App.Xml(Path.Combine(gallery, "photosindex.xml")).SelectNodes("//photoinfo").Count);
			main.Close();
		}

		[Fact]
		public void PreviewOfALoadedGalleryWritesIntoItsOwnFolder()
		{
			frmMain main = App.Start();
			string first = App.SavedGallery(main, App.Images(App.NewFolder(), 40, 30, "a.jpg"));
			// A second SavedGallery on the same frmMain gives a second gallery in its own folder.
			string second = App.SavedGallery(main, App.Images(App.NewFolder(), 40, 30, "b.jpg"));
			main.Close();
			string more = App.Images(App.NewFolder(), 40, 30, "c.jpg");

			frmMain loaded = App.Start();
			// After loading the first gallery, the added c.jpg and the preview both go into that
			// gallery's folder; loading the second gallery moves the next preview to its folder,
			// and the folder c.jpg came from gets no index.
			App.LoadGallery(loaded, first);
			Answers answers = new Answers();
			answers.Files((OpenFileDialog)Answers.Get(loaded, "openFileDialog1"), more, "c.jpg");
			App.Click(loaded, "btnAddImage");
			App.ClickOpeningPage(loaded, "btnPreview");
			answers.Dispose();
			App.LoadGallery(loaded, second);
			App.ClickOpeningPage(loaded, "btnPreview");
			loaded.Close();

			// a.jpg plus the added c.jpg.
			Assert.Equal(2, App.Xml(Path.Combine(first, "photosindex.xml")).SelectNodes("//photoinfo").Count);
			Assert.Equal(1, App.Xml(Path.Combine(second, "photosindex.xml")).SelectNodes("//photoinfo").Count);
			Assert.False(File.Exists(Path.Combine(more, "photosindex.xml")));
		}

		[Fact]
		public void PublishToCdFolderCopiesTheGalleryAndOpensTheFolder()
		{
			frmMain main = App.Start();
			App.SavedGallery(main, App.Images(App.NewFolder(), 40, 30, "a.jpg"));
			// target is set before the click because ChooseCd reads it when the choice form opens.
			this.target = App.NewFolder();

			this.answers = new Answers();
			this.answers.Act(typeof(frmChosePublishMethod), new EventHandler(this.ChooseCd));
			App.Click(main, "btnPublish");
			this.answers.Dispose();

			Assert.Equal(1, this.answers.Messages.Count);
			Assert.StartsWith("The publish folder was created.", (string)this.answers.Messages[0]);
			foreach(string file in new string[] {"photogallery.exe", "autorun.inf", "photosindex.xml", "a.jpg", "thumbnails/a.jpg"})
			{
				Assert.True(File.Exists(Path.Combine(this.target, file)), file);
			}
			main.Close();
		}

		/// <summary>
		/// Picks the folder option, answers its folder browser with target and confirms with OK.
		/// </summary>
		private void ChooseCd(object sender, EventArgs e)
		{
			((RadioButton)Answers.Get(sender, "rbtnPublishToFolder")).Checked = true;
			this.answers.Folder((FolderBrowserDialog)Answers.Get(sender, "folderBrowserDialog1"), this.target);
			App.Click(sender, "btnOK");
		}

		private string gallery;

		[Fact]
		public void PublishToCdFolderReportsAPhotoThatCouldNotBeCopied()
		{
			frmMain main = App.Start();
			// ChooseCdWithoutThePhoto reads this field to find the photo it deletes.
			this.gallery = App.SavedGallery(main, App.Images(App.NewFolder(), 40, 30, "a.jpg"));
			this.target = App.NewFolder();

			this.answers = new Answers();
			this.answers.Act(typeof(frmChosePublishMethod), new EventHandler(this.ChooseCdWithoutThePhoto));
			App.Click(main, "btnPublish");
			this.answers.Dispose();

			Assert.Equal(new object[] {"Problems during saving process, please chose another folder."}, this.answers.Messages.ToArray());
			main.Close();
		}

		private void ChooseCdWithoutThePhoto(object sender, EventArgs e)
		{
			// a.jpg is removed from the gallery folder before OK, so copying it into the publish
			// folder fails.
			File.Delete(Path.Combine(this.gallery, "a.jpg"));
			this.ChooseCd(sender, e);
			((Form)sender).Close();
		}

		[Fact]
		public void HelpFindsItsPage()
		{
			frmMain main = App.Start();
			Answers answers = new Answers();
			App.ClickOpeningPage(main, "btnHelp");
			answers.Dispose();

			Assert.Empty(answers.Messages);
			main.Close();
		}
	}
}
