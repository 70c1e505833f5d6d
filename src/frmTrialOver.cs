/*
 * A fixed-size dialog whose Buy and Close buttons return DialogResult.Yes and DialogResult.No.
 * Enter presses Buy and Escape presses Close, so the keyboard gives the same two results.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Instant_Photo_Publisher
{
	/// <summary>
	/// Says that the trial period is over. Yes means buy, No means close; CheckRegistry does the
	/// rest.
	/// </summary>
	public class frmTrialOver : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTrialOver;
		private System.Windows.Forms.Button btnBuy;
		private System.Windows.Forms.Button btnClose;

		public frmTrialOver()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblTrialOver = new System.Windows.Forms.Label();
			this.btnBuy = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTrialOver
			// 
			this.lblTrialOver.Location = new System.Drawing.Point(12, 12);
			this.lblTrialOver.Name = "lblTrialOver";
			this.lblTrialOver.Size = new System.Drawing.Size(296, 48);
			this.lblTrialOver.Text = "The trial period is over. Do you want to buy the full version?";
			// 
			// btnBuy
			// 
			this.btnBuy.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnBuy.Location = new System.Drawing.Point(72, 70);
			this.btnBuy.Name = "btnBuy";
			this.btnBuy.Size = new System.Drawing.Size(80, 23);
			this.btnBuy.TabIndex = 0;
			this.btnBuy.Text = "Buy";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnClose.Location = new System.Drawing.Point(168, 70);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmTrialOver
			// 
			this.AcceptButton = this.btnBuy;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(320, 105);
			this.Controls.Add(this.lblTrialOver);
			this.Controls.Add(this.btnBuy);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTrialOver";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Trial period over";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
