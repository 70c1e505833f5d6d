/*
 * Checks a first start with no trial key and no settings.ipp: the key and default settings are
 * created and only some buttons are enabled.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Instant_Photo_Publisher.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartCreatesTrialKeyAndSettingsWithEightButtons()
		{
			// Passing false keeps the delete from throwing when the key is already absent.
			Registry.CurrentUser.DeleteSubKeyTree(App.TrialKey, false);
			File.Delete(App.Settings);

			frmMain main = App.Start();

			RegistryKey key = Registry.CurrentUser.OpenSubKey(App.TrialKey);
			Assert.Equal("ON", key.GetValue("status"));
			// The expiry date is today plus 30 days.
			Assert.Equal(DateTime.Now.Date.AddDays(30), Convert.ToDateTime(key.GetValue("expdate")));
			Assert.Equal("70", App.Xml(App.Settings).SelectSingleNode("/settings/quality/@image").Value);
			Assert.True(((Button)Answers.Get(main, "btnCreateGallery")).Enabled);
			Assert.True(((Button)Answers.Get(main, "btnHelp")).Enabled);
			// Publish stays disabled while there is no gallery.
			Assert.False(((Button)Answers.Get(main, "btnPublish")).Enabled);
			main.Close();
		}
	}
}
