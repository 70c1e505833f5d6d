/*
 * Checks that an expired trial, or one whose first date lies in the future, makes CheckTrialDays
 * return 110. The program's Main then shows frmTrialOver, sets the status OFF and returns.
 */
using System;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Instant_Photo_Publisher.Tests
{
	public class TrialTests
	{
		private bool ended;

		[Theory]
		[InlineData(-40, -10)]
		[InlineData(5, 35)]
		public void ExpiredOrTamperedTrialShowsTrialOverAndEndsTheProgram(int firstDays, int expDays)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(App.TrialKey);
			key.SetValue("firstdate", DateTime.Now.Date.AddDays(firstDays).ToShortDateString());
			key.SetValue("expdate", DateTime.Now.Date.AddDays(expDays).ToShortDateString());
			key.SetValue("status", "ON");
			key.Close();
			frmMain main = new frmMain(false);
			Assert.Equal(110, App.Call(main, "CheckTrialDays"));
			main.Dispose();

			// Main runs on its own thread, joined for 30 seconds, so a Main that never returns
			// fails the test instead of hanging it.
			Thread program = new Thread(new ThreadStart(this.RunProgram));
			program.Start();
			bool stopped = program.Join(30000);
			string status = (string)Registry.CurrentUser.OpenSubKey(App.TrialKey).GetValue("status");
			// The key is deleted so the next test starts without a trial.
			Registry.CurrentUser.DeleteSubKeyTree(App.TrialKey);

			Assert.True(stopped && this.ended);
			Assert.Equal("OFF", status);
		}

		/// <summary>
		/// Runs the program's Main; the trial-over window is answered with Close, and Main must
		/// return, that is the program ends.
		/// </summary>
		private void RunProgram()
		{
			Answers answers = new Answers();
			answers.Click(typeof(frmTrialOver), "Close");
			typeof(frmMain).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			// The run counts as ended only if no message was shown and the Close answer was used
			// up.
			this.ended = answers.Messages.Count == 0 && !answers.Pending;
		}
	}
}
