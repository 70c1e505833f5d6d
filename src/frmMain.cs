/*
 * Builds a browsable photo gallery. The user creates a gallery from chosen source folders, or
 * loads one from a photosource.jpp file, then adds images, saves, previews and publishes. The
 * thumbnails list and the thumbnail panel's controls hold the same ThumbImage objects, and
 * ArrangeThumbs lays the panel out again after every change. Thumbnail size and image quality are
 * read from settings.ipp by GetThumbProp, while the gallery title and colours live in string
 * fields as six hex digits. Two save flags gate Preview and Publish, which both call
 * SaveProcessedImages to write the resized images, thumbnails and viewer files into the saved
 * gallery's folder.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Win32;
using System.Globalization;

namespace Instant_Photo_Publisher
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds designer components; Dispose releases them when it is not null.
		/// </summary>
		private System.ComponentModel.Container components;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.Panel pnlThumbs;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// Each button paints its own icon in a Paint handler below, and all but Create, Load and
		/// Help start disabled until a gallery exists.
		/// </summary>
		private BugFixButton btnLoadGallery;
		private BugFixButton btnCreateGallery;
		private BugFixButton btnAddImage;
		private BugFixButton btnSaveThumb;
		private BugFixButton btnPreview;
		private BugFixButton btnPublish;
		private BugFixButton btnSettings;
		private BugFixButton btnHelp;
		/// <summary>
		/// Declared for a splash form; nothing in this form reads or assigns it.
		/// </summary>
		private static frmSplash splash=null;
		/// <summary>
		/// Shared scratch reference to the ThumbImage being handled; loops overwrite it, and
		/// ArrangeThumbs treats a non-null value as "at least one thumb has been created".
		/// </summary>
		private ThumbImage thumbOne;
		/// <summary>
		/// Same ThumbImage objects as pnlThumbs.Controls, in insertion order; an entry whose
		/// fileName is "removed" stays in the list but is skipped by save, process and duplicate
		/// checks.
		/// </summary>
		public ArrayList thumbnails;
		/// <summary>
		/// Source folder that RefreshThumbs scans; set per folder while creating a gallery, and to
		/// the photosource folder on load.
		/// </summary>
		private DirectoryInfo dir;
		/// <summary>
		/// Gallery output folder: the folder picked on save, or the folder prefix of the loaded
		/// photosource.jpp path.
		/// </summary>
		private string folderName;
		private frmSettings settings;
		/// <summary>
		/// Form size at the last panel resize; ResizeThumbsPanel adds the change since then to the
		/// panel.
		/// </summary>
		private Size orgfrmSize;
		/// <summary>
		/// Vertical scroll offset captured on resize; it is negative or zero, so ArrangeThumbs
		/// negates it to restore the position.
		/// </summary>
		private int scrollPos;
		/// <summary>
		/// True once the gallery has been saved or loaded; Preview and Publish force a save first
		/// while it is false.
		/// </summary>
		private bool isBtnSaveClicked_photosource;
		/// <summary>
		/// Set on the first SaveProcessedImages call and never cleared here.
		/// </summary>
		private bool areProcessedImagesSaved;
		private frmProgress progress;
		private string galleryTitle; 
		/// <summary>
		/// Colours are six hex digits without '#', e.g. "666666"; '#' is added only when written to
		/// XML.
		/// </summary>
		private string applicationBackColor;
		private string thumbBackColor;
		private string controlsColor;
		/// <summary>
		/// height, width and ratio are strings from the thumbnailsize element of settings.ipp,
		/// converted with Convert.ToInt16 when thumbs are built.
		/// </summary>
		private string height;
		private string width;
		private string ratio;
		/// <summary>
		/// imageQuality is the JPEG quality as text, for example "70"; recompressJpeg is "True" or
		/// "False"; resize is the resize setting text passed to ThumbImage.
		/// </summary>
		private string imageQuality;
		private string recompressJpeg;
		private string resize;
		/// <summary>
		/// Base folder under which the "Instant Photo Publisher" settings folder and settings.ipp
		/// are kept.
		/// </summary>
		private string ApplicationFolder;
		/// <summary>
		/// Source folder paths as strings; Save compares the chosen target against each one
		/// exactly, with no case folding.
		/// </summary>
		private ArrayList sourceDirs; // where images come from;
		/// <summary>
		/// While true, the Add, Save, Preview, Publish and Settings icons are drawn greyed; Create
		/// and Load set it to false.
		/// </summary>
		private bool firstDraw;

		/// <summary>
		/// Used to cause gdi to draw an icon in an alpha blended manner.
		/// SEE: http://support.microsoft.com/default.aspx?scid=kb;en-us;318876
		/// </summary>
		public struct ICONINFO
		{
			/// <summary>
			/// Specifies whether this structure defines an icon or a cursor. A value of TRUE specifies
			/// an icon; FALSE specifies a cursor.
			/// </summary>
			public bool fIcon;
			/// <summary>
			/// Hotspot coordinates; only the two bitmap handles are used here.
			/// </summary>
			public int xHotspot;
			public int yHotspot;
			/// <summary>
			/// GetIconInfo hands back new bitmaps in hbmMask and hbmColor, which the caller must
			/// free with DeleteObject.
			/// </summary>
			public System.IntPtr hbmMask;
			public System.IntPtr hbmColor;
		}
		 
		/// <summary>
		/// Frees a GDI object handle; used to release the two bitmaps that GetIconInfo creates.
		/// </summary>
		[DllImport("gdi32.dll",EntryPoint = "DeleteObject", SetLastError=true)]
		private static extern bool DeleteObject(IntPtr hObject);
		
		/// <summary>
		/// Fills ICONINFO with copies of the icon's colour and mask bitmaps.
		/// </summary>
		[DllImport("user32.dll",EntryPoint = "GetIconInfo")]
		private static extern bool GetIconInfo(System.IntPtr hIcon, out ICONINFO piconinfo);
		

		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// Lets the Form base release its own window and controls.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.pnlThumbs = new System.Windows.Forms.Panel();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.btnCreateGallery = new BugFixButton();
			this.btnLoadGallery = new BugFixButton();
			this.btnAddImage = new BugFixButton();
			this.btnSaveThumb = new BugFixButton();
			this.btnPreview = new BugFixButton();
			this.btnPublish = new BugFixButton();
			this.btnSettings = new BugFixButton();
			this.btnHelp = new BugFixButton();
			this.SuspendLayout();
			// 
			// pnlThumbs
			// 
			this.pnlThumbs.AutoScroll = true;
			this.pnlThumbs.BackColor = System.Drawing.SystemColors.Control;
			this.pnlThumbs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlThumbs.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.pnlThumbs.Location = new System.Drawing.Point(120, 12);
			this.pnlThumbs.Name = "pnlThumbs";
			this.pnlThumbs.Size = new System.Drawing.Size(640, 488);
			this.pnlThumbs.TabIndex = 8;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// btnCreateGallery
			// 
			this.btnCreateGallery.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.btnCreateGallery.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCreateGallery.Location = new System.Drawing.Point(9, 12);
			this.btnCreateGallery.Name = "btnCreateGallery";
			this.btnCreateGallery.Size = new System.Drawing.Size(105, 58);
			this.btnCreateGallery.TabIndex = 0;
			this.btnCreateGallery.Text = "Create               Gallery";
			this.btnCreateGallery.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCreateGallery.Click += new System.EventHandler(this.btnCreateGallery_Click);
			this.btnCreateGallery.Paint += new System.Windows.Forms.PaintEventHandler(this.btnCreateGallery_Paint);
			// 
			// btnLoadGallery
			// 
			this.btnLoadGallery.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.btnLoadGallery.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLoadGallery.Location = new System.Drawing.Point(9, 73);
			this.btnLoadGallery.Name = "btnLoadGallery";
			this.btnLoadGallery.Size = new System.Drawing.Size(105, 58);
			this.btnLoadGallery.TabIndex = 1;
			this.btnLoadGallery.Text = "Load             Gallery";
			this.btnLoadGallery.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnLoadGallery.Click += new System.EventHandler(this.btnLoadGallery_Click);
			this.btnLoadGallery.Paint += new System.Windows.Forms.PaintEventHandler(this.btnLoadGallery_Paint);
			// 
			// btnAddImage
			// 
			this.btnAddImage.Enabled = false;
			this.btnAddImage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnAddImage.Location = new System.Drawing.Point(9, 134);
			this.btnAddImage.Name = "btnAddImage";
			this.btnAddImage.Size = new System.Drawing.Size(105, 58);
			this.btnAddImage.TabIndex = 2;
			this.btnAddImage.Text = "Add               Images";
			this.btnAddImage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnAddImage.Click += new System.EventHandler(this.btnAddImage_Click);
			this.btnAddImage.Paint += new System.Windows.Forms.PaintEventHandler(this.btnAddImage_Paint);
			// 
			// btnSaveThumb
			// 
			this.btnSaveThumb.Enabled = false;
			this.btnSaveThumb.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSaveThumb.Location = new System.Drawing.Point(9, 195);
			this.btnSaveThumb.Name = "btnSaveThumb";
			this.btnSaveThumb.Size = new System.Drawing.Size(105, 58);
			this.btnSaveThumb.TabIndex = 3;
			this.btnSaveThumb.Text = "Save              Gallery";
			this.btnSaveThumb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSaveThumb.Click += new System.EventHandler(this.btnSaveThumb_Click);
			this.btnSaveThumb.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSaveThumb_Paint);
			// 
			// btnPreview
			// 
			this.btnPreview.Enabled = false;
			this.btnPreview.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnPreview.Location = new System.Drawing.Point(9, 256);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(105, 58);
			this.btnPreview.TabIndex = 4;
			this.btnPreview.Text = "Preview";
			this.btnPreview.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			this.btnPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.btnPreview_Paint);
			// 
			// btnPublish
			// 
			this.btnPublish.Enabled = false;
			this.btnPublish.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnPublish.Location = new System.Drawing.Point(9, 317);
			this.btnPublish.Name = "btnPublish";
			this.btnPublish.Size = new System.Drawing.Size(105, 58);
			this.btnPublish.TabIndex = 5;
			this.btnPublish.Text = "Publish";
			this.btnPublish.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnPublish.Click += new System.EventHandler(this.btnPublish_Click);
			this.btnPublish.Paint += new System.Windows.Forms.PaintEventHandler(this.btnPublish_Paint);
			// 
			// btnSettings
			// 
			this.btnSettings.Enabled = false;
			this.btnSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSettings.Location = new System.Drawing.Point(9, 378);
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Size = new System.Drawing.Size(105, 58);
			this.btnSettings.TabIndex = 6;
			this.btnSettings.Text = "Settings";
			this.btnSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
			this.btnSettings.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSettings_Paint);
			// 
			// btnHelp
			// 
			this.btnHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnHelp.Location = new System.Drawing.Point(9, 443);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(105, 58);
			this.btnHelp.TabIndex = 7;
			this.btnHelp.Text = "Help";
			this.btnHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			this.btnHelp.Paint += new System.Windows.Forms.PaintEventHandler(this.btnHelp_Paint);
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(772, 520);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCreateGallery);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnPublish);
			this.Controls.Add(this.btnLoadGallery);
			this.Controls.Add(this.btnSettings);
			this.Controls.Add(this.btnSaveThumb);
			this.Controls.Add(this.btnAddImage);
			this.Controls.Add(this.pnlThumbs);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(780, 547);
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Instant Photo Publisher TRIAL";
			this.Resize += new System.EventHandler(this.frmMain_Resize);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Visual styles must be enabled before any form is created, or the buttons keep the
			// classic look.
			Application.EnableVisualStyles();
			Application.DoEvents();
 			// Runs the message loop on this form until it closes or Application.Exit is called.
 			Application.Run(new frmMain(true));
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// The trial check runs first; Application.Exit only posts a quit, so CheckSettingsFile
			// still runs even when the trial has ended.
			CheckRegistry();
			// Ensures settings.ipp exists before GetThumbProp reads it on Create, Load or Save.
			CheckSettingsFile();
			
		}

		/// <summary>
		/// Returns the days left before expdate, or a code: 110 when today is before firstdate or
		/// past expdate, 120 when the key has no expdate value, 130 when the key is missing.
		/// Example: expdate ten days from today gives 10.
		/// </summary>
		private int CheckTrialDays()
		{
			RegistryKey regKey;
			regKey = Registry.CurrentUser.OpenSubKey("Software\\" + "Instant_Photo_Publisher" + "\\" + "30Trial",true);
			if(regKey != null)
			{
				if(regKey.GetValue("expdate") != null)
				{
					// Dates are parsed with Convert.ToDateTime using the current culture, matching
					// how ToShortDateString wrote them.
					DateTime dtToday = DateTime.Now.Date, 
						dtFirstDate = Convert.ToDateTime(regKey.GetValue("firstdate").ToString()), 
						dtExpDate = Convert.ToDateTime(regKey.GetValue("expdate").ToString());

					// A clock set earlier than the stored firstdate is reported as 110, like an
					// expired trial.
					if (dtToday<dtFirstDate) //suspicious
					{
						return 110;
					}
					else if(dtExpDate.Subtract(dtToday).Days<0)
					{
						return 110;
					}
					else
					{
						// On the expiry day itself the result is 0, which is not treated as
						// expired.
						TimeSpan ts = dtExpDate.Subtract(dtToday);
						return ts.Days;
					}
				}
				else
				{
					return 120;
				}
			}
			else
			{
				return 130;
			}
		}

		/// <summary>
		/// On first run, creates the trial key with firstdate as today, expdate 30 days later and
		/// status ON. On later runs firstdate is moved forward to today, so it records the most
		/// recent run date. Status becomes OFF when today is past expdate or earlier than that last
		/// run. An OFF status, or a missing value, shows the trial-over dialog and exits.
		/// </summary>
		private void CheckRegistry()
		{
			int expIn = 30; // days after which trial expires
			
			RegistryKey regKey;
			regKey = Registry.CurrentUser.OpenSubKey("Software\\" + "Instant_Photo_Publisher" + "\\" + "30Trial",true);
			if(regKey == null)
			{
				// CreateSubKey also creates the parent key if it is absent.
				regKey = Registry.CurrentUser.CreateSubKey("Software\\" + "Instant_Photo_Publisher" + "\\" + "30Trial");
				regKey.SetValue("firstdate",DateTime.Now.Date.ToShortDateString());
				// Example: a first run on day D stores expdate D+30, and the trial ends on the
				// first run after D+30.
				regKey.SetValue("expdate",DateTime.Now.Date.AddDays(expIn).ToShortDateString());
				regKey.SetValue("status","ON");
				return;
			}
			else if ((regKey.GetValue("firstdate") != null) & regKey.GetValue("status").ToString() != "OFF" & regKey.GetValue("expdate") != null)
			{
				bool statusOn = true;
				// chech if could be modified
				DateTime dtToday = DateTime.Now.Date, 
					dtFirstDate = Convert.ToDateTime(regKey.GetValue("firstdate").ToString()), 
					dtExpDate = Convert.ToDateTime(regKey.GetValue("expdate").ToString());
				
				// Only a later date updates firstdate; running twice on the same day changes
				// nothing.
				if (dtToday>dtFirstDate) //ok
				{
					regKey.SetValue("firstdate",dtToday.ToShortDateString());
					if(dtToday>dtExpDate) 
					{
						regKey.SetValue("status","OFF");
						statusOn = false;
					}
				}
				else if(dtToday<dtFirstDate) //suspicious
				{
					// Today earlier than the last recorded run turns the trial off permanently,
					// because the else branch below then catches every later start.
					regKey.SetValue("status","OFF");
					statusOn = false;
				}

				if(!statusOn)
				{
					frmTrialOver frmTrOver = new frmTrialOver();
					// Yes opens the purchase web page in the default browser before exiting;
					// either answer ends the application.
					if(frmTrOver.ShowDialog()==DialogResult.Yes)
					{
						Process webProc = new Process();
						webProc.StartInfo.FileName="http://www.gallery-vendor.example/products/publisher/buy.html";
						webProc.Start();
						Application.Exit();
					}
					else
					{
						Application.Exit();
					}
				}
			}
			else
			{
				// Reached when status is OFF or a stored value is missing.
				frmTrialOver frmTrOver = new frmTrialOver();
				if(frmTrOver.ShowDialog()==DialogResult.Yes)
				{
					Process webProc = new Process();
					webProc.StartInfo.FileName="http://www.gallery-vendor.example/products/publisher/buy.html";
					webProc.Start();
					Application.Exit();
				}
				else
				{
					Application.Exit();
				}
			}
		}

		/// <summary>
		/// Writes the gallery description into a folder the user picks. It refuses any folder that
		/// is one of the source folders, deletes an old photosource.jpp there, and has every
		/// non-removed thumb add its entry through SavePhotoSource. It then appends the gallery
		/// title and colours. The save flag is set before writing and cleared again if access is
		/// denied.
		/// </summary>
		private void btnSaveThumb_Click(object sender, System.EventArgs e)
		{
			bool allowSave = true;
			if(pnlThumbs.Controls.Count!=0)
			{
				
				// Reloads thumbnail and quality settings so the fields are current before the
				// save.
				GetThumbProp();
				folderBrowserDialog1.Description = "Please select the gallery save path.";
				if(folderBrowserDialog1.ShowDialog()==DialogResult.OK)
				{
					// allowSave ends true only when the chosen path differs, as an exact string,
					// from every entry in sourceDirs; with no source folders it stays true.
					for(int a=0; a<sourceDirs.Count; a++)
					{
						if (sourceDirs[a].ToString() != folderBrowserDialog1.SelectedPath)
						{
							allowSave = true; 
						}
						else
						{
							allowSave = false;
							break;
						}
					}

					if(allowSave)
					{
						try
						{
							// Set before writing so Preview and Publish stop forcing a save; the
							// catch block below clears it if the write fails.
							isBtnSaveClicked_photosource = true;
							btnPreview.Enabled=true;
							progress = new frmProgress(); 
							progress.prgBar1.Minimum=0;
							// The maximum counts removed entries too, so the bar may stop short of
							// full.
							progress.prgBar1.Maximum=thumbnails.Count;
							progress.prgBar1.Step=1;
							progress.prgBar1.Value=0;
							progress.Show();
							folderName= folderBrowserDialog1.SelectedPath;
							
							// Deleted first so each thumb's SavePhotoSource starts a fresh file
							// rather than adding to an old one.
							if(File.Exists(folderBrowserDialog1.SelectedPath+"\\photosource.jpp"))
							{
								File.Delete(folderBrowserDialog1.SelectedPath+"\\photosource.jpp");				
							}
							for(int a=0; a<thumbnails.Count;a++)
							{
								thumbOne= (ThumbImage)thumbnails[a];
								
								if(thumbOne.fileName!= "removed")
								{
									thumbOne.SavePhotoSource(folderName);
									progress.prgBar1.PerformStep();
									this.Refresh();
								}
								
							}
							
							progress.Close();
						
							if(File.Exists(folderBrowserDialog1.SelectedPath+"\\photosource.jpp"))
							{
								// All four values must be non-null, checked with a
								// non-short-circuit '&', or the fixed default title and colours
								// are written instead.
								if(galleryTitle != null & applicationBackColor != null & thumbBackColor != null & controlsColor != null)
								{
									SaveGallerySettings(galleryTitle,applicationBackColor,thumbBackColor,controlsColor,folderBrowserDialog1.SelectedPath+"\\photosource.jpp");
								}
								else
								{
									SaveGallerySettings("Title","#666666","#CCCCCC","#CCCCCC",folderBrowserDialog1.SelectedPath+"\\photosource.jpp");
								}
							}
						}
						catch (UnauthorizedAccessException)
						{
							// A read-only folder or file lands here; the progress window is closed
							// and the gallery counts as unsaved again.
							progress.Close();
							isBtnSaveClicked_photosource = false;
							MessageBox.Show("Can not save file(s), directory or file is read-only.","File access");
						}
					}
					else
					{
						MessageBox.Show("Can not save file(s) in image source folder.\r\nPlease choose different folder.","File access");
						return;
					}
				}
			}
			else
			{
				MessageBox.Show("There is nothing to save yet!","No images");
			}
		}

		/// <summary>
		/// Fills the settings dialog from the current fields, then copies its values back only when
		/// the dialog returns Yes. Colours go both ways through a hex ARGB string: "666666" becomes
		/// "FF666666", int.Parse turns it into a fully opaque colour, and ToArgb().ToString("X")
		/// gives "FF666666" back, whose Substring(2) is "666666" again.
		/// </summary>
		private void btnSettings_Click(object sender, System.EventArgs e)
		{
			settings = new frmSettings();
	
			settings.Size=new Size(253,220);

			settings.txtGalleryTitle.Text=galleryTitle;
			if(recompressJpeg=="True")
			{
				settings.chbxRecopressJpeg.Checked=true;
			}
			else
			{
				settings.chbxRecopressJpeg.Checked=false;
			}

			// imageQuality must already hold a number within the track bar's range; it is loaded
			// by GetThumbProp.
			settings.trackBar1.Value = Convert.ToInt16(imageQuality);
			settings.lblQualitylevel.Text=imageQuality;

			settings.cmbxResize.Text = resize;
			
			// Prefixing "FF" sets alpha to 255; HexNumber parsing accepts values above
			// int.MaxValue as negative ints, which FromArgb reads as ARGB bits.
			int num = int.Parse("FF" + applicationBackColor, System.Globalization.NumberStyles.HexNumber);
			settings.txtApp.BackColor=Color.FromArgb(num);

			num = int.Parse("FF" + thumbBackColor, System.Globalization.NumberStyles.HexNumber);
			settings.txtThumb.BackColor=Color.FromArgb(num);

			num = int.Parse("FF" + controlsColor, System.Globalization.NumberStyles.HexNumber);
			settings.txtControls.BackColor=Color.FromArgb(num);
				
			if(settings.ShowDialog()==DialogResult.Yes)
			{
				
				galleryTitle=settings.txtGalleryTitle.Text;
				// Substring(2) drops the alpha byte; this needs the 8-digit form that an opaque
				// colour always gives.
				applicationBackColor=settings.txtApp.BackColor.ToArgb().ToString("X").Substring(2);
				thumbBackColor = settings.txtThumb.BackColor.ToArgb().ToString("X").Substring(2);
				controlsColor = settings.txtControls.BackColor.ToArgb().ToString("X").Substring(2);

				resize = settings.cmbxResize.Text;
				imageQuality = settings.trackBar1.Value.ToString();

				if(settings.chbxRecopressJpeg.Checked)
				{
					recompressJpeg="True";
				}
				else
				{
					recompressJpeg="False";
				}
			}

		}

		/// <summary>
		/// Rebuilds the gallery from a chosen photosource.jpp. It clears the list and panel, then
		/// creates one ThumbImage per photoinfo element from its stored sizes, title, description,
		/// category and file name. The gallery element restores the title and colours. The gallery
		/// counts as saved, and its folder becomes folderName for later processing.
		/// </summary>
		private void btnLoadGallery_Click(object sender, System.EventArgs e)
		{
			
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, the XML loader does not fetch external DTDs or entities named in
			// the file.
			xmlDoc.XmlResolver = null;
			GetThumbProp();
			// The FileName text only pre-fills the dialog's name box as a prompt.
			openFileDialog1.FileName = "Please chose a photosource.jpp file ";
			openFileDialog1.Filter	="Load gallery file|photosource.jpp";
			progress = new frmProgress();
			this.MaximizeBox=true;
			if(openFileDialog1.ShowDialog()==DialogResult.OK)
			{
				this.Refresh();
				// A loaded gallery already has a photosource file, so Preview and Publish do not
				// ask to save first.
				isBtnSaveClicked_photosource=true;
				thumbnails.Clear();
				if(pnlThumbs.Controls.Count!=0)
				{
					pnlThumbs.Controls.Clear();
				}
				string fullPhotoSoursePath = openFileDialog1.FileName;
				
				// Keeps everything before "photosource", trailing separator included, so
				// "C:\\g\\photosource.jpp" gives "C:\\g\\".
				string directoryContainingPhotosource = fullPhotoSoursePath.Substring(0,fullPhotoSoursePath.IndexOf("photosource"));

				folderName = directoryContainingPhotosource; 

				progress.prgBar1.Step=1;
				progress.prgBar1.Value=0;
				//find out how many images in there, even if there is no photosource
				dir = new DirectoryInfo(directoryContainingPhotosource); 
				// The bar's maximum is the number of .jpg files in the folder, while it steps once
				// per photoinfo element, so the two counts can differ.
				progress.prgBar1.Maximum = dir.GetFiles("*.jpg").Length;
				
				xmlDoc.Load(openFileDialog1.FileName);
				progress.Show();
				// The panel is hidden while thumbs are added; ArrangeThumbs makes it visible
				// again.
				pnlThumbs.Visible = false;

				for (int i=0; i<xmlDoc.DocumentElement.ChildNodes.Count;i++)
				{
					if (xmlDoc.DocumentElement.ChildNodes[i].Name=="photoinfo")
					{
						// GetNamedItem returns null for a missing attribute, so every one of these
						// attributes must be present in each photoinfo element.
						string imageName = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("filename").Value;
						string imageTitle = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("title").Value;
						string imageDescription = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("description").Value;
						string imageCategory = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("category").Value;
						string imageThumbHeight= xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("ht").Value;
						string imageThumbWidth = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("wt").Value;
						string imageOriginalHeight =xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("h").Value;
						string imageOriginalWidth =xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("w").Value;

						thumbOne = new ThumbImage(this);
						// Convert.ToInt16 limits the stored sizes to 32767.
						thumbOne.thumbnailHeight=Convert.ToInt16(imageThumbHeight);
						thumbOne.thumbnailWidth=Convert.ToInt16(imageThumbWidth);
						thumbOne.imageHeight=Convert.ToInt16(imageOriginalHeight);
						thumbOne.imageWidth=Convert.ToInt16(imageOriginalWidth);
						thumbOne.Title=imageTitle;
						thumbOne.Description=imageDescription;
						thumbOne.Category=imageCategory;
						thumbOne.AddCategory(imageCategory);
						thumbOne.fileName = imageName;
						thumbOne.LoadImage(imageName);
						this.pnlThumbs.Controls.Add(thumbOne);					
						thumbnails.Add(thumbOne);
						progress.prgBar1.PerformStep();
					}
					else if (xmlDoc.DocumentElement.ChildNodes[i].Name=="gallery")
					{
						galleryTitle = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("title").Value;
						// Colours are stored as "#RRGGBB"; Substring(1) removes the '#' to match
						// the field format.
						applicationBackColor = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("appbackcolor").Value.Substring(1);
						thumbBackColor = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("thumbbackcolor").Value.Substring(1);
						controlsColor = xmlDoc.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("controlscolor").Value.Substring(1);
					}
				}
				
				progress.Close();
				ArrangeThumbs();
				firstDraw=false;
				this.btnAddImage.Enabled=true;
				this.btnSaveThumb.Enabled = true;
				this.btnSettings.Enabled=true;
				this.btnPublish.Enabled=true;
				btnPreview.Enabled=true;
			}
		}

		/// <summary>
		/// Remembers the scroll offset and relays out the panel on every resize, except when the
		/// width is 160 and the height is 24 at the same time.
		/// </summary>
		private void frmMain_Resize(object sender, System.EventArgs e)
		{
			// AutoScrollPosition.Y is zero or negative; ArrangeThumbs negates it when restoring.
			scrollPos = pnlThumbs.AutoScrollPosition.Y;
			if(this.Size.Width!=160 & this.Size.Height!=24)
			{
				ResizeThumbsPanel(this.Size);
				ArrangeThumbs();
			}
		}

		/// <summary>
		/// Grows or shrinks the panel by exactly the form's size change since the last call.
		/// Example: the form going from 780x547 to 880x600 makes a 640x488 panel 740x541.
		/// </summary>
		private void ResizeThumbsPanel(Size size)
		{
			// Exact difference between original size and changed size is added
			// to the panel that holds all the thumbnails
			pnlThumbs.Size=new Size(pnlThumbs.Width+(size.Width-orgfrmSize.Width),pnlThumbs.Height+(size.Height-orgfrmSize.Height));
			// Updating the baseline here stops the same change from being applied twice.
			orgfrmSize = this.Size;
		}

		/// <summary>
		/// Loads quality and thumbnail size from settings.ipp into the string fields. Any failure,
		/// such as a missing file or attribute, is shown as the full exception text and leaves the
		/// fields as they were.
		/// </summary>
		private void GetThumbProp()
		{
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(ApplicationFolder+"\\Instant Photo Publisher\\settings.ipp");

				for (int i=0; i<xmlDoc.DocumentElement.ChildNodes.Count; i++)
				{
					// Nodes are matched by name, so the element order in the file does not matter.
					if (xmlDoc.DocumentElement.ChildNodes.Item(i).Name == "quality")
					{
						imageQuality = xmlDoc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("image").Value;
						recompressJpeg =  xmlDoc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("recompress").Value;
						resize =  xmlDoc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("resize").Value;					
					}

					if (xmlDoc.DocumentElement.ChildNodes.Item(i).Name == "thumbnailsize")
					{
						height =  xmlDoc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("height").Value;
						width =  xmlDoc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("width").Value;
						ratio = xmlDoc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("ratio").Value;
					}						
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString(),"Error");
			}
		}

		/// <summary>
		/// Lays out the panel's controls in a grid of 299x171 cells, left to right and then down.
		/// The column count is the panel width divided by 299 with integer division: a 640-wide
		/// panel gives 2 columns, so the third control goes to (0,171). AutoScroll is switched off
		/// during layout and the saved scroll position restored afterwards.
		/// </summary>
		public void ArrangeThumbs()
		{
			pnlThumbs.AutoScroll=false;
			// Layout is skipped until some thumb has been created, because thumbOne is the flag
			// checked.
			if(thumbOne!=null)
			{
				int xRow = 0;
				int xCol = 0;

				for(int i=0; i<pnlThumbs.Controls.Count;i++)
				{
					pnlThumbs.Controls[i].Location = new System.Drawing.Point(xCol*299,xRow*171);
					pnlThumbs.Controls[i].Visible=true;
					xCol=xCol+1;
					// A new row starts as soon as the column index reaches the column count.
					if(xCol==(pnlThumbs.Width)/(299))
					{
						xRow = xRow+1;
						xCol = 0;
					}
				}
			}

			pnlThumbs.Visible = true;
			pnlThumbs.AutoScroll = true;
			// scrollPos is negative, and setting AutoScrollPosition needs the positive offset.
			pnlThumbs.AutoScrollPosition=new Point(0,-scrollPos);
		}
		
		/// <summary>
		/// The folder's files of one image type, whatever the case of the extension: Mono matches
		/// a search pattern such as "*.jpg" by case, Windows does not.
		/// </summary>
		public static FileInfo[] GetImages(DirectoryInfo folder, string pattern)
		{
			// Lists every file once and filters by extension, instead of passing the pattern to
			// GetFiles.
			ArrayList images = new ArrayList();
			foreach(FileInfo file in folder.GetFiles())
			{
				// pattern.Substring(1) turns "*.jpg" into ".jpg"; the case-insensitive exact match
				// means "*.tif" does not pick up ".tiff" files.
				if(String.Compare(file.Extension, pattern.Substring(1), true) == 0)
				{
					images.Add(file);
				}
			}
			return (FileInfo[])images.ToArray(typeof(FileInfo));
		}

		/// <summary>
		/// Adds thumbs for the image files in dir, type by type in the order jpg, bmp, gif, png,
		/// tif, tiff. A file is added only while the list holds fewer than 30 entries, and since
		/// the list is not cleared, that cap covers every folder of the gallery together. Thumb
		/// size and ratio come from the fields that GetThumbProp filled.
		/// </summary>
		public void RefreshThumbs()
		{
			if(dir != null)
			{
				progress = new frmProgress();
				progress.Show();
				
				// The maximum counts every matching file, including those skipped by the 30-image
				// cap.
				progress.prgBar1.Maximum = (GetImages(dir, "*.jpg").Length + GetImages(dir, "*.bmp").Length + GetImages(dir, "*.gif").Length + GetImages(dir, "*.png").Length + GetImages(dir, "*.tif").Length + GetImages(dir, "*.tiff").Length);
				progress.prgBar1.Step=1;
				pnlThumbs.Visible = false;

				foreach(FileInfo file in GetImages(dir, "*.jpg"))
				{
					if(thumbnails.Count<30)
					{
						// Convert.ToInt16 needs width and height loaded by GetThumbProp; a null
						// string converts to 0.
						thumbOne = new ThumbImage(file.FullName, Convert.ToInt16(width), Convert.ToInt16(height), ratio,this);
						pnlThumbs.Controls.Add(thumbOne);
						thumbnails.Add(thumbOne);
						progress.prgBar1.PerformStep();
						// Repaints after each thumb so the progress bar moves while decoding
						// blocks the UI thread.
						this.Refresh();
					}
				}
				
				foreach(FileInfo file in GetImages(dir, "*.bmp"))
				{
					if(thumbnails.Count<30)
					{
						thumbOne = new ThumbImage(file.FullName, Convert.ToInt16(width), Convert.ToInt16(height), ratio,this);
						pnlThumbs.Controls.Add(thumbOne);
						thumbnails.Add(thumbOne);
						progress.prgBar1.PerformStep();
						this.Refresh();
					}
				}
				
				foreach(FileInfo file in GetImages(dir, "*.gif"))
				{
					if(thumbnails.Count<30)
					{
						thumbOne = new ThumbImage(file.FullName, Convert.ToInt16(width), Convert.ToInt16(height), ratio,this);
						pnlThumbs.Controls.Add(thumbOne);
						thumbnails.Add(thumbOne);
						progress.prgBar1.PerformStep();
						this.Refresh();
					}
				}
				foreach(FileInfo file in GetImages(dir, "*.png"))
				{
					if(thumbnails.Count<30)
					{
						thumbOne = new ThumbImage(file.FullName, Convert.ToInt16(width), Convert.ToInt16(height), ratio,this);
						pnlThumbs.Controls.Add(thumbOne);
						thumbnails.Add(thumbOne);
						progress.prgBar1.PerformStep();
						this.Refresh();
					}
				}
				
				foreach(FileInfo file in GetImages(dir, "*.tif"))
				{
					if(thumbnails.Count<30)
					{
						thumbOne = new ThumbImage(file.FullName, Convert.ToInt16(width), Convert.ToInt16(height), ratio,this);
						pnlThumbs.Controls.Add(thumbOne);
						thumbnails.Add(thumbOne);
						progress.prgBar1.PerformStep();
						this.Refresh();
					}
				}

				foreach(FileInfo file in GetImages(dir, "*.tiff"))
				{
					if(thumbnails.Count<30)
					{
						thumbOne = new ThumbImage(file.FullName, Convert.ToInt16(width), Convert.ToInt16(height), ratio,this);
						pnlThumbs.Controls.Add(thumbOne);
						thumbnails.Add(thumbOne);
						progress.prgBar1.PerformStep();
						this.Refresh();
					}
				}

				// ArrangeThumbs also makes the hidden panel visible again.
				ArrangeThumbs();
				progress.prgBar1.Visible=false;
				progress.Close();
			}
		}

		/// <summary>
		/// Creates the settings folder and a default settings.ipp if either is missing; an existing
		/// file is left untouched. Defaults: thumbs 150x150 with ratio True, JPEG quality 70 with
		/// recompress True, resize 1024, thumb save form "_thumb" of type jpg, and an empty publish
		/// login.
		/// </summary>
		private void CheckSettingsFile()
		{			
			// check if directory exists
		
			if (!Directory.Exists(ApplicationFolder+"\\Instant Photo Publisher"))
			{
				Directory.CreateDirectory(ApplicationFolder+"\\Instant Photo Publisher");
			}
			// check if file exists
			if (!File.Exists(ApplicationFolder+"\\Instant Photo Publisher\\settings.ipp"))
			{ 
				//if it doesnt exist  - create it
				XmlDocument xmlDoc = new XmlDocument();

				//get a reference to the root node
				XmlElement settingsElement = xmlDoc.CreateElement("","settings","");
				// The root is settings; GetThumbProp later scans its direct children by name.
				xmlDoc.AppendChild(settingsElement);

				//get a reference to the categories tag
				XmlElement categoriesElement = xmlDoc.CreateElement("","categories","");
				settingsElement.AppendChild(categoriesElement);

				XmlElement saveFormElement = xmlDoc.CreateElement("thumbsaveform");
				saveFormElement.SetAttributeNode(xmlDoc.CreateAttribute("form"));
				saveFormElement.SetAttribute("form","_thumb");
				
				saveFormElement.SetAttributeNode(xmlDoc.CreateAttribute("type"));
				saveFormElement.SetAttribute("type","jpg");

				settingsElement.AppendChild(saveFormElement);

				XmlElement thumbnailElement = xmlDoc.CreateElement("thumbnailsize");
				thumbnailElement.SetAttributeNode(xmlDoc.CreateAttribute("ratio"));
				thumbnailElement.SetAttributeNode(xmlDoc.CreateAttribute("height"));
				thumbnailElement.SetAttributeNode(xmlDoc.CreateAttribute("width"));
				thumbnailElement.SetAttribute("ratio","True");
				thumbnailElement.SetAttribute("height","150");
				thumbnailElement.SetAttribute("width","150");
				settingsElement.AppendChild(thumbnailElement);

				XmlElement qualityElement = xmlDoc.CreateElement("quality");
				qualityElement.SetAttributeNode(xmlDoc.CreateAttribute("recompress"));
				qualityElement.SetAttributeNode(xmlDoc.CreateAttribute("image"));
				qualityElement.SetAttributeNode(xmlDoc.CreateAttribute("resize"));
				qualityElement.SetAttribute("image","70");
				qualityElement.SetAttribute("recompress","True");
				qualityElement.SetAttribute("resize","1024");
				settingsElement.AppendChild(qualityElement);
				
				XmlElement publishElement = xmlDoc.CreateElement("publish");
				publishElement.SetAttributeNode(xmlDoc.CreateAttribute("server"));
				publishElement.SetAttributeNode(xmlDoc.CreateAttribute("user"));
				publishElement.SetAttributeNode(xmlDoc.CreateAttribute("pass"));
				publishElement.SetAttributeNode(xmlDoc.CreateAttribute("remember"));
				publishElement.SetAttribute("server","Enter server name");
				publishElement.SetAttribute("user","Enter the user name");
				publishElement.SetAttribute("pass","");
				publishElement.SetAttribute("remember","false");
				settingsElement.AppendChild(publishElement);

				// Written once; later edits of this file are left untouched here.
				xmlDoc.Save(ApplicationFolder+"\\Instant Photo Publisher\\settings.ipp");
			}
		}

		/// <summary>
		/// Starts a new gallery from the folders and colours chosen in the dialog. It presets the
		/// colour boxes to 666666 and CCCCCC, clears the panel and list, and adds each folder's
		/// images through RefreshThumbs. The gallery is marked unsaved, so Preview and Publish ask
		/// for a save first.
		/// </summary>
		private void btnCreateGallery_Click(object sender, System.EventArgs e)
		{
			frmNewGallery newGallery = new frmNewGallery();

			int num = int.Parse("FF666666", System.Globalization.NumberStyles.HexNumber);
			newGallery.txtApp.BackColor=Color.FromArgb(num);
			num = int.Parse("FFCCCCCC", System.Globalization.NumberStyles.HexNumber);
			newGallery.txtControls.BackColor=Color.FromArgb(num);
			newGallery.txtThumb.BackColor=Color.FromArgb(num);

			// RefreshThumbs uses width, height and ratio, so these settings must be loaded before
			// any folder is scanned.
			GetThumbProp(); // after getting thumb settings
			if(newGallery.ShowDialog()==DialogResult.OK)
			{
				this.MaximizeBox=true;
				isBtnSaveClicked_photosource=false;
				
				galleryTitle= newGallery.txtTitle.Text;
				applicationBackColor = newGallery.txtApp.BackColor.ToArgb().ToString("X").Substring(2);
				thumbBackColor = newGallery.txtThumb.BackColor.ToArgb().ToString("X").Substring(2);
				controlsColor = newGallery.txtControls.BackColor.ToArgb().ToString("X").Substring(2);
				
				pnlThumbs.Controls.Clear(); // first clear the panel
				thumbnails.Clear();
				
				// Each folder is recorded in sourceDirs so Save can refuse to write into it, then
				// scanned; thumbs from all folders share the 30-image cap.
				for (int a=0; a<newGallery.lstbxFolders.Items.Count; a++)
				{
					dir = new DirectoryInfo(newGallery.lstbxFolders.Items[a].ToString());
					sourceDirs.Add(dir.ToString());
					RefreshThumbs();
				}
				
				firstDraw=false;
				// Scroll is reset to the top for the new content.
				pnlThumbs.AutoScrollPosition= new Point(0,0);
				this.btnAddImage.Enabled=true;
				btnSaveThumb.Enabled = true;
				btnSettings.Enabled=true;
				btnPublish.Enabled=true;
				btnPreview.Enabled=true;
			}
		}

		/// <summary>
		/// Sets the type and form attributes of thumbsaveform in the settings.ipp next to the
		/// executable, which is a different path from the one CheckSettingsFile creates under
		/// ApplicationFolder.
		/// </summary>
		private void SetSaveSettings(string type, string form)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(Application.StartupPath + "\\settings.ipp");
			for (int i=0; i<xmlDoc.DocumentElement.ChildNodes.Count;i++)
			{
				if (xmlDoc.DocumentElement.ChildNodes.Item(i).Name == "thumbsaveform") 
				{	
					xmlDoc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("type").Value = type;
					xmlDoc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("form").Value = form;
				}
			}
			xmlDoc.Save(Application.StartupPath + "\\settings.ipp");
		}

		/// <summary>
		/// Adds the images picked in a multi-select dialog, stopping with a message once the list
		/// holds 30. A file whose base name matches an existing thumb is reported and skipped. The
		/// panel is relaid out and the progress window closed even when the dialog is cancelled.
		/// </summary>
		private void btnAddImage_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName= "";
			openFileDialog1.Filter	= "JPG files|*.jpg;*.JPG|BMP files|*.bmp;*.BMP|GIF files|*.gif;*.GIF|PNG files|*.png;*.PNG|TIFF files|*.tiff;*.tif;*.TIFF;*.TIF|All images|*.bmp;*.gif;*.jpg;*.png;*.tiff;*.tif;*.BMP;*.GIF;*.JPG;*.PNG;*.TIFF;*.TIF";
			openFileDialog1.Multiselect = true;
			this.MaximizeBox=true;
			// Resets the bar of the progress window left over from an earlier action, before a new
			// one is created.
			progress.prgBar1.Value=0;
			if(openFileDialog1.ShowDialog()==DialogResult.OK)
			{
				progress = new frmProgress();
				progress.prgBar1.Minimum=0;
				progress.prgBar1.Maximum=openFileDialog1.FileNames.Length;
				progress.prgBar1.Step=1;

				for(int i=0; i<openFileDialog1.FileNames.Length; i++)
				{
					if(thumbnails.Count==30)
					{
						MessageBox.Show("The TRIAL version of the gallery is limited to 30 images. The number of loaded images reached that limit. Rest of images will not be loaded.",
										"Trial version");
						break;
					}

					// Takes the part after the last separator, so the test compares names only,
					// not folders.
					string fileName = openFileDialog1.FileNames[i].Substring(openFileDialog1.FileNames[i].LastIndexOf(Path.DirectorySeparatorChar)+1);
					// The check compares base names only, so "beach.png" is refused when
					// "beach.jpg" is already in the gallery.
					if (!CheckImageExistance(fileName))
					{
						// Reread for each image so the thumb uses the current size settings.
						GetThumbProp();
						progress.Show();
						thumbOne = new ThumbImage(openFileDialog1.FileNames[i], Convert.ToInt16(width), Convert.ToInt16(height), ratio,this);
						pnlThumbs.Controls.Add(thumbOne);
						thumbnails.Add(thumbOne);
						progress.prgBar1.PerformStep();
						this.Refresh();
					}
					else
					{
						MessageBox.Show("Image with same name: " + fileName + " exists in gallery.","Image exists");
					}
				}
			}
 
			ArrangeThumbs();
			progress.Close(); 
		}


		/// <summary>
		/// Returns true when a non-removed thumb has the same base name, the text before the first
		/// '.', as image. Example: "a.b.jpg" gives "a", which matches a thumb for "C:\\x\\a.png".
		/// The comparison is case-sensitive. It also leaves thumbOne pointing at the last thumb
		/// checked.
		/// </summary>
		private bool CheckImageExistance(string image)
		{
			for(int a=0; a<thumbnails.Count;a++)
			{
				thumbOne= (ThumbImage)thumbnails[a];
				
				string imgName = image.Substring(0,image.IndexOf("."));

				if(thumbOne.fileName!= "removed")
				{
					string thumbImage = thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)+1);
					string thumbImgName = thumbImage.Substring(0,thumbImage.IndexOf("."));
					
					if (thumbImgName == imgName)
					{
						return true;
					}
				}					
			}
			return false;
		}

		/// <summary>
		/// Appends a gallery element holding the title and three colours, each prefixed with '#',
		/// to the root of an existing XML file. The file is loaded and saved again under the same
		/// path.
		/// </summary>
		private void SaveGallerySettings(string title, string appBack, string thumbBack, string ctrlsColor, string document)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(document);

			XmlElement galleryElement = xmlDoc.CreateElement("gallery");
			galleryElement.SetAttributeNode(xmlDoc.CreateAttribute("title"));
			galleryElement.SetAttribute("title",title);
			galleryElement.SetAttributeNode(xmlDoc.CreateAttribute("appbackcolor"));
			galleryElement.SetAttribute("appbackcolor","#"+appBack);
			galleryElement.SetAttributeNode(xmlDoc.CreateAttribute("thumbbackcolor"));
			galleryElement.SetAttribute("thumbbackcolor","#"+thumbBack);
			galleryElement.SetAttributeNode(xmlDoc.CreateAttribute("controlscolor"));
			galleryElement.SetAttribute("controlscolor","#"+ctrlsColor);
			// Appended after the photo entries; the loader finds it by name wherever it sits.
			xmlDoc.DocumentElement.AppendChild(galleryElement);
			xmlDoc.Save(document);
		}

		/// <summary>
		/// Publishing needs a saved gallery: if it is unsaved, the Save flow runs first, and a
		/// cancelled or refused save leaves the flag false and skips the rest. It then processes
		/// the images and hands the folder, thumbnails, title and colours to the publish-method
		/// dialog.
		/// </summary>
		private void btnPublish_Click(object sender, System.EventArgs e)
		{
			if (!isBtnSaveClicked_photosource)
			{
				MessageBox.Show("Before you can publish the galley you must save it.","Save gallery");
				btnSaveThumb_Click(sender,e);
			}

			if(isBtnSaveClicked_photosource)
			{
				// Both branches call the same method and differ only in the argument passed.
				if(!areProcessedImagesSaved)
				{
					SaveProcessedImages(false);
				}
				else
				{
					SaveProcessedImages(true);
				}

                frmChosePublishMethod chosePublishMethod = new frmChosePublishMethod();

                chosePublishMethod.directoryForWeb = folderName;
						
				
				chosePublishMethod.thumbnails = thumbnails;
                chosePublishMethod.galleryTitle = galleryTitle;
                chosePublishMethod.applicationBackColor = applicationBackColor;
                chosePublishMethod.thumbBackColor = thumbBackColor;
				chosePublishMethod.controlsColor = controlsColor;

				chosePublishMethod.ShowDialog();
            }
		}

		/// <summary>
		/// Like Publish, but after processing it opens the gallery's index.html with the default
		/// program. An empty panel stops it with a message.
		/// </summary>
		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			
			if(pnlThumbs.Controls.Count!=0)
			{
				if (!isBtnSaveClicked_photosource)
				{
					MessageBox.Show("Before you can preview the galley you must save it.","Save gallery");
					btnSaveThumb_Click(sender,e);
				}
				
				if(isBtnSaveClicked_photosource)
				{
					if(!areProcessedImagesSaved)
					{
						SaveProcessedImages(false);
					}
					else
					{
						SaveProcessedImages(true);
					}
	
					// SaveProcessedImages has just set SelectedPath to folderName, so this is the
					// gallery folder.
					if(File.Exists(folderBrowserDialog1.SelectedPath+"\\index.html"))
					{ 
						Process.Start(folderBrowserDialog1.SelectedPath+"\\index.html");
					}
					else
					{
						MessageBox.Show("Can't find the viewer file.","Missing file");
					}
				}
			}
			else
			{
				MessageBox.Show("Nothing to preview yet.","No images");
			}
		}

		/// <summary>
		/// Writes the gallery output into folderName: the main images, a thumbnails subfolder, and
		/// the viewer files copied from the "gallery data" folder beside the executable. Each
		/// non-removed thumb takes one of three paths. With recompress on, it is converted to a
		/// JPEG with a lower-case name. A bmp/gif/png/tif/tiff file is converted to a JPEG and
		/// keeps its name's case. Anything else is resized only, then copied if no output appeared.
		/// </summary>
		private void SaveProcessedImages(bool areImagesProcessed)
		{
			// Setting this flag first means the next call also gets true, even if this one fails
			// part way.
			areProcessedImagesSaved=true;
			
			// Output goes to the gallery's folder: the one it was last saved into or loaded from.
			folderBrowserDialog1.SelectedPath = folderName;
			
			//check if dir exists
			if (!System.IO.Directory.Exists(folderBrowserDialog1.SelectedPath+"\\thumbnails"))
			{
				System.IO.Directory.CreateDirectory(folderBrowserDialog1.SelectedPath+"\\thumbnails");
			}
          
			//check if file exists
			if (System.IO.File.Exists(folderBrowserDialog1.SelectedPath+"\\photosindex.xml")) 
			{
				// Removed so that a stale index is not given a second gallery element below.
				System.IO.File.Delete(folderBrowserDialog1.SelectedPath+"\\photosindex.xml");
			}
            
                       
			// Refreshes imageQuality, recompressJpeg and resize, which every branch below uses.
			GetThumbProp();

			progress = new frmProgress(); 
			progress.prgBar1.Maximum= thumbnails.Count;
			progress.prgBar1.Minimum=0 ;
			progress.prgBar1.Value=0;
			progress.prgBar1.Step=1;
			progress.Show();
	
			for(int a=0; a<thumbnails.Count;a++)
			{
				thumbOne= (ThumbImage)thumbnails[a];
				if(thumbOne.fileName!= "removed")
				{	
					if (recompressJpeg=="True")
					{
						// Substring(LastIndexOf(sep)) keeps the separator, so the output is the
						// folder plus the original file name in lower case.
						thumbOne.ConvertToJpg(thumbOne.fileName,
							folderBrowserDialog1.SelectedPath+"\\"+thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)).ToLower(),
							Convert.ToInt32(imageQuality),
							resize);
						thumbOne.SaveThumbnail(thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)+1).ToLower(),
							folderBrowserDialog1.SelectedPath+"\\thumbnails\\");
						progress.prgBar1.PerformStep();
						this.Refresh();
					}
					else if (   thumbOne.fileName.EndsWith(".bmp")|
						thumbOne.fileName.EndsWith(".BMP")|
						thumbOne.fileName.EndsWith(".gif")|
						thumbOne.fileName.EndsWith(".GIF")|
						thumbOne.fileName.EndsWith(".png")|
						thumbOne.fileName.EndsWith(".PNG")|
						thumbOne.fileName.EndsWith(".tiff")|
						thumbOne.fileName.EndsWith(".TIFF")|
						thumbOne.fileName.EndsWith(".tif")|
						thumbOne.fileName.EndsWith(".TIF"))
					{
						thumbOne.ConvertToJpg(thumbOne.fileName,
							folderBrowserDialog1.SelectedPath + "\\" +
							thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)),
							Convert.ToInt32(imageQuality),
							resize);
						thumbOne.SaveThumbnail(thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)+1),
							folderBrowserDialog1.SelectedPath+"\\thumbnails\\");
						progress.prgBar1.PerformStep();
						this.Refresh();
					}
					else
					{
						try
						{
							thumbOne.ResizeOnly(thumbOne.fileName,
								folderBrowserDialog1.SelectedPath+"\\"+thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)),
								resize);
							thumbOne.SaveThumbnail(thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)+1),
								folderBrowserDialog1.SelectedPath+"\\thumbnails\\");
							// The original is copied only when ResizeOnly left no file of that
							// name in the gallery folder.
							if(!System.IO.File.Exists(folderBrowserDialog1.SelectedPath+"\\"+thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)+1)))
							{
								System.IO.File.Copy(thumbOne.fileName,
									folderBrowserDialog1.SelectedPath + "\\" + thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)+1).ToLower(),
									true);				
							}
							progress.prgBar1.PerformStep();
							this.Refresh();
						}
						catch(FileNotFoundException)
						{
							MessageBox.Show("Main image: " + thumbOne.fileName.Substring(thumbOne.fileName.LastIndexOf(Path.DirectorySeparatorChar)+1) + " is missing. Galley will be saved without it.",
											"Missing file");
							// A missing source file skips this image without a progress step, and
							// the remaining images are still processed.
							continue;
						}
					}
				}
			}
			progress.Close();
			
			// The index is given the gallery settings only if one of the steps above produced it
			// again.
			if(System.IO.File.Exists(folderBrowserDialog1.SelectedPath+"\\photosindex.xml"))
			{
				if(galleryTitle != null & applicationBackColor != null & thumbBackColor != null & controlsColor != null)
				{
					SaveGallerySettings(galleryTitle,applicationBackColor,thumbBackColor,controlsColor,folderBrowserDialog1.SelectedPath+"\\photosindex.xml");
				}
				else
				{
					SaveGallerySettings("Title","#666666","#CCCCCC","#CCCCCC",folderBrowserDialog1.SelectedPath+"\\photosindex.xml");
				}
			}

			// Each viewer file is copied with overwrite; a missing one only warns, and the
			// remaining steps continue.
			if(System.IO.File.Exists(Application.StartupPath+"\\gallery data\\photogallery.swf"))
			{
				System.IO.File.Copy(Application.StartupPath+"\\gallery data\\photogallery.swf",
					folderBrowserDialog1.SelectedPath+"\\photogallery.swf",
					true);
			}
			else
			{
				MessageBox.Show("File photogallery.swf is misisng from Gallery Data folder.\r\n You can continue publishing to CD-ROM, but not to WEB. ",
								"Missing File");
			}

			if(System.IO.File.Exists(Application.StartupPath+"\\gallery data\\index.html"))
			{
				System.IO.File.Copy(Application.StartupPath+"\\gallery data\\index.html",
					folderBrowserDialog1.SelectedPath+"\\index.html",
					true);			
			}
			else
			{
				MessageBox.Show("File index.html is misisng from Gallery Data folder.\r\n You can continue publishing to CD-ROM, but not to WEB.",
								"Missing File");
			}

			if(System.IO.File.Exists(Application.StartupPath+"\\gallery data\\swfobject.js"))
			{
				System.IO.File.Copy(Application.StartupPath+"\\gallery data\\swfobject.js",
					folderBrowserDialog1.SelectedPath+"\\swfobject.js",
					true);			
			}
			else
			{
				MessageBox.Show("File swfobject.js is misisng from Gallery Data folder.\r\n You can continue publishing to CD-ROM, but not to WEB.",
								"Missing File");
			}
		}

		/// <summary>
		/// Opens the bundled help page with the default program, or reports that it is missing.
		/// </summary>
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			if(System.IO.File.Exists(Application.StartupPath+"\\help\\index.html"))
			{ 
				Process.Start(Application.StartupPath+"\\help\\index.html");
			}
			else
			{
				MessageBox.Show("Can't find the help file.","Missing file");
			}
		}
		
		private void pnlThumbs_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			
		}

		/// <summary>
		/// Same relayout as the Resize handler, but with no scroll capture and no size filter.
		/// </summary>
		private void frmMain_ResizeEnd(object sender, System.EventArgs e)
		{
			ResizeThumbsPanel(this.Size);
			ArrangeThumbs();
		}

		/// <summary>
		/// Changes the bitmap in place and returns the same object. Each pixel gets the plain
		/// average of R, G and B, with alpha divided by 10. Example: A=200, R=90, G=60, B=30 gives
		/// A=20 and grey 60. GetPixel and SetPixel make this slow on large images.
		/// </summary>
		private System.Drawing.Bitmap GrayScale(System.Drawing.Bitmap bmp)
		{
			int width = bmp.Size.Width;
			int height = bmp.Size.Height;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					System.Drawing.Color color = bmp.GetPixel(j, i);
					bmp.SetPixel(j,i,System.Drawing.Color.FromArgb(color.A/10, ((color.R + color.B + color.G)/3), ((color.R + color.B + color.G)/3), ((color.R + color.B + color.G)/3)));
				}
			}
			return bmp;
		}

		/// <summary>
		/// Builds a bitmap that keeps the icon's per-pixel alpha. FromHbitmap on the icon's colour
		/// bitmap loses alpha, so the raw 32-bit pixels are wrapped again as Format32bppArgb. If no
		/// pixel has partial transparency, or the colour depth is below 32 bits, ico.ToBitmap() is
		/// returned instead. The caller owns and must dispose the result.
		/// </summary>
		private System.Drawing.Bitmap IconToAlphaBitmap(System.Drawing.Icon ico)
		{
			ICONINFO iconInfo = new ICONINFO();
			GetIconInfo(ico.Handle, out iconInfo);

			// FromHbitmap copies the pixels, so both GDI bitmaps can be freed straight away.
			System.Drawing.Bitmap bmpColor = System.Drawing.Image.FromHbitmap(iconInfo.hbmColor);
			DeleteObject(iconInfo.hbmColor);
			DeleteObject(iconInfo.hbmMask);

			// If the bitmap is less than 32 bits per pixel then return a converted ico.ToBitmap()
			if (System.Drawing.Image.GetPixelFormatSize(bmpColor.PixelFormat) < 32)
			{
				bmpColor.Dispose();
				return ico.ToBitmap();
			}

			System.Drawing.Imaging.BitmapData bitmapdata;
			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, bmpColor.Width, bmpColor.Height);
            
			// Locked in the bitmap's own format, so Scan0 holds raw 32-bit pixels including the
			// alpha byte.
			bitmapdata = bmpColor.LockBits(rectangle,System.Drawing.Imaging.ImageLockMode.ReadOnly,bmpColor.PixelFormat);
            
			// Wraps the locked memory without copying it, and reads those bytes as ARGB.
			System.Drawing.Bitmap tempBmp = new System.Drawing.Bitmap(bitmapdata.Width,bitmapdata.Height,bitmapdata.Stride,System.Drawing.Imaging.PixelFormat.Format32bppArgb,bitmapdata.Scan0);
               
			// Before returning tempBmp we must test to see if it has valid alpha values.  If not,
			// then we must apply a mask to make all white pixels transparent.
			bool validAlphaValue = false;
			for (int y = 0; y <= bitmapdata.Height - 1; y++)
			{
				for (int x = 0; x <= bitmapdata.Width - 1; x++)
				{
					// Pixel (x,y) is 4 bytes at offset Stride*y + 4*x; for example, with a stride
					// of 128, pixel (3,2) is at 268.
					System.Drawing.Color pixelColor = System.Drawing.Color.FromArgb(System.Runtime.InteropServices.Marshal.ReadInt32(bitmapdata.Scan0,(bitmapdata.Stride*y)+(4*x)));
					// Only an alpha strictly between 0 and 255 counts; an all-opaque or all-clear
					// image falls back to ToBitmap.
					if ((pixelColor.A > 0) & (pixelColor.A < 255))
					{
						validAlphaValue = true;
						break;
					}
				}
				if (validAlphaValue == true)
					break;
			}
			bmpColor.UnlockBits(bitmapdata);
			System.Drawing.Bitmap alphaBitmap;
			if (validAlphaValue == true)
			{
				// new Bitmap copies tempBmp, so the result no longer depends on bmpColor's memory
				// once both are disposed.
				alphaBitmap = new System.Drawing.Bitmap(tempBmp);
			}
			else
			{
				alphaBitmap = ico.ToBitmap();
			}
			tempBmp.Dispose();
			bmpColor.Dispose();
			return alphaBitmap;
		}

		/// <summary>
		/// Draws the embedded icon at (5,5) on every paint, loading it from the assembly each time
		/// and releasing the stream and icon afterwards; this icon is always drawn in full colour.
		/// </summary>
		private void btnCreateGallery_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw icon on to button ret from resources
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			// Manifest names are the default namespace plus the file name, spaces kept; a wrong
			// name returns null and the Icon constructor then fails.
			Stream myStream = myAssembly.GetManifestResourceStream("Instant_Photo_Publisher.create gallery.ico");
			System.Drawing.Icon ic = new System.Drawing.Icon (myStream);
			
			e.Graphics.DrawIcon(ic,5,5);
			ic.Dispose();
			myStream.Close();
		}

		private void btnLoadGallery_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw icon on to button
						

			Assembly myAssembly = Assembly.GetExecutingAssembly();
			Stream myStream = myAssembly.GetManifestResourceStream("Instant_Photo_Publisher.load gallery.ico");
			System.Drawing.Icon ic = new System.Drawing.Icon (myStream);
			
			e.Graphics.DrawIcon(ic,5,5);
			ic.Dispose();
			myStream.Close();

		}

		/// <summary>
		/// Draws the icon through IconToAlphaBitmap to keep its transparency, greyed with the
		/// control background while firstDraw is true.
		/// </summary>
		private void btnAddImage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw icon on to button
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			Stream myStream = myAssembly.GetManifestResourceStream("Instant_Photo_Publisher.add image.ico");
			System.Drawing.Icon ic = new System.Drawing.Icon (myStream);

			System.Drawing.Bitmap bmp = IconToAlphaBitmap(ic);
			if(firstDraw)
			{
				// Draws the image greyed over the control colour, so the icon looks disabled
				// before any gallery exists.
				ControlPaint.DrawImageDisabled(e.Graphics,bmp,5,5,Color.FromKnownColor(System.Drawing.KnownColor.Control));
			}
			else
			{
				e.Graphics.DrawImage (bmp,5,5);
			}
			// The bitmap from IconToAlphaBitmap is disposed after every paint, because a new one
			// is made each time.
			bmp.Dispose();
			ic.Dispose();
			myStream.Close();

		}

		/// <summary>
		/// Same icon drawing as Add Images: alpha kept, greyed until a gallery is created or
		/// loaded.
		/// </summary>
		private void btnSaveThumb_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw icon on to button
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			Stream myStream = myAssembly.GetManifestResourceStream("Instant_Photo_Publisher.save gallery.ico");
			System.Drawing.Icon ic = new System.Drawing.Icon (myStream);
			
			System.Drawing.Bitmap bmp = IconToAlphaBitmap(ic);
			if(firstDraw)
			{
				ControlPaint.DrawImageDisabled(e.Graphics,bmp,5,5,Color.FromKnownColor(System.Drawing.KnownColor.Control));
			}
			else
			{
				e.Graphics.DrawImage(bmp,5,5);
			}
			bmp.Dispose();
			ic.Dispose();
			myStream.Close();

		}

		/// <summary>
		/// Same alpha-kept icon, greyed while firstDraw is true.
		/// </summary>
		private void btnPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw icon on to button
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			Stream myStream = myAssembly.GetManifestResourceStream("Instant_Photo_Publisher.preview.ico");
			System.Drawing.Icon ic = new System.Drawing.Icon (myStream);
			
			System.Drawing.Bitmap bmp = IconToAlphaBitmap(ic);
			if(firstDraw)
			{
				ControlPaint.DrawImageDisabled(e.Graphics,bmp,5,5,Color.FromKnownColor(System.Drawing.KnownColor.Control));
			}
			else
			{
				e.Graphics.DrawImage (bmp,5,5);
			}
			bmp.Dispose();
			ic.Dispose();
			myStream.Close();

		}

		/// <summary>
		/// Same alpha-kept icon, greyed while firstDraw is true.
		/// </summary>
		private void btnPublish_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw icon on to button
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			Stream myStream = myAssembly.GetManifestResourceStream("Instant_Photo_Publisher.publish.ico");
			System.Drawing.Icon ic = new System.Drawing.Icon (myStream);
			
			System.Drawing.Bitmap bmp = IconToAlphaBitmap(ic);
			if(firstDraw)
			{
				ControlPaint.DrawImageDisabled(e.Graphics,bmp,5,5,Color.FromKnownColor(System.Drawing.KnownColor.Control));
			}
			else
			{
				e.Graphics.DrawImage(bmp,5,5);
			}
			bmp.Dispose();
			ic.Dispose();
			myStream.Close();

		}

		/// <summary>
		/// Same alpha-kept icon, greyed while firstDraw is true.
		/// </summary>
		private void btnSettings_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw icon on to button
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			Stream myStream = myAssembly.GetManifestResourceStream("Instant_Photo_Publisher.settings.ico");
			System.Drawing.Icon ic = new System.Drawing.Icon (myStream);
			

			System.Drawing.Bitmap bmp = IconToAlphaBitmap(ic);
			if(firstDraw)
			{
				ControlPaint.DrawImageDisabled(e.Graphics,bmp,5,5,Color.FromKnownColor(System.Drawing.KnownColor.Control));
			}
			else
			{
				e.Graphics.DrawImage(bmp,5,5);
			}
			bmp.Dispose();
			ic.Dispose();
			myStream.Close();

		}

		/// <summary>
		/// Drawn straight with DrawIcon and never greyed, like Create and Load, since Help is
		/// always enabled.
		/// </summary>
		private void btnHelp_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw icon on to button
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			Stream myStream = myAssembly.GetManifestResourceStream("Instant_Photo_Publisher.help.ico");
			System.Drawing.Icon ic = new System.Drawing.Icon (myStream);
			
			e.Graphics.DrawIcon(ic,5,5);
			ic.Dispose();
			myStream.Close();
		}

	}
}
