/*
 * Small fixed-size window, centered on the screen, that holds a single progress bar; prgBar1 is
 * public so code outside the form can set its range and value.
 */
namespace Instant_Photo_Publisher
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class frmProgress : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ProgressBar prgBar1;
		private System.ComponentModel.Container components = null;

		public frmProgress()
		{		
			
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmProgress));
			this.prgBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// prgBar1
			// 
			this.prgBar1.Location = new System.Drawing.Point(12, 5);
			this.prgBar1.Name = "prgBar1";
			this.prgBar1.Size = new System.Drawing.Size(360, 23);
			this.prgBar1.TabIndex = 0;
			// 
			// frmProgress
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(384, 33);
			this.Controls.Add(this.prgBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmProgress";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Progress";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
