using System;
using System.Collections;
using System.Windows.Forms;

namespace Instant_Photo_Publisher
{
	public partial class frmMain
	{
		/// <summary>
		/// Prepares the main window; with showSplash the splash window is shown meanwhile.
		/// </summary>
		public frmMain(bool showSplash)
		{
			if(showSplash)
			{
				splash = new frmSplash();
				splash.Show();
				Application.DoEvents();
			}

			InitializeComponent();
			this.thumbnails = new ArrayList();
			this.sourceDirs = new ArrayList();
			this.ApplicationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			this.orgfrmSize = this.Size;
			this.firstDraw = true;

			if(splash != null)
			{
				splash.Close();
				splash = null;
			}
		}
	}
}
