/*
 * Lets the user publish a finished photo gallery in one of two ways: upload it to the web, or copy
 * it into a local folder that can be written to a CD or DVD. The caller sets directoryForWeb to
 * the gallery's source folder before showing the form. On OK, the web choice passes that folder to
 * the upload window. The folder choice copies the viewer exe, autorun.inf, photosindex.xml and
 * every photo and thumbnail that the index lists, advancing a progress window as it goes. Two
 * private helpers read thumbnail and quality settings from the per-user settings file and append
 * gallery colours to an XML file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
namespace Instant_Photo_Publisher
{
	public class frmChosePublishMethod : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton rbtnToTheWeb;
		private System.Windows.Forms.RadioButton rbtnPublishToFolder;
		private System.Windows.Forms.TextBox txtInfoOnRadioBtn;
		private System.Windows.Forms.Button btnOK;
		 /// <summary>
		 /// The designer container stays null because InitializeComponent never assigns it, so
		 /// Dispose skips it.
		 /// </summary>
		 private System.ComponentModel.Container components = null;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		/// <summary>
		/// The roaming per-user application data path; GetThumbProp reads "Instant Photo
		/// Publisher\settings.ipp" beneath it.
		/// </summary>
		private string ApplicationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		/// <summary>
		/// The source gallery folder, read by both publish branches; it must hold photosindex.xml
		/// and every file that the index names.
		/// </summary>
		public string directoryForWeb;
		public System.Collections.ArrayList thumbnails;
		/// <summary>
		/// These five are filled only by GetThumbProp and are kept as the raw attribute strings.
		/// </summary>
		private string height;
		private string width;
		private string ratio;
		private string imageQuality;
		private string recompressJpeg;
		public string galleryTitle;
		public string applicationBackColor;
		public string thumbBackColor;
		public string controlsColor;
		/// <summary>
		/// A new progress window is created for each folder publish and closed on every exit path
		/// of that branch.
		/// </summary>
		private frmProgress progress;
		public frmChosePublishMethod()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.rbtnToTheWeb = new System.Windows.Forms.RadioButton();
			this.rbtnPublishToFolder = new System.Windows.Forms.RadioButton();
			this.txtInfoOnRadioBtn = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// rbtnToTheWeb
			// 
			this.rbtnToTheWeb.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtnToTheWeb.Location = new System.Drawing.Point(12, 12);
			this.rbtnToTheWeb.Name = "rbtnToTheWeb";
			this.rbtnToTheWeb.Size = new Size(116, 17);
			this.rbtnToTheWeb.TabIndex = 0;
			this.rbtnToTheWeb.TabStop = true;
			this.rbtnToTheWeb.Text = "Publish to the web";
			this.rbtnToTheWeb.CheckedChanged += new System.EventHandler(this.rbtnToTheWeb_CheckedChanged);
			// 
			// rbtnPublishToFolder
			// 
			this.rbtnPublishToFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtnPublishToFolder.Location = new System.Drawing.Point(144, 12);
			this.rbtnPublishToFolder.Name = "rbtnPublishToFolder";
			this.rbtnPublishToFolder.Size = new Size(144, 17);
			this.rbtnPublishToFolder.TabIndex = 1;
			this.rbtnPublishToFolder.TabStop = true;
			this.rbtnPublishToFolder.Text = "Publish to a CD or DVD";
			this.rbtnPublishToFolder.CheckedChanged += new System.EventHandler(this.rbtnPublishToFolder_CheckedChanged);
			// 
			// txtInfoOnRadioBtn
			// 
			this.txtInfoOnRadioBtn.BackColor = System.Drawing.SystemColors.Control;
			this.txtInfoOnRadioBtn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtInfoOnRadioBtn.Location = new System.Drawing.Point(12, 38);
			this.txtInfoOnRadioBtn.Multiline = true;
			this.txtInfoOnRadioBtn.Name = "txtInfoOnRadioBtn";
			this.txtInfoOnRadioBtn.Size = new Size(268, 54);
			this.txtInfoOnRadioBtn.TabIndex = 3;
			this.txtInfoOnRadioBtn.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(105, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmChosePublishMethod
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 126);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtInfoOnRadioBtn);
			this.Controls.Add(this.rbtnPublishToFolder);
			this.Controls.Add(this.rbtnToTheWeb);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "frmChosePublishMethod";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Chose publishing option";
			this.ResumeLayout(false);

		}

		private void rbtnToTheWeb_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtInfoOnRadioBtn.Text = "Publishes the gallery to the web. The publish window will "+"be shown, where you can specify your upload settings.";
		}

		private void rbtnPublishToFolder_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtInfoOnRadioBtn.Text = "A folder will be created on your computer. Folder which "+"you will be able to write on a CD or DVD, complete with autorun.";
		}



		private void rbtBoth_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtInfoOnRadioBtn.Text = "Publish to both the web and removable storage.";
		}

		/// <summary>
		/// If neither radio button is checked, OK does nothing and the form stays open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(rbtnToTheWeb.Checked == true)
			{
				frmPublish fPublish = new frmPublish();
				fPublish.directory = this.directoryForWeb;
				// The directory is handed to the upload window, which runs modally while this form
				// is hidden; this form closes after it.
				this.Hide();
				// ShowDialog blocks until the upload window closes, and only then does this hidden
				// form close itself.
				fPublish.ShowDialog();
				this.Close();
			}
			else if(rbtnPublishToFolder.Checked == true)
			{
				if(folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				{
					XmlDocument galleryDoc = new XmlDocument();
					// The index is loaded before any copying so the progress bar can be sized;
					// only direct children of the root element named photoinfo count as photos.
					galleryDoc.Load(this.directoryForWeb+"\\photosindex.xml");
					int photoCount =0;
					for(int i=0;i<galleryDoc.DocumentElement.ChildNodes.Count;i++)
					{
						if(galleryDoc.DocumentElement.ChildNodes[i].Name == "photoinfo")
							photoCount++;
					}
					progress = new frmProgress();
					// The three fixed files plus one step per photo; for example, 5 photoinfo
					// nodes give a Maximum of 8.
					this.progress.prgBar1.Maximum = 3+photoCount;
					this.progress.prgBar1.Value = 0;
					this.progress.prgBar1.Step = 1;
					this.progress.Show();
					
					//catching possible exceptions that might occure during the copy process
					try
					{
						// A missing fixed file only shows a warning and the publish goes on, so
						// the bar then stops short of its maximum.
						if(File.Exists(System.Windows.Forms.Application.StartupPath+"\\gallery data\\photogallery.exe"))
						{
							File.Copy(System.Windows.Forms.Application.StartupPath+"\\gallery data\\photogallery.exe", this.folderBrowserDialog1.SelectedPath+"\\photogallery.exe", true);
							this.progress.prgBar1.PerformStep();
						}
						else
						{
							MessageBox.Show("File photogallery.exe is misisng from Gallery Data folder.\r\n " +
							                "You can not view the gallery without it.", "Missing File");
						}
						if(File.Exists(System.Windows.Forms.Application.StartupPath+"\\gallery data\\autorun.inf"))
						{
							File.Copy(System.Windows.Forms.Application.StartupPath+"\\gallery data\\autorun.inf", this.folderBrowserDialog1.SelectedPath+"\\autorun.inf", true);
							this.progress.prgBar1.PerformStep();
						}
						else
						{
							MessageBox.Show("File autorun.inf is misisng from Gallery Data folder.\r\n " +
							                "The CD-ROM will not autorun.", "Missing File");
						}
						if(File.Exists(this.directoryForWeb+"\\photosindex.xml"))
						{
							File.Copy(this.directoryForWeb+"\\photosindex.xml", this.folderBrowserDialog1.SelectedPath+"\\photosindex.xml", true);
							this.progress.prgBar1.PerformStep();
							
						}
						else
						{
							MessageBox.Show("File photosindex.xml is misisng from Gallery Data folder.\r\n " +
							                "You can not view the gallery without it.", "Missing File");
						}
					}
					catch(IOException)
					{
						// An IOException from any of the three copies closes the progress window
						// and returns with this dialog still open, so the user can pick another
						// folder.
						MessageBox.Show("Problems during saving process, please chose another folder.");
						this.progress.Close();
						return;
					}
					// CreateDirectory runs only when the thumbnails subfolder is absent; it is
					// made before the per-photo copies begin.
					if(!Directory.Exists(folderBrowserDialog1.SelectedPath+"\\thumbnails"))
					{
						Directory.CreateDirectory(this.folderBrowserDialog1.SelectedPath+"\\thumbnails");
					}
					// This walks the same nodes in the same order as the counting loop, so with
					// every copy succeeding the bar ends exactly at 3 + photoCount.
					for(int countX =0;countX<galleryDoc.DocumentElement.ChildNodes.Count;countX++)
					{
						if(galleryDoc.DocumentElement.ChildNodes[countX].Name == "photoinfo")
						{
							//catching possible exceptions that might occure during the copy process
							try
							{
								// The photo and its thumbnail share one try, and a failed copy of
								// either stops the publish with a message. Target names
								// are lowercased; source names are used as stored. A photoinfo
								// node without a filename or thumbnail attribute throws a
								// NullReferenceException, which this catch does not handle.
								File.Copy(this.directoryForWeb+"\\"+galleryDoc.DocumentElement.ChildNodes[countX].Attributes.GetNamedItem("filename").Value, this.folderBrowserDialog1.SelectedPath+"\\"+galleryDoc.DocumentElement.ChildNodes[countX].Attributes.GetNamedItem("filename").Value.ToLower(), true);
								File.Copy(this.directoryForWeb+"\\"+galleryDoc.DocumentElement.ChildNodes[countX].Attributes.GetNamedItem("thumbnail").Value,this.folderBrowserDialog1.SelectedPath+"\\"+galleryDoc.DocumentElement.ChildNodes[countX].Attributes.GetNamedItem("thumbnail").Value.ToLower(), true);
								// There is one step per photo, taken only after both its image and
								// its thumbnail are copied.
								this.progress.prgBar1.PerformStep();
							}
							catch(IOException)
							{
								MessageBox.Show("Problems during saving process, please chose another folder.");
								this.progress.Close();
								return;
							}
							
						}
					}
					this.progress.Close();
					MessageBox.Show("The publish folder was created. You can now write your " +
					                "gallery to a CD-ROM.\r\nGallery folder path:\r\n" + folderBrowserDialog1.SelectedPath, "Done");
					// Explorer is opened at the finished folder before the dialog closes.
					System.Diagnostics.Process.Start("explorer.exe", folderBrowserDialog1.SelectedPath);
					this.Close();
				}	
			}
		}
		/// <summary>
		/// Loads the given XML file, appends a new gallery element under its root with title and
		/// three colour attributes, and saves it back to the same path. Each colour gets a leading
		/// "#", so "FFFFFF" is stored as "#FFFFFF". An existing gallery element is not removed, so
		/// calling this twice leaves two.
		/// </summary>
		private void SaveGallerySettings(string title, string appBack, string thumbBack, string ctrlsColor, string document)
		{
			XmlDocument thisDoc = new XmlDocument();
			thisDoc.Load(document);
			XmlElement xmlGallery = thisDoc.CreateElement("gallery");
			// Each attribute is first added empty and then given its value by SetAttribute.
			xmlGallery.SetAttributeNode(thisDoc.CreateAttribute("title"));
			xmlGallery.SetAttribute("title", title);
			xmlGallery.SetAttributeNode(thisDoc.CreateAttribute("appbackcolor"));
			xmlGallery.SetAttribute("appbackcolor", "#" + appBack);
			xmlGallery.SetAttributeNode(thisDoc.CreateAttribute("thumbbackcolor"));
			xmlGallery.SetAttribute("thumbbackcolor", "#"+ thumbBack);
			xmlGallery.SetAttributeNode(thisDoc.CreateAttribute("controlscolor"));
			xmlGallery.SetAttribute("controlscolor", "#" + ctrlsColor);
			thisDoc.DocumentElement.AppendChild(xmlGallery);
			thisDoc.Save(document);
		}
		/// <summary>
		/// Scans the root's direct children in settings.ipp: a quality element supplies image and
		/// recompress, and a thumbnailsize element supplies height, width and ratio. If an element
		/// repeats, the last one wins; if it is absent, its fields keep their earlier values, which
		/// start as null.
		/// </summary>
		private void GetThumbProp()
		{
			XmlDocument settingsDoc = new XmlDocument();
			settingsDoc.Load(ApplicationFolder + "\\Instant Photo Publisher\\settings.ipp");
			for(int i=0;i<settingsDoc.DocumentElement.ChildNodes.Count;i++)
			{
				XmlNode node = settingsDoc.DocumentElement.ChildNodes.Item(i);
				if(node.Name == "quality")
				{
					imageQuality = node.Attributes.GetNamedItem("image").Value;
					recompressJpeg = node.Attributes.GetNamedItem("recompress").Value;
				}
				if(node.Name == "thumbnailsize")
				{
					height = node.Attributes.GetNamedItem("height").Value;
					width = node.Attributes.GetNamedItem("width").Value;
					ratio = node.Attributes.GetNamedItem("ratio").Value;
				}
			}
		}
	}
}
