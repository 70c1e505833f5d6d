/*
 * Settings dialog that loads and edits an XML settings file stored under the user's
 * application-data folder. On load, it fills the category list from the first child of the
 * document element and the image options from its first "quality" child. The Categories tab
 * deletes the selected categories from the file and saves it right away. The Image quality tab
 * validates and writes the image, recompress and resize attributes back. The Gallery tab writes
 * nothing to the file: it only records picked colors in the BackColor of the public text boxes and
 * sets the dialog result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace Instant_Photo_Publisher
{
    /// <summary>
    /// Summary description for frmSettings.
    /// </summary>
    public class frmSettings : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnCloseSett;
        private System.Windows.Forms.Label lblSelectCategory;
        private System.Windows.Forms.Button btnRemoveCat;
        private System.Windows.Forms.ListBox lstbCategories;
        public System.Windows.Forms.TextBox txtGalleryTitle;
        private System.Windows.Forms.Label lblGalleryTitle;
        private System.Windows.Forms.Button btnSaveGalleryOpt;
        /// <summary>
        /// Disabled swatch; its BackColor, not its Text, holds the chosen application background
        /// color.
        /// </summary>
        public System.Windows.Forms.TextBox txtApp;
        private System.Windows.Forms.Button btnAppBackColor;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label lblColor;
        public System.Windows.Forms.TextBox txtControls;
        public System.Windows.Forms.TextBox txtThumb;
        private System.Windows.Forms.Label lblControlsColor;
        private System.Windows.Forms.Label lblThumbBackColor;
        private System.Windows.Forms.Label lblAppColor;
        private System.Windows.Forms.Button btnThumbBackColor;
        private System.Windows.Forms.Button btnControlsColor;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabCategories;
        private System.Windows.Forms.TabPage tabGallery;
        private System.Windows.Forms.Button btnCloseGallery;
        private System.Windows.Forms.TabPage tabImageQuality;
        private System.Windows.Forms.Label lblImageQuality;
        /// <summary>
        /// Quality slider with the default range starting at 0, a maximum of 100 and a starting
        /// value of 80; lblQualitylevel shows its current number.
        /// </summary>
        public System.Windows.Forms.TrackBar trackBar1;
        public System.Windows.Forms.Label lblQualitylevel;
        private System.Windows.Forms.Label lblValue;
        public System.Windows.Forms.CheckBox chbxRecopressJpeg;
        private System.Windows.Forms.Button btnSaveQuality;
        private System.Windows.Forms.Button btncloseQuality;
        /// <summary>
        /// Offers preset pixel limits or the literal "do not resize", but free text can also be
        /// typed, so btnSaveQuality_Click checks it before saving.
        /// </summary>
        public System.Windows.Forms.ComboBox cmbxResize;
        private System.Windows.Forms.Label lblResize;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // string for get application folder in user profile
        private string ApplicationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public frmSettings()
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
                if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSettings));
            this.btnCloseSett = new System.Windows.Forms.Button();
            this.lblSelectCategory = new System.Windows.Forms.Label();
            this.btnRemoveCat = new System.Windows.Forms.Button();
            this.lstbCategories = new System.Windows.Forms.ListBox();
            this.btnControlsColor = new System.Windows.Forms.Button();
            this.btnThumbBackColor = new System.Windows.Forms.Button();
            this.lblControlsColor = new System.Windows.Forms.Label();
            this.lblThumbBackColor = new System.Windows.Forms.Label();
            this.lblAppColor = new System.Windows.Forms.Label();
            this.lblColor = new System.Windows.Forms.Label();
            this.btnSaveGalleryOpt = new System.Windows.Forms.Button();
            this.txtControls = new System.Windows.Forms.TextBox();
            this.txtThumb = new System.Windows.Forms.TextBox();
            this.txtApp = new System.Windows.Forms.TextBox();
            this.btnAppBackColor = new System.Windows.Forms.Button();
            this.txtGalleryTitle = new System.Windows.Forms.TextBox();
            this.lblGalleryTitle = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabCategories = new System.Windows.Forms.TabPage();
            this.tabGallery = new System.Windows.Forms.TabPage();
            this.btnCloseGallery = new System.Windows.Forms.Button();
            this.tabImageQuality = new System.Windows.Forms.TabPage();
            this.lblResize = new System.Windows.Forms.Label();
            this.cmbxResize = new System.Windows.Forms.ComboBox();
            this.btncloseQuality = new System.Windows.Forms.Button();
            this.btnSaveQuality = new System.Windows.Forms.Button();
            this.chbxRecopressJpeg = new System.Windows.Forms.CheckBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblQualitylevel = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.lblImageQuality = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabCategories.SuspendLayout();
            this.tabGallery.SuspendLayout();
            this.tabImageQuality.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCloseSett
            // 
            this.btnCloseSett.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCloseSett.Location = new System.Drawing.Point(23, 139);
            this.btnCloseSett.Name = "btnCloseSett";
            this.btnCloseSett.Size = new System.Drawing.Size(41, 23);
            this.btnCloseSett.TabIndex = 14;
            this.btnCloseSett.Text = "Close";
            this.btnCloseSett.Click += new System.EventHandler(this.btnCloseSett_Click);
            // 
            // lblSelectCategory
            // 
            this.lblSelectCategory.AutoSize = true;
            this.lblSelectCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblSelectCategory.Location = new System.Drawing.Point(20, 9);
            this.lblSelectCategory.Name = "lblSelectCategory";
            this.lblSelectCategory.Size = new System.Drawing.Size(129, 16);
            this.lblSelectCategory.TabIndex = 12;
            this.lblSelectCategory.Text = "Select category to delete";
            // 
            // btnRemoveCat
            // 
            this.btnRemoveCat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRemoveCat.Location = new System.Drawing.Point(115, 139);
            this.btnRemoveCat.Name = "btnRemoveCat";
            this.btnRemoveCat.Size = new System.Drawing.Size(103, 23);
            this.btnRemoveCat.TabIndex = 8;
            this.btnRemoveCat.Text = "Remove Category";
            this.btnRemoveCat.Click += new System.EventHandler(this.btnRemoveCat_Click);
            // 
            // lstbCategories
            // 
            this.lstbCategories.Location = new System.Drawing.Point(23, 25);
            this.lstbCategories.MultiColumn = true;
            this.lstbCategories.Name = "lstbCategories";
            this.lstbCategories.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstbCategories.Size = new System.Drawing.Size(195, 108);
            this.lstbCategories.TabIndex = 7;
            // 
            // btnControlsColor
            // 
            this.btnControlsColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnControlsColor.Location = new System.Drawing.Point(131, 89);
            this.btnControlsColor.Name = "btnControlsColor";
            this.btnControlsColor.Size = new System.Drawing.Size(56, 23);
            this.btnControlsColor.TabIndex = 23;
            this.btnControlsColor.Text = "Select";
            this.btnControlsColor.Click += new System.EventHandler(this.btnControlsColor_Click);
            // 
            // btnThumbBackColor
            // 
            this.btnThumbBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnThumbBackColor.Location = new System.Drawing.Point(131, 58);
            this.btnThumbBackColor.Name = "btnThumbBackColor";
            this.btnThumbBackColor.Size = new System.Drawing.Size(56, 23);
            this.btnThumbBackColor.TabIndex = 22;
            this.btnThumbBackColor.Text = "Select";
            this.btnThumbBackColor.Click += new System.EventHandler(this.btnThumbBackColor_Click);
            // 
            // lblControlsColor
            // 
            this.lblControlsColor.AutoSize = true;
            this.lblControlsColor.Location = new System.Drawing.Point(8, 92);
            this.lblControlsColor.Name = "lblControlsColor";
            this.lblControlsColor.Size = new System.Drawing.Size(74, 16);
            this.lblControlsColor.TabIndex = 21;
            this.lblControlsColor.Text = "Controls color";
            // 
            // lblThumbBackColor
            // 
            this.lblThumbBackColor.AutoSize = true;
            this.lblThumbBackColor.Location = new System.Drawing.Point(8, 63);
            this.lblThumbBackColor.Name = "lblThumbBackColor";
            this.lblThumbBackColor.Size = new System.Drawing.Size(119, 16);
            this.lblThumbBackColor.TabIndex = 21;
            this.lblThumbBackColor.Text = "Thumbnail background";
            // 
            // lblAppColor
            // 
            this.lblAppColor.AutoSize = true;
            this.lblAppColor.Location = new System.Drawing.Point(8, 33);
            this.lblAppColor.Name = "lblAppColor";
            this.lblAppColor.Size = new System.Drawing.Size(128, 16);
            this.lblAppColor.TabIndex = 21;
            this.lblAppColor.Text = "Application background\r\n";
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Location = new System.Drawing.Point(213, 36);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(0, 16);
            this.lblColor.TabIndex = 5;
            // 
            // btnSaveGalleryOpt
            // 
            this.btnSaveGalleryOpt.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSaveGalleryOpt.Location = new System.Drawing.Point(115, 139);
            this.btnSaveGalleryOpt.Name = "btnSaveGalleryOpt";
            this.btnSaveGalleryOpt.Size = new System.Drawing.Size(103, 23);
            this.btnSaveGalleryOpt.TabIndex = 4;
            this.btnSaveGalleryOpt.Text = "Save";
            this.btnSaveGalleryOpt.Click += new System.EventHandler(this.btnSaveGalleryOpt_Click);
            // 
            // txtControls
            // 
            this.txtControls.Enabled = false;
            this.txtControls.Location = new System.Drawing.Point(193, 91);
            this.txtControls.Name = "txtControls";
            this.txtControls.Size = new System.Drawing.Size(22, 20);
            this.txtControls.TabIndex = 3;
            this.txtControls.Text = "";
            // 
            // txtThumb
            // 
            this.txtThumb.Enabled = false;
            this.txtThumb.Location = new System.Drawing.Point(193, 60);
            this.txtThumb.Name = "txtThumb";
            this.txtThumb.Size = new System.Drawing.Size(22, 20);
            this.txtThumb.TabIndex = 3;
            this.txtThumb.Text = "";
            // 
            // txtApp
            // 
            this.txtApp.Enabled = false;
            this.txtApp.Location = new System.Drawing.Point(193, 32);
            this.txtApp.Name = "txtApp";
            this.txtApp.Size = new System.Drawing.Size(22, 20);
            this.txtApp.TabIndex = 3;
            this.txtApp.Text = "";
            // 
            // btnAppBackColor
            // 
            this.btnAppBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAppBackColor.Location = new System.Drawing.Point(132, 29);
            this.btnAppBackColor.Name = "btnAppBackColor";
            this.btnAppBackColor.Size = new System.Drawing.Size(55, 23);
            this.btnAppBackColor.TabIndex = 2;
            this.btnAppBackColor.Text = "Select";
            this.btnAppBackColor.Click += new System.EventHandler(this.btnSelectColor_Click);
            // 
            // txtGalleryTitle
            // 
            this.txtGalleryTitle.Location = new System.Drawing.Point(72, 5);
            this.txtGalleryTitle.MaxLength = 25;
            this.txtGalleryTitle.Name = "txtGalleryTitle";
            this.txtGalleryTitle.Size = new System.Drawing.Size(143, 20);
            this.txtGalleryTitle.TabIndex = 1;
            this.txtGalleryTitle.Text = "";
            // 
            // lblGalleryTitle
            // 
            this.lblGalleryTitle.AutoSize = true;
            this.lblGalleryTitle.Location = new System.Drawing.Point(8, 8);
            this.lblGalleryTitle.Name = "lblGalleryTitle";
            this.lblGalleryTitle.Size = new System.Drawing.Size(61, 16);
            this.lblGalleryTitle.TabIndex = 0;
            this.lblGalleryTitle.Text = "Gallery title";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.tabCategories,
                                                                                      this.tabGallery,
                                                                                      this.tabImageQuality});
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(247, 188);
            this.tabControl1.TabIndex = 21;
            // 
            // tabCategories
            // 
            this.tabCategories.BackColor = System.Drawing.SystemColors.Control;
            this.tabCategories.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.lblSelectCategory,
                                                                                   this.btnCloseSett,
                                                                                   this.btnRemoveCat,
                                                                                   this.lstbCategories});
            this.tabCategories.Location = new System.Drawing.Point(4, 22);
            this.tabCategories.Name = "tabCategories";
            this.tabCategories.Size = new System.Drawing.Size(239, 162);
            this.tabCategories.TabIndex = 0;
            this.tabCategories.Text = "Categories";
            // 
            // tabGallery
            // 
            this.tabGallery.BackColor = System.Drawing.SystemColors.Control;
            this.tabGallery.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.btnControlsColor,
                                                                                   this.btnCloseGallery,
                                                                                   this.lblGalleryTitle,
                                                                                   this.btnThumbBackColor,
                                                                                   this.txtGalleryTitle,
                                                                                   this.lblControlsColor,
                                                                                   this.btnAppBackColor,
                                                                                   this.lblThumbBackColor,
                                                                                   this.txtApp,
                                                                                   this.lblAppColor,
                                                                                   this.txtThumb,
                                                                                   this.lblColor,
                                                                                   this.txtControls,
                                                                                   this.btnSaveGalleryOpt});
            this.tabGallery.Location = new System.Drawing.Point(4, 22);
            this.tabGallery.Name = "tabGallery";
            this.tabGallery.Size = new System.Drawing.Size(239, 162);
            this.tabGallery.TabIndex = 1;
            this.tabGallery.Text = "Gallery";
            // 
            // btnCloseGallery
            // 
            this.btnCloseGallery.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCloseGallery.Location = new System.Drawing.Point(23, 139);
            this.btnCloseGallery.Name = "btnCloseGallery";
            this.btnCloseGallery.Size = new System.Drawing.Size(41, 23);
            this.btnCloseGallery.TabIndex = 14;
            this.btnCloseGallery.Text = "Close ";
            this.btnCloseGallery.Click += new System.EventHandler(this.btnCloseSett_Click);
            // 
            // tabImageQuality
            // 
            this.tabImageQuality.BackColor = System.Drawing.SystemColors.Control;
            this.tabImageQuality.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.lblResize,
                                                                                   this.cmbxResize,
                                                                                   this.btncloseQuality,
                                                                                   this.btnSaveQuality,
                                                                                   this.chbxRecopressJpeg,
                                                                                   this.lblValue,
                                                                                   this.lblQualitylevel,
                                                                                   this.trackBar1,
                                                                                   this.lblImageQuality});
            this.tabImageQuality.Location = new System.Drawing.Point(4, 22);
            this.tabImageQuality.Name = "tabImageQuality";
            this.tabImageQuality.Size = new System.Drawing.Size(239, 162);
            this.tabImageQuality.TabIndex = 2;
            this.tabImageQuality.Text = "Image quality";
            // 
            // lblResize
            // 
            this.lblResize.Location = new System.Drawing.Point(6, 70);
            this.lblResize.Name = "lblResize";
            this.lblResize.Size = new System.Drawing.Size(122, 26);
            this.lblResize.TabIndex = 26;
            this.lblResize.Text = "Resize images if larger than selected pixeles";
            // 
            // cmbxResize
            // 
            this.cmbxResize.Items.AddRange(new object[] {
                                                            "2048",
                                                            "1024",
                                                            "800",
                                                            "600",
                                                            "do not resize"});
            this.cmbxResize.Location = new System.Drawing.Point(128, 70);
            this.cmbxResize.Name = "cmbxResize";
            this.cmbxResize.Size = new System.Drawing.Size(96, 21);
            this.cmbxResize.TabIndex = 22;
            this.cmbxResize.Text = "1024";
            // 
            // btncloseQuality
            // 
            this.btncloseQuality.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btncloseQuality.Location = new System.Drawing.Point(23, 139);
            this.btncloseQuality.Name = "btncloseQuality";
            this.btncloseQuality.Size = new System.Drawing.Size(41, 23);
            this.btncloseQuality.TabIndex = 25;
            this.btncloseQuality.Text = "Close ";
            this.btncloseQuality.Click += new System.EventHandler(this.btnCloseSett_Click);
            // 
            // btnSaveQuality
            // 
            this.btnSaveQuality.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSaveQuality.Location = new System.Drawing.Point(115, 139);
            this.btnSaveQuality.Name = "btnSaveQuality";
            this.btnSaveQuality.Size = new System.Drawing.Size(103, 23);
            this.btnSaveQuality.TabIndex = 24;
            this.btnSaveQuality.Text = "Save";
            this.btnSaveQuality.Click += new System.EventHandler(this.btnSaveQuality_Click);
            // 
            // chbxRecopressJpeg
            // 
            this.chbxRecopressJpeg.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chbxRecopressJpeg.Location = new System.Drawing.Point(8, 112);
            this.chbxRecopressJpeg.Name = "chbxRecopressJpeg";
            this.chbxRecopressJpeg.Size = new System.Drawing.Size(108, 17);
            this.chbxRecopressJpeg.TabIndex = 23;
            this.chbxRecopressJpeg.Text = "Recompress jpg";
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(141, 52);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(39, 16);
            this.lblValue.TabIndex = 22;
            this.lblValue.Text = "Value :";
            // 
            // lblQualitylevel
            // 
            this.lblQualitylevel.AutoSize = true;
            this.lblQualitylevel.Location = new System.Drawing.Point(181, 52);
            this.lblQualitylevel.Name = "lblQualitylevel";
            this.lblQualitylevel.Size = new System.Drawing.Size(17, 16);
            this.lblQualitylevel.TabIndex = 2;
            this.lblQualitylevel.Text = "80";
            // 
            // trackBar1
            // 
            this.trackBar1.LargeChange = 10;
            this.trackBar1.Location = new System.Drawing.Point(121, 19);
            this.trackBar1.Maximum = 100;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(104, 45);
            this.trackBar1.SmallChange = 5;
            this.trackBar1.TabIndex = 1;
            this.trackBar1.TickFrequency = 10;
            this.trackBar1.Value = 80;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // lblImageQuality
            // 
            this.lblImageQuality.AutoSize = true;
            this.lblImageQuality.Location = new System.Drawing.Point(6, 19);
            this.lblImageQuality.Name = "lblImageQuality";
            this.lblImageQuality.Size = new System.Drawing.Size(113, 16);
            this.lblImageQuality.TabIndex = 0;
            this.lblImageQuality.Text = "Original image quality";
            // 
            // frmSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(247, 188);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.tabControl1});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabCategories.ResumeLayout(false);
            this.tabGallery.ResumeLayout(false);
            this.tabImageQuality.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Function to return list of categories to settings form.
        /// </summary>
        /// <param name="node">Root XmlNode.</param>
        private void AddCategoriesToList(XmlNode node)
        {
            // Only element nodes are scanned. Each child named "category" adds the value of its
            // first attribute, whatever that attribute is called, and names already in the list
            // are skipped, so two "category" nodes with the same value appear once.
            if (node.NodeType == XmlNodeType.Element)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    if (node.ChildNodes.Item(i).Name.Equals("category"))
                    {
                        string _category = node.ChildNodes.Item(i).Attributes.Item(0).Value;
                        if (!lstbCategories.Items.Contains(_category))
                            lstbCategories.Items.Add(_category);
                    }
                }
            }
        }

        /// <summary>
        /// Function to bring settings value for image quality, recompress
        /// and resize to the form when frmSettings is loaded.
        /// </summary>
        /// <param name="node">Root XmlNode.</param>
        private void AddImageOptions(XmlNode node)
        {
            // Convert.ToBoolean accepts "True" or "False" in any letter case, which matches what
            // btnSaveQuality_Click writes.
            chbxRecopressJpeg.Checked = Convert.ToBoolean(node.Attributes.GetNamedItem("recompress").Value);
            // Convert.ToInt16 throws on non-numeric text, and the TrackBar rejects values above
            // 100; frmSettings_Load catches either. Categories are loaded before this call, so
            // they stay listed even if it fails.
            trackBar1.Value = Convert.ToInt16(node.Attributes.GetNamedItem("image").Value);
            // The Scroll event fires only when the user moves the slider, so the label has to be
            // set here after a value is set in code.
            lblQualitylevel.Text = trackBar1.Value.ToString();
            string _resize = node.Attributes.GetNamedItem("resize").Value;
            // A stored size that is not a preset, such as "1500", is appended and selected as the
            // last item. A preset such as "800" is simply selected.
            if (!cmbxResize.Items.Contains(_resize))
            {
                cmbxResize.Items.Add(_resize);
                cmbxResize.SelectedItem = cmbxResize.Items[cmbxResize.Items.Count - 1];
            }
            else
                cmbxResize.SelectedItem = _resize;

        }

        /// <summary>
        /// Function to remove node from xml in settings.ipp file.
        /// </summary>
        /// <param name="node">Root XmlNode.</param>
        /// <param name="_catName">Node name to remove.</param>
        private void RemoveCategory(System.Xml.XmlNode node, string _catName)
        {
            if (node.NodeType == XmlNodeType.Element)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    if (node.ChildNodes.Item(i).Name.Equals("category"))
                    {
                        string _category = node.ChildNodes.Item(i).Attributes.Item(0).Value;
                        // Every matching child is removed, not just the first.
                        if (_category == _catName)
                        {
                            // Removing shifts later children down one index. For children [a, a],
                            // i is 0, the first "a" is removed, i drops to -1, the loop brings it
                            // back to 0, and the second "a" is removed.
                            node.RemoveChild(node.ChildNodes.Item(i));
                            // The next child has moved up to index i.
                            i--;
                        }
                    }
                }
            }
        }



        private void btnCloseSett_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnRemoveCat_Click(object sender, System.EventArgs e)
        {
            // With nothing selected, the loop below does nothing, but the file is still loaded,
            // the list rebuilt and the file saved unchanged.
            if (lstbCategories.SelectedItems != null)
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(ApplicationFolder + @"\Instant Photo Publisher\settings.ipp");
                // Selected items are read before the list is cleared, so the selection is still
                // intact during this loop.
                for (int i = 0; i < lstbCategories.SelectedItems.Count; i++)
                {
                    RemoveCategory(doc.DocumentElement.FirstChild, lstbCategories.SelectedItems[i].ToString());
                }
                // The list is rebuilt from the edited document instead of removing items one at a
                // time, so it shows exactly what gets saved.
                lstbCategories.Items.Clear();
                AddCategoriesToList(doc.DocumentElement.FirstChild);
                doc.Save(ApplicationFolder + @"\Instant Photo Publisher\settings.ipp");

            }
        }

        /// <summary>
        /// Handler for btnAppBackColor. All three color buttons share colorDialog1, so the dialog
        /// opens with whichever color was picked last.
        /// </summary>
        private void btnSelectColor_Click(object sender, System.EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                txtApp.BackColor = colorDialog1.Color;
            }
        }

        /// <summary>
        /// Any failure, such as a missing file, a missing "quality" node or a bad attribute value,
        /// is shown as the full exception text, and the form stays open with whatever loaded before
        /// the error.
        /// </summary>
        private void frmSettings_Load(object sender, System.EventArgs e)
        {
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(ApplicationFolder + @"\Instant Photo Publisher\settings.ipp");
                AddCategoriesToList(doc.DocumentElement.FirstChild);
                AddImageOptions(doc.DocumentElement.SelectSingleNode("quality"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnThumbBackColor_Click(object sender, System.EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                txtThumb.BackColor = colorDialog1.Color;
            }
        }

        private void btnControlsColor_Click(object sender, System.EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                txtControls.BackColor = colorDialog1.Color;
            }
        }

        /// <summary>
        /// Nothing is written to the file here. Setting DialogResult closes the form when it was
        /// shown with ShowDialog, and that call returns Yes.
        /// </summary>
        private void btnSaveGalleryOpt_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
        }

        private void trackBar1_Scroll(object sender, System.EventArgs e)
        {
            lblQualitylevel.Text = trackBar1.Value.ToString();
        }

        private void btnSaveQuality_Click(object sender, System.EventArgs e)
        {

            // Set to "yes" when the resize value fails validation, which blocks the save and
            // leaves the form open for correction.
            string _err = "";
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(ApplicationFolder + @"\Instant Photo Publisher\settings.ipp");
            // Every child named "quality" is updated, although loading reads only the first one.
            for (int i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
            {
                if (doc.DocumentElement.ChildNodes.Item(i).Name == "quality")
                {

                    // The image and recompress attributes are changed in memory before the resize
                    // check runs. If that check fails, the document is never saved, so these
                    // changes are lost too.
                    doc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("image").Value = trackBar1.Value.ToString();
                    if (chbxRecopressJpeg.Checked)
                    {
                        // The text "True" or "False" is written here, and Convert.ToBoolean reads
                        // it back in AddImageOptions.
                        doc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("recompress").Value = "True";
                    }
                    else
                        doc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("recompress").Value = "False";
                    try
                    {
                        // "do not resize" is stored as is. Any other text must parse as a 16-bit
                        // integer greater than zero. For example, "1500" is stored, "0" or "-5" is
                        // rejected, "abc" raises FormatException, and "40000" raises
                        // OverflowException because it exceeds 32767.
                        if (cmbxResize.Text != "do not resize")
                        {
                            if (Convert.ToInt16(cmbxResize.Text) > 0)
                            {
                                doc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("resize").Value = cmbxResize.Text;
                            }
                            else
                            {
                                MessageBox.Show("Pozitive value only in resize field.", "Pozitive value needed");
                                _err = "yes";
                            }
                        }
                        else
                            doc.DocumentElement.ChildNodes.Item(i).Attributes.GetNamedItem("resize").Value = cmbxResize.Text;

                    }
                    catch (FormatException)
                    {
                        MessageBox.Show("Incorrect numeric format in resize field.", "Numeric value needed");
                        _err = "yes";

                    }
                    catch (OverflowException)
                    {
                        MessageBox.Show("Incorrect numeric format in resize field.", "Numeric value needed");
                        _err = "yes";
                    }
                }
            }
            // The file is saved only when validation passed. DialogResult Yes then closes a
            // modally shown form.
            if (_err != "yes")
            {
                doc.Save(ApplicationFolder + @"\Instant Photo Publisher\settings.ipp");
                this.DialogResult = DialogResult.Yes;
            }
        }
    }
}
