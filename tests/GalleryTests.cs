/*
 * Checks Create Gallery and Add Images on frmMain. The tests cover the thumbnail made for each
 * image and its sizes, the refusal of a photo whose name is already in the gallery, and the trial
 * cap of thirty images. Each test writes generated images into new temp folders and answers the
 * file dialog through Answers.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Instant_Photo_Publisher.Tests
{
	public class GalleryTests
	{
		[Fact]
		public void CreateGalleryShowsAThumbnailForEachImage()
		{
			// The upper case A.JPG is still counted among the three thumbnails, so the extension
			// match ignores case.
			string photos = App.Images(App.NewFolder(), 400, 200, "A.JPG", "b.png", "c.bmp");
			frmMain main = App.Start();

			App.CreateGallery(main, "Trip", photos);

			Assert.Equal(3, main.thumbnails.Count);
			// Index 2 holds the png, so the list is not in name order.
			ThumbImage png = (ThumbImage)main.thumbnails[2];
			Assert.Equal(Path.Combine(photos, "b.png"), png.fileName);
			// 400x200 scales to 150x75, keeping the 2:1 ratio, while imageWidth keeps the original
			// 400.
			Assert.Equal(150, png.thumbnailWidth);
			Assert.Equal(75, png.thumbnailHeight);
			Assert.Equal(400, png.imageWidth);
			Assert.Equal(3, ((Panel)Answers.Get(main, "pnlThumbs")).Controls.Count);
			Assert.True(((Button)Answers.Get(main, "btnAddImage")).Enabled);
			main.Close();
		}

		[Fact]
		public void AddImagesAddsANewPhotoAndRefusesOneOfTheSameName()
		{
			string photos = App.Images(App.NewFolder(), 40, 30, "a.jpg");
			string more = App.Images(App.NewFolder(), 40, 30, "a.png", "D.JPG");
			frmMain main = App.Start();
			App.CreateGallery(main, "Trip", photos);

			OpenFileDialog dialog = (OpenFileDialog)Answers.Get(main, "openFileDialog1");
			dialog.FilterIndex = 6; // All images
			Answers answers = new Answers();
			// a.png is refused although the gallery holds only a.jpg, so the name compared ignores
			// the extension; D.JPG is added.
			answers.Files(dialog, more, "a.png", "D.JPG");
			App.Click(main, "btnAddImage");
			answers.Dispose();

			Assert.Equal(2, main.thumbnails.Count);
			Assert.Equal(Path.Combine(more, "D.JPG"), ((ThumbImage)main.thumbnails[1]).fileName);
			Assert.Equal(new object[] {"Image with same name: a.png exists in gallery."}, answers.Messages.ToArray());
			main.Close();
		}

		[Fact]
		public void TrialGalleryHoldsAtMostThirtyImages()
		{
			// Thirty-two names make p0.jpg to p31.jpg, two more than the trial allows.
			string[] names = new string[32];
			for(int i = 0; i < names.Length; i++)
			{
				names[i] = "p" + i + ".jpg";
			}
			string photos = App.Images(App.NewFolder(), 8, 8, names);
			string more = App.Images(App.NewFolder(), 8, 8, "extra.jpg");
			frmMain main = App.Start();
			App.CreateGallery(main, "Trip", photos);
			Assert.Equal(30, main.thumbnails.Count);

			Answers answers = new Answers();
			answers.Files((OpenFileDialog)Answers.Get(main, "openFileDialog1"), more, "extra.jpg");
			App.Click(main, "btnAddImage");
			answers.Dispose();

			// Once the gallery is full, even one more image is refused with the trial message.
			Assert.Equal(30, main.thumbnails.Count);
			Assert.StartsWith("The TRIAL version of the gallery is limited to 30 images.", (string)answers.Messages[0]);
			main.Close();
		}
	}
}
