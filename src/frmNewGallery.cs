/*
 * Dialog that gathers a new gallery's settings: one or more image folders, an optional title and
 * three colors. Folders go into lstbxFolders and the title into txtTitle. Each chosen color
 * becomes the BackColor of a disabled swatch box (txtApp, txtThumb or txtControls), and all of
 * these are public fields so they can be read after the form returns. Finish, or Enter in the
 * title box, sets DialogResult to OK only once at least one folder is listed, which closes the
 * dialog when it was shown modally.
 */
namespace Instant_Photo_Publisher
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	public class frmNewGallery : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnSelectFolder;
		/// <summary>
		/// Holds folder paths as strings, and btnSelectFolder_Click never adds the same path twice.
		/// </summary>
		public System.Windows.Forms.ListBox lstbxFolders;
		private System.Windows.Forms.Button btnRemoveFolder;
		private System.Windows.Forms.FolderBrowserDialog fldBrowse;
		private System.Windows.Forms.GroupBox grpbxSelectFolder;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.GroupBox grpbxgalleryOtions;
		private System.Windows.Forms.Label lblGalleryTitle;
		public System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Button btnControlsColor;
		private System.Windows.Forms.Button btnThumbBackColor;
		private System.Windows.Forms.Label lblControlsColor;
		private System.Windows.Forms.Button btnAppBackColor;
		private System.Windows.Forms.Label lblThumbBackColor;
		private System.Windows.Forms.Label lblbApplicationBackColor;
		private System.Windows.Forms.ColorDialog colorDialog1;
		/// <summary>
		/// These boxes are disabled and only display a color: the value lives in BackColor, not
		/// Text, and stays light gray (224,224,224) until a color is picked.
		/// </summary>
		public System.Windows.Forms.TextBox txtControls;
		public System.Windows.Forms.TextBox txtThumb;
		public System.Windows.Forms.TextBox txtApp;
		
		private System.ComponentModel.Container components = null;

		public frmNewGallery()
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

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmNewGallery));
			this.btnSelectFolder = new System.Windows.Forms.Button();
			this.lstbxFolders = new System.Windows.Forms.ListBox();
			this.btnRemoveFolder = new System.Windows.Forms.Button();
			this.fldBrowse = new System.Windows.Forms.FolderBrowserDialog();
			this.grpbxSelectFolder = new System.Windows.Forms.GroupBox();
			this.btnFinish = new System.Windows.Forms.Button();
			this.grpbxgalleryOtions = new System.Windows.Forms.GroupBox();
			this.txtControls = new System.Windows.Forms.TextBox();
			this.txtThumb = new System.Windows.Forms.TextBox();
			this.txtApp = new System.Windows.Forms.TextBox();
			this.btnControlsColor = new System.Windows.Forms.Button();
			this.btnThumbBackColor = new System.Windows.Forms.Button();
			this.lblControlsColor = new System.Windows.Forms.Label();
			this.btnAppBackColor = new System.Windows.Forms.Button();
			this.lblThumbBackColor = new System.Windows.Forms.Label();
			this.lblbApplicationBackColor = new System.Windows.Forms.Label();
			this.lblGalleryTitle = new System.Windows.Forms.Label();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.grpbxSelectFolder.SuspendLayout();
			this.grpbxgalleryOtions.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSelectFolder
			// 
			
			this.btnSelectFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSelectFolder.Location = new System.Drawing.Point(11, 36);
			this.btnSelectFolder.Name = "btnSelectFolder";
			this.btnSelectFolder.Size = new System.Drawing.Size(93, 23);
			this.btnSelectFolder.TabIndex = 0;
			this.btnSelectFolder.Text = "Add Folder";
			this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
			// 
			// lstbxFolders
			// 
			
			this.lstbxFolders.HorizontalScrollbar = true;
			this.lstbxFolders.Location = new System.Drawing.Point(116, 36);
			this.lstbxFolders.Name = "lstbxFolders";
			this.lstbxFolders.Size = new System.Drawing.Size(331, 56);
			this.lstbxFolders.TabIndex = 1;
			// 
			// btnRemoveFolder
			// 
			
			this.btnRemoveFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemoveFolder.Location = new System.Drawing.Point(11, 65);
			this.btnRemoveFolder.Name = "btnRemoveFolder";
			this.btnRemoveFolder.Size = new System.Drawing.Size(93, 23);
			this.btnRemoveFolder.TabIndex = 2;
			this.btnRemoveFolder.Text = "Remove Folder";
			this.btnRemoveFolder.Click += new System.EventHandler(this.btnRemoveFolder_Click);
			// 
			// grpbxSelectFolder
			// 
			this.grpbxSelectFolder.Controls.Add(this.lstbxFolders);
			this.grpbxSelectFolder.Controls.Add(this.btnSelectFolder);
			this.grpbxSelectFolder.Controls.Add(this.btnRemoveFolder);
			this.grpbxSelectFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.grpbxSelectFolder.Location = new System.Drawing.Point(12, 12);
			this.grpbxSelectFolder.Name = "grpbxSelectFolder";
			this.grpbxSelectFolder.Size = new System.Drawing.Size(465, 120);
			this.grpbxSelectFolder.TabIndex = 4;
			this.grpbxSelectFolder.TabStop = false;
			this.grpbxSelectFolder.Text = "Select source folders";
			// 
			// btnFinish
			// 
			
			this.btnFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnFinish.Location = new System.Drawing.Point(399, 316);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.TabIndex = 7;
			this.btnFinish.Text = "Finish";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// grpbxgalleryOtions
			// 
			this.grpbxgalleryOtions.Controls.Add(this.txtControls);
			this.grpbxgalleryOtions.Controls.Add(this.txtThumb);
			this.grpbxgalleryOtions.Controls.Add(this.txtApp);
			this.grpbxgalleryOtions.Controls.Add(this.btnControlsColor);
			this.grpbxgalleryOtions.Controls.Add(this.btnThumbBackColor);
			this.grpbxgalleryOtions.Controls.Add(this.lblControlsColor);
			this.grpbxgalleryOtions.Controls.Add(this.btnAppBackColor);
			this.grpbxgalleryOtions.Controls.Add(this.lblThumbBackColor);
			this.grpbxgalleryOtions.Controls.Add(this.lblbApplicationBackColor);
			this.grpbxgalleryOtions.Controls.Add(this.lblGalleryTitle);
			this.grpbxgalleryOtions.Controls.Add(this.txtTitle);
			this.grpbxgalleryOtions.Location = new System.Drawing.Point(12, 147);
			this.grpbxgalleryOtions.Name = "grpbxgalleryOtions";
			this.grpbxgalleryOtions.Size = new System.Drawing.Size(465, 159);
			this.grpbxgalleryOtions.TabIndex = 8;
			this.grpbxgalleryOtions.TabStop = false;
			this.grpbxgalleryOtions.Text = "Gallery options";
			// 
			// txtControls
			// 
			this.txtControls.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtControls.Enabled = false;
			this.txtControls.Location = new System.Drawing.Point(195, 115);
			this.txtControls.Name = "txtControls";
			this.txtControls.Size = new System.Drawing.Size(23, 20);
			this.txtControls.TabIndex = 3;
			this.txtControls.Text = "";
			// 
			// txtThumb
			// 
			this.txtThumb.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtThumb.Enabled = false;
			this.txtThumb.Location = new System.Drawing.Point(195, 88);
			this.txtThumb.Name = "txtThumb";
			this.txtThumb.Size = new System.Drawing.Size(23, 20);
			this.txtThumb.TabIndex = 3;
			this.txtThumb.Text = "";
			// 
			// txtApp
			// 
			this.txtApp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtApp.Enabled = false;
			this.txtApp.Location = new System.Drawing.Point(195, 59);
			this.txtApp.Name = "txtApp";
			this.txtApp.Size = new System.Drawing.Size(23, 20);
			this.txtApp.TabIndex = 3;
			this.txtApp.Text = "";
			// 
			// btnControlsColor
			// 
			this.btnControlsColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnControlsColor.Location = new System.Drawing.Point(143, 115);
			this.btnControlsColor.Name = "btnControlsColor";
			this.btnControlsColor.Size = new System.Drawing.Size(46, 23);
			this.btnControlsColor.TabIndex = 2;
			this.btnControlsColor.Text = "Select";
			this.btnControlsColor.Click += new System.EventHandler(this.btnControlsColor_Click);
			// 
			// btnThumbBackColor
			// 
			this.btnThumbBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnThumbBackColor.Location = new System.Drawing.Point(143, 86);
			this.btnThumbBackColor.Name = "btnThumbBackColor";
			this.btnThumbBackColor.Size = new System.Drawing.Size(46, 23);
			this.btnThumbBackColor.TabIndex = 2;
			this.btnThumbBackColor.Text = "Select";
			this.btnThumbBackColor.Click += new System.EventHandler(this.btnThumbBackColor_Click);
			// 
			// lblControlsColor
			// 
			this.lblControlsColor.AutoSize = true;
			this.lblControlsColor.Location = new System.Drawing.Point(17, 120);
			this.lblControlsColor.Name = "lblControlsColor";
			this.lblControlsColor.Size = new System.Drawing.Size(74, 16);
			this.lblControlsColor.TabIndex = 1;
			this.lblControlsColor.Text = "Controls color";
			// 
			// btnAppBackColor
			// 
			this.btnAppBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAppBackColor.Location = new System.Drawing.Point(143, 57);
			this.btnAppBackColor.Name = "btnAppBackColor";
			this.btnAppBackColor.Size = new System.Drawing.Size(46, 23);
			this.btnAppBackColor.TabIndex = 2;
			this.btnAppBackColor.Text = "Select";
			this.btnAppBackColor.Click += new System.EventHandler(this.btnAppBackColor_Click);
			// 
			// lblThumbBackColor
			// 
			this.lblThumbBackColor.AutoSize = true;
			this.lblThumbBackColor.Location = new System.Drawing.Point(17, 91);
			this.lblThumbBackColor.Name = "lblThumbBackColor";
			this.lblThumbBackColor.Size = new System.Drawing.Size(119, 16);
			this.lblThumbBackColor.TabIndex = 1;
			this.lblThumbBackColor.Text = "Thumbnail background";
			// 
			// lblbApplicationBackColor
			// 
			this.lblbApplicationBackColor.AutoSize = true;
			this.lblbApplicationBackColor.Location = new System.Drawing.Point(17, 62);
			this.lblbApplicationBackColor.Name = "lblbApplicationBackColor";
			this.lblbApplicationBackColor.Size = new System.Drawing.Size(122, 16);
			this.lblbApplicationBackColor.TabIndex = 1;
			this.lblbApplicationBackColor.Text = "Application background";
			// 
			// lblGalleryTitle
			// 
			this.lblGalleryTitle.AutoSize = true;
			this.lblGalleryTitle.Location = new System.Drawing.Point(17, 28);
			this.lblGalleryTitle.Name = "lblGalleryTitle";
			this.lblGalleryTitle.Size = new System.Drawing.Size(61, 16);
			this.lblGalleryTitle.TabIndex = 1;
			this.lblGalleryTitle.Text = "Gallery title";
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(81, 25);
			this.txtTitle.MaxLength = 25;
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(137, 20);
			this.txtTitle.TabIndex = 0;
			this.txtTitle.Text = "";
			this.txtTitle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle_KeyDown);
			// 
			// frmNewGallery
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(486, 351);
			this.Controls.Add(this.grpbxgalleryOtions);
			this.Controls.Add(this.btnFinish);
			this.Controls.Add(this.grpbxSelectFolder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNewGallery";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Gallery Creation Wizard";
			this.grpbxSelectFolder.ResumeLayout(false);
			this.grpbxgalleryOtions.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void btnSelectFolder_Click(object sender, System.EventArgs e)
		{
			fldBrowse.Description = "Select the folder you want to add.";
			if(fldBrowse.ShowDialog() == DialogResult.OK)
			{
				System.IO.DirectoryInfo dinfo = new System.IO.DirectoryInfo(fldBrowse.SelectedPath);
				// A folder is accepted only if at least one of the six extension patterns finds a
				// file in it; otherwise it is rejected with a message.
				if(frmMain.GetImages(dinfo, "*.jpg").Length != 0 || frmMain.GetImages(dinfo, "*.bmp").Length != 0 || frmMain.GetImages(dinfo, "*.gif").Length != 0 || frmMain.GetImages(dinfo, "*.png").Length != 0 || frmMain.GetImages(dinfo, "*.tif").Length != 0 || frmMain.GetImages(dinfo, "*.tiff").Length != 0)
				{
					//checking the trial version limits - 30 images
					
					if(frmMain.GetImages(dinfo, "*.jpg").Length + frmMain.GetImages(dinfo, "*.bmp").Length + frmMain.GetImages(dinfo, "*.gif").Length + frmMain.GetImages(dinfo, "*.png").Length + frmMain.GetImages(dinfo, "*.tif").Length + frmMain.GetImages(dinfo, "*.tiff").Length > 30)
					{
						// The limit of 30 is checked against this folder's own count only, so a
						// folder of 31 images shows the warning but is still added, while two
						// folders of 20 each pass without any message.
						MessageBox.Show("The TRIAL version of the gallery is limited to 30 images. The number of loaded images reached that limit. Rest of images will not be loaded.");
						// Duplicate paths are skipped in both branches, so adding a folder that is
						// already listed does nothing visible.
						if(lstbxFolders.Items.Contains(fldBrowse.SelectedPath) == false)
						{
							lstbxFolders.Items.Add(fldBrowse.SelectedPath);
						}
					}
					else if(lstbxFolders.Items.Contains(fldBrowse.SelectedPath) == false)
					{
						lstbxFolders.Items.Add(fldBrowse.SelectedPath);	
					}

				}
				else
					MessageBox.Show("There are no images in this directory.");
			}
			else
				return;
		}

		private void btnRemoveFolder_Click(object sender, System.EventArgs e)
		{
			// Removes whichever path is highlighted in the list.
			lstbxFolders.Items.Remove(lstbxFolders.SelectedItem);
		}

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			if(lstbxFolders.Items.Count != 0)
			{
				// An empty title is allowed only after the user confirms with Yes; answering No
				// keeps the dialog open and returns focus to it.
				if(txtTitle.Text != "")
				{
				
					this.DialogResult = DialogResult.OK;
				}
				else if(MessageBox.Show("You did not set a name for the gallery. Continue?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{

					this.DialogResult = DialogResult.OK;
				}
				else
					this.Focus();
			}
			else
				MessageBox.Show("Select at least one folder.");
		}

		private void btnAppBackColor_Click(object sender, System.EventArgs e)
		{
			// All three pickers share colorDialog1, so each one opens on the last color chosen in
			// any of them; Cancel leaves the swatch unchanged.
			if(colorDialog1.ShowDialog() == DialogResult.OK)
			{
				txtApp.BackColor = colorDialog1.Color;
			}
		}

		private void btnThumbBackColor_Click(object sender, System.EventArgs e)
		{
			if(colorDialog1.ShowDialog() == DialogResult.OK)
			{
				txtThumb.BackColor = colorDialog1.Color;
			}
		}

		private void btnControlsColor_Click(object sender, System.EventArgs e)
		{
			if(colorDialog1.ShowDialog() == DialogResult.OK)
			{
				txtControls.BackColor = colorDialog1.Color;
			}
		}

		private void txtTitle_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter runs the same checks as clicking Finish, so it can close the dialog or show
			// the same prompts.
			if(e.KeyCode == Keys.Enter)
				btnFinish_Click(this, e);
		}
	}
}
