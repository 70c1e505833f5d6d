/*
 * A fixed-size dialog whose Yes and No buttons return DialogResult.Yes and DialogResult.No. Enter
 * presses Yes and Escape presses No, so the caller reads the choice from the ShowDialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Instant_Photo_Publisher
{
	/// <summary>
	/// Asked by frmPublish when the gallery directory box is empty. Yes uploads into the server's
	/// current folder, No goes back to the publish form.
	/// </summary>
	public class frmUploadMissingDir : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMissingDir;
		private System.Windows.Forms.Button btnYes;
		private System.Windows.Forms.Button btnNo;

		public frmUploadMissingDir()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblMissingDir = new System.Windows.Forms.Label();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMissingDir
			// 
			this.lblMissingDir.Location = new System.Drawing.Point(12, 12);
			this.lblMissingDir.Name = "lblMissingDir";
			this.lblMissingDir.Size = new System.Drawing.Size(296, 48);
			this.lblMissingDir.Text = "You did not enter a gallery directory. Upload the gallery into the current folder of the server?";
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(72, 70);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(80, 23);
			this.btnYes.TabIndex = 0;
			this.btnYes.Text = "Yes";
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Location = new System.Drawing.Point(168, 70);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(80, 23);
			this.btnNo.TabIndex = 1;
			this.btnNo.Text = "No";
			// 
			// frmUploadMissingDir
			// 
			this.AcceptButton = this.btnYes;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnNo;
			this.ClientSize = new System.Drawing.Size(320, 105);
			this.Controls.Add(this.lblMissingDir);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.btnNo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmUploadMissingDir";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Gallery directory";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
