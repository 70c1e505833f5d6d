/*
 * Exercises frmSettings, opened from frmMain or on its own. The tests cover saving the image
 * quality tab into settings.ipp and back into frmMain, removing a category, showing the stored
 * quality, and refusing bad resize values. When opened from btnSettings, an Answers.Act handler
 * fills the form and clicks its buttons; afterwards the test reads settings.ipp through App.Xml.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Instant_Photo_Publisher.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void ImageQualityTabSavesIntoSettingsAndBackIntoTheGallery()
		{
			frmMain main = App.Start();
			App.CreateGallery(main, "Trip", App.Images(App.NewFolder(), 40, 30, "a.jpg"));

			Answers answers = new Answers();
			// SetQuality runs on the frmSettings that btnSettings opens, so the form is filled and
			// saved before the click returns.
			answers.Act(typeof(frmSettings), new EventHandler(SetQuality));
			App.Click(main, "btnSettings");
			answers.Dispose();

			XmlNode quality = App.Xml(App.Settings).SelectSingleNode("/settings/quality");
			Assert.Equal("40", quality.Attributes["image"].Value);
			Assert.Equal("False", quality.Attributes["recompress"].Value);
			Assert.Equal("800", quality.Attributes["resize"].Value);
			// frmMain itself takes the new resize value and title once the settings form is done.
			Assert.Equal("800", Answers.Get(main, "resize"));
			Assert.Equal("New title", Answers.Get(main, "galleryTitle"));
			main.Close();
		}

		private static void SetQuality(object sender, EventArgs e)
		{
			frmSettings settings = (frmSettings)sender;
			settings.txtGalleryTitle.Text = "New title";
			((TabControl)Answers.Get(settings, "tabControl1")).SelectedIndex = 2;
			// A trackbar value of 40 shows up as image="40" in settings.ipp.
			settings.trackBar1.Value = 40;
			settings.chbxRecopressJpeg.Checked = false;
			settings.cmbxResize.Text = "800";
			App.Click(settings, "btnSaveQuality");
		}

		[Fact]
		public void CategoriesTabRemovesTheSelectedCategory()
		{
			frmMain main = App.Start();
			App.CreateGallery(main, "Trip", App.Images(App.NewFolder(), 40, 30, "a.jpg"));
			((ThumbImage)main.thumbnails[0]).AddCategory("Keep");
			((ThumbImage)main.thumbnails[0]).AddCategory("Drop");

			Answers answers = new Answers();
			answers.Act(typeof(frmSettings), new EventHandler(RemoveDrop));
			App.Click(main, "btnSettings");
			answers.Dispose();

			XmlNode categories = App.Xml(App.Settings).SelectSingleNode("/settings/categories");
			Assert.NotNull(categories.SelectSingleNode("category[@name='Keep']"));
			Assert.Null(categories.SelectSingleNode("category[@name='Drop']"));
			main.Close();
		}

		private static void RemoveDrop(object sender, EventArgs e)
		{
			((ListBox)Answers.Get(sender, "lstbCategories")).SelectedItem = "Drop";
			App.Click(sender, "btnRemoveCat");
			App.Click(sender, "btnCloseSett");
		}

		[Fact]
		public void QualityLabelShowsTheStoredQuality()
		{
			// Starting and closing frmMain makes sure settings.ipp exists, with its defaults,
			// before it is edited.
			App.Start().Close();
			XmlDocument stored = App.Xml(App.Settings);
			stored.SelectSingleNode("/settings/quality/@image").Value = "40";
			stored.Save(App.Settings);

			// A frmSettings made directly shows the value stored in the file.
			frmSettings settings = new frmSettings();
			settings.Show();

			Assert.Equal("40", settings.lblQualitylevel.Text);
			settings.Close();
		}

		/// <summary>
		/// 0 is refused as not positive, while big and 40000 both get the numeric format message.
		/// </summary>
		[Theory]
		[InlineData("0", "Pozitive value only in resize field.")]
		[InlineData("big", "Incorrect numeric format in resize field.")]
		[InlineData("40000", "Incorrect numeric format in resize field.")]
		public void ResizeThatIsNotAPositiveNumberIsRefused(string resize, string message)
		{
			App.Start().Close();
			// The file is snapshotted so the test can prove a refused value writes nothing.
			string before = App.Xml(App.Settings).OuterXml;
			frmSettings settings = new frmSettings();
			settings.Show();
			((TabControl)Answers.Get(settings, "tabControl1")).SelectedIndex = 2;
			settings.cmbxResize.Text = resize;

			Answers answers = new Answers();
			App.Click(settings, "btnSaveQuality");
			answers.Dispose();

			Assert.Equal(new object[] {message}, answers.Messages.ToArray());
			Assert.Equal(before, App.Xml(App.Settings).OuterXml);
			settings.Close();
		}
	}
}
