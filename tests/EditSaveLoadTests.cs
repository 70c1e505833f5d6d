/*
 * Covers editing a thumbnail's category, removing thumbnails, saving a gallery to photosource.jpp
 * and loading it back, and the refusal to save into a photo source folder. Each test makes fresh
 * image folders with App.Images and NewFolder and builds a gallery through the wizard. It then
 * sets controls fetched by name with Answers.Get and checks the XML written and the form's fields.
 * Dialogs are answered by an Answers object made before a click and disposed after it, and the
 * test reads the shown texts from its Messages.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Instant_Photo_Publisher.Tests
{
	public class EditSaveLoadTests
	{
		[Fact]
		public void EditingStoresANewCategoryAndRemoveTakesThePhotoOut()
		{
			// The Guid suffix makes the name unique, so a category left in the run's settings.ipp
			// by another test cannot satisfy the assert below.
			string category = "Beach " + Guid.NewGuid().ToString("N");
			frmMain main = App.Start();
			App.CreateGallery(main, "Trip", App.Images(App.NewFolder(), 40, 30, "a.jpg", "c.bmp"));
			ThumbImage first = (ThumbImage)main.thumbnails[0];
			ThumbImage second = (ThumbImage)main.thumbnails[1];

			ComboBox box = (ComboBox)Answers.Get(first, "cmbxCategory");
			box.Focus();
			// Focus goes into the combo box and then off it to the title box, as a user's edit
			// would; the settings.ipp assert relies on the category being stored by the time
			// Remove is clicked.
			box.Text = category;
			((TextBox)Answers.Get(first, "txtTitle")).Focus();
			App.Click(first, "btnRemove");

			Assert.NotNull(App.Xml(App.Settings).SelectSingleNode("/settings/categories/category[@name='" + category + "']"));
			// A removed thumbnail keeps the fileName "removed".
			Assert.Equal("removed", first.fileName);
			Assert.Equal(1, ((Panel)Answers.Get(main, "pnlThumbs")).Controls.Count);
			// The remaining thumbnail moves left into the freed first slot.
			Assert.Equal(0, second.Left);
			main.Close();
		}

		[Fact]
		public void SavedGalleryLoadsBackWithItsTextsAndColours()
		{
			string photos = App.Images(App.NewFolder(), 40, 30, "a.jpg", "b.png", "c.bmp");
			string gallery = App.NewFolder();
			frmMain main = App.Start();
			App.CreateGallery(main, "Trip", photos);
			// Thumbnails are not in name order: index 0 holds a.jpg, and index 1 holds c.bmp,
			// which is the one that loads back first below.
			ThumbImage photo = (ThumbImage)main.thumbnails[1];
			((TextBox)Answers.Get(photo, "txtTitle")).Text = "Sea";
			((TextBox)Answers.Get(photo, "txtDescription")).Text = "Blue";
			((ComboBox)Answers.Get(photo, "cmbxCategory")).Text = "Water";
			// Removing a.jpg leaves c.bmp and b.png, so two photoinfo entries are expected.
			App.Click(main.thumbnails[0], "btnRemove");

			Answers answers = new Answers();
			answers.Folder((FolderBrowserDialog)Answers.Get(main, "folderBrowserDialog1"), gallery);
			App.Click(main, "btnSaveThumb");
			answers.Dispose();
			main.Close();

			XmlDocument saved = App.Xml(Path.Combine(gallery, "photosource.jpp"));
			Assert.Equal(2, saved.SelectNodes("//photoinfo").Count);
			Assert.Equal("Trip", saved.SelectSingleNode("//gallery/@title").Value);

			frmMain loaded = App.Start();
			App.LoadGallery(loaded, gallery);

			Assert.Equal(2, loaded.thumbnails.Count);
			ThumbImage back = (ThumbImage)loaded.thumbnails[0];
			Assert.Equal(Path.Combine(photos, "c.bmp"), back.fileName);
			Assert.Equal("Sea", back.Title);
			Assert.Equal("Blue", back.Description);
			Assert.Equal("Water", back.Category);
			// The 40x30 image keeps its width of 40; only larger images are scaled down, as the
			// 400 to 150 case in GalleryTests shows.
			Assert.Equal(40, back.thumbnailWidth);
			Assert.Equal("Trip", Answers.Get(loaded, "galleryTitle"));
			Assert.Equal("666666", Answers.Get(loaded, "applicationBackColor"));

			// Load Gallery again, cancelled: the gallery shown stays whole.
			answers = new Answers();
			// The file dialog is answered with the name "cancelled", which the count check below
			// shows left the open gallery alone.
			answers.Files((OpenFileDialog)Answers.Get(loaded, "openFileDialog1"), gallery, "cancelled");
			App.Click(loaded, "btnLoadGallery");
			answers.Dispose();
			Assert.Equal(2, loaded.thumbnails.Count);
			loaded.Close();
		}

		[Fact]
		public void SaveIntoASourceFolderIsRefused()
		{
			string photos = App.Images(App.NewFolder(), 40, 30, "a.jpg");
			frmMain main = App.Start();
			App.CreateGallery(main, "Trip", photos);

			Answers answers = new Answers();
			// The folder browser answers with the photos folder itself, the same folder the
			// gallery's images come from.
			answers.Folder((FolderBrowserDialog)Answers.Get(main, "folderBrowserDialog1"), photos);
			App.Click(main, "btnSaveThumb");
			answers.Dispose();

			Assert.StartsWith("Can not save file(s) in image source folder.", (string)answers.Messages[0]);
			// The refusal leaves nothing written into the source folder.
			Assert.False(File.Exists(Path.Combine(photos, "photosource.jpp")));
			main.Close();
		}
	}
}
