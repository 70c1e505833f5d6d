/*
 * Publishes a local photo gallery to an FTP server. Publish starts a background upload of four
 * fixed gallery files, the top-level .jpg images of the chosen directory, and the .jpg thumbnails
 * into a remote "thumbnails" folder. Status lines and progress-bar changes reach the form through
 * short-lived helper threads that re-invoke themselves on the form's thread. Server, user and an
 * optional encrypted password are read from settings.ipp when the form loads and written back when
 * Done is clicked. The public directory field must hold the local gallery path before Publish is
 * clicked, because both the file count and the uploaded files come from it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing.Imaging;
using System.Xml;

namespace Instant_Photo_Publisher
{
	public class frmPublish:Form
	{
		private CheckBox chBxDelete;
		/// <summary>
		/// Created anew by every UploadToSite call, which also passes this form to it.
		/// </summary>
		public FtpClient ftp;
		/// <summary>
		/// thread_upload runs Upload; thread_controls is overwritten by every new UI-update thread,
		/// so it names only the most recently started one.
		/// </summary>
		public Thread thread_upload, thread_controls;
		private Label lblServerName;
		private TextBox txtServerName;
		private Label lblUserName;
		private TextBox txtUserName;
		private Label lblPassword;
		private TextBox txtPassword;
		public Button btnPublish;
		private CheckBox chxbxRememberPass;
		/// <summary>
		/// Local gallery folder; its .jpg and .bmp files, photosindex.xml and thumbnails subfolder
		/// are read.
		/// </summary>
		public string directory;
		private Label lblDirectory;
		private TextBox txtDirectory;
		/// <summary>
		/// Roaming application-data root; settings.ipp is read and written in the "Instant Photo
		/// Publisher" folder beneath it.
		/// </summary>
		private string ApplicationFolder=System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		public Button btnDone;
		public TextBox txtStatus;
		/// <summary>
		/// Hand-off slot: SendToMain writes it and SendMessage reads it on the send thread, and the
		/// Join in SendToMain keeps one message in flight at a time.
		/// </summary>
		private string mssg = "";
		public ProgressBar prgBarPerFile;
		public Button btnCancel;
		private ProgressBar prgBarPerAll;
		private DirectoryInfo dirInfo;
		/// <summary>
		/// step is always set to 1; maximum is the total number of overall-progress steps computed
		/// in btnPublish_Click.
		/// </summary>
		private int step, maximum;
		private Label lblOverall;
		private Label lblFileprogress;
		private Thread send;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Each delegate matches a method that re-invokes itself on the form's thread;
		/// ShowDialogCallBack matches Form.ShowDialog.
		/// </summary>
		private delegate void SetTextCallback(string text);	
		private delegate void SetProgressValueCallBack();
		private delegate void SetProgressValueAllCallBack();
		private delegate void SetBtnPublishCallBack();
		private delegate void SetBtnDoneCallBack();
		private delegate DialogResult ShowDialogCallBack();

		public frmPublish()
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPublish));
			this.lblServerName = new System.Windows.Forms.Label();
			this.txtServerName = new System.Windows.Forms.TextBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnPublish = new System.Windows.Forms.Button();
			this.chxbxRememberPass = new System.Windows.Forms.CheckBox();
			this.lblDirectory = new System.Windows.Forms.Label();
			this.txtDirectory = new System.Windows.Forms.TextBox();
			this.btnDone = new System.Windows.Forms.Button();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.prgBarPerFile = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.prgBarPerAll = new System.Windows.Forms.ProgressBar();
			this.lblOverall = new System.Windows.Forms.Label();
			this.lblFileprogress = new System.Windows.Forms.Label();
			this.chBxDelete = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblServerName
			// 
			this.lblServerName.AutoSize = true;
			this.lblServerName.Location = new System.Drawing.Point(12, 17);
			this.lblServerName.Name = "lblServerName";
			this.lblServerName.Size = new System.Drawing.Size(69, 16);
			this.lblServerName.TabIndex = 0;
			this.lblServerName.Text = "Server name";
			// 
			// txtServerName
			// 
			this.txtServerName.Location = new System.Drawing.Point(85, 17);
			this.txtServerName.Name = "txtServerName";
			this.txtServerName.Size = new System.Drawing.Size(115, 20);
			this.txtServerName.TabIndex = 15;
			this.txtServerName.Text = "";
			this.txtServerName.Enter += new System.EventHandler(this.txtServerName_Enter);
			// 
			// lblUserName
			// 
			this.lblUserName.AutoSize = true;
			this.lblUserName.Location = new System.Drawing.Point(12, 43);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(59, 16);
			this.lblUserName.TabIndex = 2;
			this.lblUserName.Text = "User name";
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(85, 43);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(115, 20);
			this.txtUserName.TabIndex = 16;
			this.txtUserName.Text = "";
			this.txtUserName.Enter += new System.EventHandler(this.txtUserName_Enter);
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(12, 72);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(54, 16);
			this.lblPassword.TabIndex = 4;
			this.lblPassword.Text = "Password";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(85, 69);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(115, 20);
			this.txtPassword.TabIndex = 17;
			this.txtPassword.Text = "";
			// 
			// btnPublish
			// 
			this.btnPublish.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPublish.Location = new System.Drawing.Point(72, 314);
			this.btnPublish.Name = "btnPublish";
			this.btnPublish.Size = new System.Drawing.Size(95, 23);
			this.btnPublish.TabIndex = 6;
			this.btnPublish.Text = "Publish";
			this.btnPublish.Click += new System.EventHandler(this.btnPublish_Click);
			// 
			// chxbxRememberPass
			// 
			this.chxbxRememberPass.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chxbxRememberPass.Location = new System.Drawing.Point(15, 95);
			this.chxbxRememberPass.Name = "chxbxRememberPass";
			this.chxbxRememberPass.Size = new System.Drawing.Size(137, 17);
			this.chxbxRememberPass.TabIndex = 8;
			this.chxbxRememberPass.Text = "Remember password";
			// 
			// lblDirectory
			// 
			this.lblDirectory.AutoSize = true;
			this.lblDirectory.Location = new System.Drawing.Point(12, 121);
			this.lblDirectory.Name = "lblDirectory";
			this.lblDirectory.Size = new System.Drawing.Size(87, 16);
			this.lblDirectory.TabIndex = 9;
			this.lblDirectory.Text = "Gallery directory";
			// 
			// txtDirectory
			// 
			this.txtDirectory.Location = new System.Drawing.Point(100, 118);
			this.txtDirectory.MaxLength = 20;
			this.txtDirectory.Name = "txtDirectory";
			this.txtDirectory.TabIndex = 18;
			this.txtDirectory.Text = "";
			// 
			// btnDone
			// 
			this.btnDone.Enabled = false;
			this.btnDone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDone.Location = new System.Drawing.Point(280, 314);
			this.btnDone.Name = "btnDone";
			this.btnDone.Size = new System.Drawing.Size(95, 23);
			this.btnDone.TabIndex = 11;
			this.btnDone.Text = "Done";
			this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
			// 
			// txtStatus
			// 
			this.txtStatus.Location = new System.Drawing.Point(15, 157);
			this.txtStatus.Multiline = true;
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtStatus.Size = new System.Drawing.Size(456, 151);
			this.txtStatus.TabIndex = 12;
			this.txtStatus.Text = "";
			// 
			// prgBarPerFile
			// 
			this.prgBarPerFile.Location = new System.Drawing.Point(101, 378);
			this.prgBarPerFile.Name = "prgBarPerFile";
			this.prgBarPerFile.Size = new System.Drawing.Size(370, 15);
			this.prgBarPerFile.TabIndex = 14;
			// 
			// btnCancel
			// 
			this.btnCancel.Enabled = false;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(177, 314);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 23);
			this.btnCancel.TabIndex = 15;
			this.btnCancel.Text = "Cancel transfer";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// prgBarPerAll
			// 
			this.prgBarPerAll.Location = new System.Drawing.Point(101, 357);
			this.prgBarPerAll.Name = "prgBarPerAll";
			this.prgBarPerAll.Size = new System.Drawing.Size(370, 15);
			this.prgBarPerAll.TabIndex = 17;
			// 
			// lblOverall
			// 
			this.lblOverall.AutoSize = true;
			this.lblOverall.Location = new System.Drawing.Point(12, 355);
			this.lblOverall.Name = "lblOverall";
			this.lblOverall.Size = new System.Drawing.Size(87, 16);
			this.lblOverall.TabIndex = 18;
			this.lblOverall.Text = "Overall progress";
			// 
			// lblFileprogress
			// 
			this.lblFileprogress.AutoSize = true;
			this.lblFileprogress.Location = new System.Drawing.Point(12, 378);
			this.lblFileprogress.Name = "lblFileprogress";
			this.lblFileprogress.Size = new System.Drawing.Size(70, 16);
			this.lblFileprogress.TabIndex = 19;
			this.lblFileprogress.Text = "File progress";
			// 
			// chBxDelete
			// 
			this.chBxDelete.Location = new System.Drawing.Point(210, 117);
			this.chBxDelete.Name = "chBxDelete";
			this.chBxDelete.Size = new System.Drawing.Size(206, 24);
			this.chBxDelete.TabIndex = 20;
			this.chBxDelete.Text = "Delete content of selected directory";
			// 
			// frmPublish
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(488, 405);
			this.Controls.Add(this.lblFileprogress);
			this.Controls.Add(this.lblOverall);
			this.Controls.Add(this.txtStatus);
			this.Controls.Add(this.txtDirectory);
			this.Controls.Add(this.lblDirectory);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.txtServerName);
			this.Controls.Add(this.lblServerName);
			this.Controls.Add(this.prgBarPerAll);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.prgBarPerFile);
			this.Controls.Add(this.btnDone);
			this.Controls.Add(this.chxbxRememberPass);
			this.Controls.Add(this.btnPublish);
			this.Controls.Add(this.chBxDelete);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmPublish";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Publish to the WEB";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPublish_Closing);
			this.Load += new System.EventHandler(this.frmPublish_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnPublish_Click(object sender, System.EventArgs e)
		{
			// Only the password is checked here; the server, user and directory boxes are checked
			// later, on the upload thread.
			if(txtPassword.Text != "")
			{		
				prgBarPerAll.Value = 0;
				prgBarPerFile.Value = 0;
				// Choosing No in the confirmation leaves the form unchanged and starts no thread.
				if(chBxDelete.CheckState == CheckState.Checked)
				{
					DialogResult result;
					result = MessageBox.Show("Are you sure you want to delete all content in selected directory?", "Carefull!", MessageBoxButtons.YesNo);
					if(result == DialogResult.Yes)
					{
						thread_upload = new Thread(new ThreadStart(Upload));
						thread_upload.Start();
						btnCancel.Enabled = true;
						btnPublish.Enabled = false;
						step = 1;
						dirInfo = new DirectoryInfo(this.directory);
						// The four added steps are the four fixed files. Example: 10 .jpg and 2
						// .bmp files plus 10 thumbnails give 10 + 2 + 10 + 4 = 26.
						maximum = dirInfo.GetFiles("*.jpg").Length + dirInfo.GetFiles("*.bmp").Length;
						// GetFiles throws DirectoryNotFoundException if the thumbnails subfolder
						// does not exist.
						dirInfo = new DirectoryInfo(this.directory+"\\thumbnails\\");						
						maximum += dirInfo.GetFiles("*.jpg").Length + 4;
					}
				}
				else
				{
					thread_upload = new Thread(new ThreadStart(Upload));
					thread_upload.Start();
					btnCancel.Enabled = true;
					btnPublish.Enabled = false;
					step = 1;
					dirInfo = new DirectoryInfo(this.directory);
					maximum = dirInfo.GetFiles("*.jpg").Length + dirInfo.GetFiles("*.bmp").Length;
					dirInfo = new DirectoryInfo(this.directory+"\\thumbnails\\");						
					maximum += dirInfo.GetFiles("*.jpg").Length + 4; 
				}
			}
			else
			{
				// SelectedText inserts at the caret, replacing any selection, so status text
				// accumulates as a log.
				txtStatus.SelectedText = "You did not enter your password. " + "\r\n";
			}
			
		}

		/// <summary>
		/// A non-empty directory name uploads into that remote folder. An empty one asks through
		/// frmUploadMissingDir: Yes uploads into the folder the login lands in, and any other
		/// answer re-enables Publish. If any of the three credential boxes is empty, the thread
		/// ends with no upload and no message.
		/// </summary>
		private void Upload()
		{
			if(txtDirectory.Text != "")
			{
				// The single & evaluates all three comparisons; for bool operands the result
				// matches &&.
				if(txtUserName.Text != "" & txtServerName.Text != "" & txtPassword.Text != "")
				{
					this.UploadToSite(true);		
				}
			}
			else
			{
				

				frmUploadMissingDir frmdir = new frmUploadMissingDir();
				// Shown on this form's thread: a dialog opened on the upload thread can crash X.
				DialogResult result = (DialogResult)this.Invoke(new ShowDialogCallBack(frmdir.ShowDialog));
				if(result == DialogResult.Yes)
				{
					if(txtUserName.Text != "" & txtServerName.Text != "" & txtPassword.Text != "")
					{
						UploadToSite(false);
					}					
				}
				// return to previous state
				else
				{
					// EnableBtnPublish runs on its own thread and invokes back onto the form to
					// restore the buttons.
					thread_controls = new Thread(new ThreadStart(this.EnableBtnPublish));
					thread_controls.Start();
				}
			}
		}

		/// <summary>
		/// Steps run in a fixed order: login, optional folder creation and clearing, four fixed
		/// files, images, thumbnails, close, then the final button state. Each upload logs a start
		/// line and a DONE line, resets the file bar and steps the overall bar.
		/// </summary>
		private void UploadToSite(bool withDirectory)
		{
			ftp = new FtpClient(txtServerName.Text,txtUserName.Text,txtPassword.Text, this);
			ftp.Login();
			if(withDirectory)
			{
				// Spaces become underscores, so "My Trip" is created and entered remotely as
				// "My_Trip".
				string name = txtDirectory.Text.Replace (" ", "_");	
				ftp.MakeDir(name);
				ftp.ChangeDir(name);
				if(chBxDelete.CheckState == CheckState.Checked)
				{
					// Clearing happens after changing into the folder. The banner and a one-second
					// pause are logged before uploads continue.
					ftp.RemoveNonEmptyDirectory(name);
					SendToMain("---------------------------------------------- " + "\r\n");
					SendToMain("DELETED CONTENT OF FOLDER...CONTINUING " + "\r\n");
					SendToMain("---------------------------------------------- " + "\r\n");
					Thread.Sleep(1000);
				}
			}
			// upload index.html
			if(File.Exists(Application.StartupPath + "\\gallery data\\index.html"))
			{
				SendToMain("Uploading file: " + "index.html" + " .... ");
				ftp.Upload(Application.StartupPath + "\\gallery data\\index.html");
				SendToMain("DONE " + "\r\n");
				
				// The per-file reset and the overall step each run on a new thread, with a 20 ms
				// sleep after starting each.
				thread_controls = new Thread(new ThreadStart(this.ProgressValue));
				thread_controls.Start();
				Thread.Sleep(20);

				thread_controls = new Thread(new ThreadStart(this.prgBarAllValues));
				thread_controls.Start();
				Thread.Sleep(20);
			}
			else
			{
				MessageBox.Show("File index.html is missing from Gallery Data folder. Upload will be canceled.","Missing file");
				ftp.Close();
				// This runs on thread_upload itself, so Abort raises ThreadAbortException here and
				// the following line and the rest of the upload are not reached.
				thread_upload.Abort();
				thread_controls.Abort();
			}
			// upload photogallery.swf
			if(File.Exists(Application.StartupPath + "\\gallery data\\photogallery.swf"))
			{
				SendToMain("Uploading file: " + "photogallery.swf" + " .... ");
				ftp.Upload(Application.StartupPath + "\\gallery data\\photogallery.swf");
				SendToMain("DONE " + "\r\n");
				
				thread_controls = new Thread(new ThreadStart(this.ProgressValue));
				thread_controls.Start();
				Thread.Sleep(20);

				thread_controls = new Thread(new ThreadStart(this.prgBarAllValues));
				thread_controls.Start();
				Thread.Sleep(20);
			}
			else
			{
				MessageBox.Show("File photogallery.swf is missing from Gallery Data folder. Upload will be canceled.","Missing file");
				ftp.Close();
				thread_upload.Abort();
				thread_controls.Abort();
			}
			// upload photosindex.xml
			if(File.Exists(this.directory + "\\photosindex.xml"))
			{
				SendToMain("Uploading file: " + "photosindex.xml" + " .... ");
				ftp.Upload(this.directory + "\\photosindex.xml");
				SendToMain("DONE " + "\r\n");
				
				thread_controls = new Thread(new ThreadStart(this.ProgressValue));
				thread_controls.Start();
				Thread.Sleep(20);

				thread_controls = new Thread(new ThreadStart(this.prgBarAllValues));
				thread_controls.Start();
				Thread.Sleep(20);
			}
			else
			{
				MessageBox.Show("File photosindex.xml is missing from Gallery Data folder. Upload will be canceled.","Missing file");
				ftp.Close();
				thread_upload.Abort();
				thread_controls.Abort();
			}
			// upload swfobject.js
			if(File.Exists(Application.StartupPath + "\\gallery data\\swfobject.js"))
			{
				SendToMain("Uploading file: " + "swfobject.js" + " .... ");
				ftp.Upload(Application.StartupPath + "\\gallery data\\swfobject.js");
				SendToMain("DONE " + "\r\n");
				
				thread_controls = new Thread(new ThreadStart(this.ProgressValue));
				thread_controls.Start();
				Thread.Sleep(20);

				thread_controls = new Thread(new ThreadStart(this.prgBarAllValues));
				thread_controls.Start();
				Thread.Sleep(20);
			}
			else
			{
				MessageBox.Show("File swfobject.js is missing from Gallery Data folder. Upload will be canceled.","Missing file");
				ftp.Close();
				thread_upload.Abort();
				thread_controls.Abort();
			}
			// upload photo WEB files
			dirInfo = new DirectoryInfo(this.directory);
			// Only top-level .jpg files are sent, into the current remote folder.
			foreach(FileInfo file in dirInfo.GetFiles("*.jpg"))
			{
				SendToMain("Uploading file: " + file.Name + ".... ");
				ftp.Upload(file.FullName);
				SendToMain("DONE " + "\r\n");

				thread_controls = new Thread(new ThreadStart(this.ProgressValue));
				thread_controls.Start();
				Thread.Sleep(20);

				thread_controls = new Thread(new ThreadStart(this.prgBarAllValues));
				thread_controls.Start();
				Thread.Sleep(20);
			}						
			
			// create thumbnails directory and upload thumbnails
			ftp.MakeDir("thumbnails");
			ftp.ChangeDir("thumbnails");
			dirInfo = new DirectoryInfo(this.directory+"\\thumbnails\\");
			foreach(FileInfo file in dirInfo.GetFiles("*.jpg"))
			{
				SendToMain("Uploading file: " + file.Name + ".... ");
				ftp.Upload(file.FullName);
				SendToMain("DONE " + "\r\n");

				thread_controls = new Thread(new ThreadStart(this.ProgressValue));
				thread_controls.Start();
				Thread.Sleep(20);

				thread_controls = new Thread(new ThreadStart(this.prgBarAllValues));
				thread_controls.Start();
				Thread.Sleep(20);
			}

			ftp.Close();
			// EnableDisableBtn leaves Done as the only enabled action button.
			thread_controls = new Thread(new ThreadStart(this.EnableDisableBtn));
			thread_controls.Start();
			Thread.Sleep(2);
			

			
		}

		
		/// <summary>
		/// Every child element named "publish" must carry server, user and remember attributes,
		/// plus pass when remembering; GetNamedItem returns null for a missing one and the
		/// assignment then throws. The password is encrypted only when Remember is checked.
		/// </summary>
		private void btnDone_Click(object sender, System.EventArgs e)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(ApplicationFolder + "\\Instant Photo Publisher\\settings.ipp");
			for(int i = 0; i < xmlDocument.DocumentElement.ChildNodes.Count; i++)
			{
				if(xmlDocument.DocumentElement.ChildNodes[i].Name == "publish")
				{
					xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("server").Value = txtServerName.Text;
					xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("user").Value = txtUserName.Text;
					if(chxbxRememberPass.Checked)
					{
						xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("remember").Value = "true";
						EnDecrypt crypt = new EnDecrypt();
						xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("pass").Value = crypt.Encrypt(txtPassword.Text, "ENCRYPTION_KEY_PLACEHOLDER");
					}
					else if(chxbxRememberPass.Checked == false)
					{
						xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("remember").Value = "false";
					}
				}
			}
			xmlDocument.Save(ApplicationFolder + "\\Instant Photo Publisher\\settings.ipp");
			this.Close();	
		}

		/// <summary>
		/// Mirrors btnDone_Click. The password is decrypted with the same key string, and the box
		/// is checked only when remember is exactly "true" (case-sensitive).
		/// </summary>
		private void frmPublish_Load(object sender, System.EventArgs e)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(ApplicationFolder + "\\Instant Photo Publisher\\settings.ipp");
			for(int i = 0; i < xmlDocument.DocumentElement.ChildNodes.Count; i++)
			{
				if(xmlDocument.DocumentElement.ChildNodes[i].Name == "publish")
				{
					txtServerName.Text = xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("server").Value;
					txtUserName.Text = xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("user").Value;
					if(xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("remember").Value == "true")
					{
						EnDecrypt crypt = new EnDecrypt();
						txtPassword.Text = crypt.Decrypt(xmlDocument.DocumentElement.ChildNodes[i].Attributes.GetNamedItem("pass").Value, "ENCRYPTION_KEY_PLACEHOLDER");
						chxbxRememberPass.Checked = true;
					}
				}
			}
		}

		/// <summary>
		/// Cancel is enabled only after thread_upload has been created, so the field is set here.
		/// Only the upload thread is stopped and the file bar reset; the overall bar keeps its
		/// value.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			thread_upload.Abort();
			prgBarPerFile.Value = 0;
			txtStatus.SelectedText = "Upload canceled by user. " + "\r\n";
			txtStatus.ScrollToCaret();	
			btnPublish.Enabled = true;					
		}

		/// <summary>
		/// Thread entry point that forwards to ProgressAllStep.
		/// </summary>
		private void prgBarAllValues()
		{
			ProgressAllStep();
		}

		/// <summary>
		/// The form-thread pass sets Step and Maximum each time, then PerformStep adds 1, capped at
		/// Maximum. Example: with maximum 26, the first finished file shows 1 of 26.
		/// </summary>
		private void ProgressAllStep()
		{
			if(prgBarPerAll.InvokeRequired)
			{
				SetProgressValueAllCallBack cb = new SetProgressValueAllCallBack(ProgressAllStep);
				this.Invoke (cb, new object[] {});
			}
			else
			{
				prgBarPerAll.Step = this.step;
				prgBarPerAll.Maximum = this.maximum;
				prgBarPerAll.PerformStep();
			}
			// This reads the shared thread_controls field, which may name a newer thread than the
			// one running this method.
			if(thread_controls.ThreadState == ThreadState.Running)
			{
				thread_controls.Abort();
			}
		}

		/// <summary>
		/// Only resets the file bar to 0. Nothing in this form advances it; the bar is public and
		/// the form is handed to each FtpClient.
		/// </summary>
		private void ProgressValue()
		{
			if(prgBarPerFile.InvokeRequired)
			{
				SetProgressValueCallBack cb = new SetProgressValueCallBack(ProgressValue);
				this.Invoke (cb, new object[] {});
			}
			else
			{
				prgBarPerFile.Value = 0;
			}
			if(thread_controls.ThreadState == ThreadState.Running)
			{
				thread_controls.Abort();
			}
		}

		private void EnableBtnPublish()
		{
			if(btnPublish.InvokeRequired)
			{
				SetBtnPublishCallBack cb = new SetBtnPublishCallBack(this.EnableBtnPublish);
				this.Invoke (cb, new object[] {});
			}
			else
			{
				btnPublish.Enabled = true;
				btnCancel.Enabled = false;
			}
			if(thread_controls.ThreadState == ThreadState.Running)
			{
				thread_controls.Abort();
			}
		}

		/// <summary>
		/// Final state after a full upload: Done enabled, Cancel and Publish disabled, and a
		/// completion line appended to the log.
		/// </summary>
		private void EnableDisableBtn()
		{
			if(btnDone.InvokeRequired)
			{
				SetBtnDoneCallBack mcb = new SetBtnDoneCallBack(this.EnableDisableBtn);
				this.Invoke (mcb, new object[] {});
			}
			else
			{
				btnDone.Enabled = true;
				txtStatus.SelectedText = "GALLERY UPLOAD FINISHED.";
				txtStatus.ScrollToCaret();
				btnCancel.Enabled = false;
				btnPublish.Enabled = false;	
			}			
			if(thread_controls.ThreadState == ThreadState.Running)
			{
				thread_controls.Abort();
			}
		}
		
		/// <summary>
		/// Thread entry point for SendToMain; it reads mssg when it runs.
		/// </summary>
		public void SendMessage ()
		{
			SetText(mssg);
		}

		private void SetText(string text)
		{
			// Figure out if you need to use a delegate.
			if (this.txtStatus.InvokeRequired)
			{
				// Use a delegate.
				SetTextCallback cb = new SetTextCallback(SetText);
				this.Invoke (cb, new object[]{text});
			}
			else
			{
				// It's safe to update the control
				txtStatus.SelectedText = text;
				txtStatus.ScrollToCaret();
			}
			// Checks the shared send field after the invoked pass has written the text.
			if(send.ThreadState == ThreadState.Running)
			{
				send.Abort();
			}
		}

		private void SendToMain(string message)
		{			
			// "close" is treated as a command rather than text: it aborts the upload thread and
			// closes the form.
			if(message == "close")
			{
				thread_upload.Abort();
				this.Close();
			}
			else
			{
				mssg = message;
				send = new Thread(new ThreadStart(this.SendMessage));
				send.Start();
				// The next message waits until this one is shown.
				send.Join();
			}
		}

		/// <summary>
		/// While an upload thread is alive, closing asks first. Yes aborts the upload and lets the
		/// form close; No sets Cancel and keeps the form open.
		/// </summary>
		private void frmPublish_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (thread_upload != null)
			{
				if(thread_upload.IsAlive)
				{
					DialogResult result;
					result = MessageBox.Show("Upload in progress. Do you want to exit Publish Wizard?", "", MessageBoxButtons.YesNo);
					if(result == DialogResult.Yes)
					{
					thread_upload.Abort();
					}
					else
					{
						e.Cancel = true;
					}
				}
			}
		}

		private void txtServerName_Enter(object sender, System.EventArgs e)
		{
			// Entering the box clears it, so clicking or tabbing into it discards the server name
			// loaded from settings.
			txtServerName.Text = "";		
		}

		private void txtUserName_Enter(object sender, System.EventArgs e)
		{
			// Same as the server box: the loaded user name is discarded on entry. The password box
			// has no such handler.
			txtUserName.Text = "";			
		}
	}
}
