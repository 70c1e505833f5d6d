using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Instant_Photo_Publisher
{
	/// <summary>
	/// One photo of the gallery in frmMain's panel: its thumbnail, title, description and
	/// category, and the button that removes it. Images are read and written through streams,
	/// so that the backslash paths of frmMain work under Mono with MONO_IOMAP.
	/// </summary>
	public class ThumbImage : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox picThumb;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.ComboBox cmbxCategory;
		private System.Windows.Forms.Button btnRemove;
		private string ApplicationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		private frmMain main;
		private Bitmap thumbnail;
		public string fileName;
		public short thumbnailWidth;
		public short thumbnailHeight;
		public short imageWidth;
		public short imageHeight;

		/// <summary>
		/// For Load Gallery: the caller sets the sizes and texts, then calls LoadImage.
		/// </summary>
		public ThumbImage(frmMain main)
		{
			InitializeComponent();
			this.main = main;
			this.LoadCategories();
		}

		/// <summary>
		/// Reads the image and makes its thumbnail within width x height, keeping the
		/// proportions when ratio is "True".
		/// </summary>
		public ThumbImage(string fileName, short width, short height, string ratio, frmMain main) : this(main)
		{
			this.fileName = fileName;
			this.ShowThumbnail(this.ReadImage(fileName, width, height, ratio == "True"));
		}

		public string Title
		{
			get { return this.txtTitle.Text; }
			set { this.txtTitle.Text = value; }
		}

		public string Description
		{
			get { return this.txtDescription.Text; }
			set { this.txtDescription.Text = value; }
		}

		public string Category
		{
			get { return this.cmbxCategory.Text; }
			set { this.cmbxCategory.Text = value; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.picThumb = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblCategory = new System.Windows.Forms.Label();
			this.cmbxCategory = new System.Windows.Forms.ComboBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// picThumb
			// 
			this.picThumb.Location = new System.Drawing.Point(5, 7);
			this.picThumb.Name = "picThumb";
			this.picThumb.Size = new System.Drawing.Size(150, 150);
			this.picThumb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(160, 5);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(128, 15);
			this.lblTitle.Text = "Title";
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(160, 20);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(128, 20);
			this.txtTitle.TabIndex = 0;
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(160, 44);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(128, 15);
			this.lblDescription.Text = "Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(160, 59);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(128, 40);
			this.txtDescription.TabIndex = 1;
			// 
			// lblCategory
			// 
			this.lblCategory.Location = new System.Drawing.Point(160, 102);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(128, 15);
			this.lblCategory.Text = "Category";
			// 
			// cmbxCategory
			// 
			this.cmbxCategory.Location = new System.Drawing.Point(160, 117);
			this.cmbxCategory.Name = "cmbxCategory";
			this.cmbxCategory.Size = new System.Drawing.Size(128, 21);
			this.cmbxCategory.TabIndex = 2;
			this.cmbxCategory.Leave += new System.EventHandler(this.cmbxCategory_Leave);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(213, 141);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// ThumbImage
			// 
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.picThumb);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.txtTitle);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblCategory);
			this.Controls.Add(this.cmbxCategory);
			this.Controls.Add(this.btnRemove);
			this.Name = "ThumbImage";
			this.Size = new System.Drawing.Size(295, 167);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// For Load Gallery: a photo whose file is gone is shown without its picture.
		/// </summary>
		public void LoadImage(string fileName)
		{
			if(File.Exists(fileName))
			{
				this.ShowThumbnail(this.ReadImage(fileName, this.thumbnailWidth, this.thumbnailHeight, false));
			}
		}

		/// <summary>
		/// Stores a category that settings.ipp does not hold yet, and offers it in the box.
		/// </summary>
		public void AddCategory(string name)
		{
			if(name == "")
			{
				return;
			}
			if(!this.cmbxCategory.Items.Contains(name))
			{
				this.cmbxCategory.Items.Add(name);
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(ApplicationFolder + "\\Instant Photo Publisher\\settings.ipp");
			XmlNode categories = xmlDoc.DocumentElement.FirstChild;
			for(int i=0; i<categories.ChildNodes.Count; i++)
			{
				if(categories.ChildNodes[i].Name == "category" && categories.ChildNodes[i].Attributes.Item(0).Value == name)
				{
					return;
				}
			}
			XmlElement categoryElement = xmlDoc.CreateElement("category");
			categoryElement.SetAttribute("name", name);
			categories.AppendChild(categoryElement);
			xmlDoc.Save(ApplicationFolder + "\\Instant Photo Publisher\\settings.ipp");
		}

		/// <summary>
		/// Appends this photo to the folder's photosource.jpp, with its source path.
		/// </summary>
		public void SavePhotoSource(string folder)
		{
			this.AppendPhotoInfo(folder + "\\photosource.jpp", this.fileName, null);
		}

		/// <summary>
		/// Writes the photo as a JPEG of the given quality, scaled down to fit resize pixels
		/// unless resize is "do not resize".
		/// </summary>
		public void ConvertToJpg(string source, string destination, int quality, string resize)
		{
			int limit = this.ResizeLimit(resize);
			Bitmap image = this.ReadImage(source, limit, limit, true);
			EncoderParameters parameters = new EncoderParameters(1);
			parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
			this.SaveJpg(image, destination, parameters);
			image.Dispose();
		}

		/// <summary>
		/// Writes the photo scaled down to fit resize pixels; writes nothing when it fits already.
		/// A missing source throws FileNotFoundException.
		/// </summary>
		public void ResizeOnly(string source, string destination, string resize)
		{
			int limit = this.ResizeLimit(resize);
			Bitmap image = this.ReadImage(source, limit, limit, true);
			if(image.Width != this.imageWidth || image.Height != this.imageHeight)
			{
				this.SaveJpg(image, destination, null);
			}
			image.Dispose();
		}

		/// <summary>
		/// Writes the thumbnail into folder (the gallery's thumbnails folder) and appends the
		/// photo to the gallery's photosindex.xml, with names relative to the gallery folder.
		/// </summary>
		public void SaveThumbnail(string name, string folder)
		{
			string jpgName = Path.ChangeExtension(name, ".jpg");
			this.SaveJpg(this.thumbnail, folder + jpgName, null);
			this.AppendPhotoInfo(folder + "..\\photosindex.xml", jpgName, "thumbnails/" + jpgName);
		}

		private void AppendPhotoInfo(string document, string photoFileName, string thumbnailName)
		{
			XmlDocument xmlDoc = new XmlDocument();
			if(File.Exists(document))
			{
				xmlDoc.Load(document);
			}
			else
			{
				xmlDoc.AppendChild(xmlDoc.CreateElement("photos"));
			}

			XmlElement photoElement = xmlDoc.CreateElement("photoinfo");
			photoElement.SetAttribute("filename", photoFileName);
			if(thumbnailName != null)
			{
				photoElement.SetAttribute("thumbnail", thumbnailName);
			}
			photoElement.SetAttribute("title", this.Title);
			photoElement.SetAttribute("description", this.Description);
			photoElement.SetAttribute("category", this.Category);
			photoElement.SetAttribute("ht", this.thumbnailHeight.ToString());
			photoElement.SetAttribute("wt", this.thumbnailWidth.ToString());
			photoElement.SetAttribute("h", this.imageHeight.ToString());
			photoElement.SetAttribute("w", this.imageWidth.ToString());
			xmlDoc.DocumentElement.AppendChild(photoElement);
			xmlDoc.Save(document);
		}

		private void ShowThumbnail(Bitmap image)
		{
			this.thumbnail = image;
			this.thumbnailWidth = (short)image.Width;
			this.thumbnailHeight = (short)image.Height;
			this.picThumb.Image = image;
		}

		private int ResizeLimit(string resize)
		{
			if(resize == "do not resize")
			{
				return int.MaxValue;
			}
			return Convert.ToInt32(resize);
		}

		/// <summary>
		/// Reads the image, keeps its size in imageWidth and imageHeight, and gives it drawn at
		/// maxWidth x maxHeight, or with keepRatio scaled down to fit them.
		/// </summary>
		private Bitmap ReadImage(string path, int maxWidth, int maxHeight, bool keepRatio)
		{
			FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
			try
			{
				Image image = Image.FromStream(stream);
				this.imageWidth = (short)image.Width;
				this.imageHeight = (short)image.Height;

				int width = maxWidth;
				int height = maxHeight;
				if(keepRatio)
				{
					double scale = Math.Min(1.0, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
					width = Math.Max(1, (int)Math.Round(image.Width * scale));
					height = Math.Max(1, (int)Math.Round(image.Height * scale));
				}

				Bitmap bitmap = new Bitmap(width, height);
				Graphics graphics = Graphics.FromImage(bitmap);
				graphics.Clear(Color.White);
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.DrawImage(image, 0, 0, width, height);
				graphics.Dispose();
				image.Dispose();
				return bitmap;
			}
			finally
			{
				stream.Close();
			}
		}

		/// <summary>
		/// Saves as JPEG under the destination's name ending in .jpg; null parameters take the
		/// encoder's default quality.
		/// </summary>
		private void SaveJpg(Bitmap image, string destination, EncoderParameters parameters)
		{
			ImageCodecInfo jpgEncoder = null;
			foreach(ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if(codec.FormatID == ImageFormat.Jpeg.Guid)
				{
					jpgEncoder = codec;
				}
			}

			FileStream stream = new FileStream(Path.ChangeExtension(destination, ".jpg"), FileMode.Create);
			try
			{
				image.Save(stream, jpgEncoder, parameters);
			}
			finally
			{
				stream.Close();
			}
		}

		private void LoadCategories()
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(ApplicationFolder + "\\Instant Photo Publisher\\settings.ipp");
			XmlNode categories = xmlDoc.DocumentElement.FirstChild;
			for(int i=0; i<categories.ChildNodes.Count; i++)
			{
				if(categories.ChildNodes[i].Name == "category")
				{
					this.cmbxCategory.Items.Add(categories.ChildNodes[i].Attributes.Item(0).Value);
				}
			}
		}

		private void cmbxCategory_Leave(object sender, System.EventArgs e)
		{
			this.AddCategory(this.cmbxCategory.Text);
		}

		/// <summary>
		/// Marks the photo "removed" (frmMain skips it everywhere), takes it off the panel and
		/// lets frmMain arrange the rest.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			this.fileName = "removed";
			this.Parent.Controls.Remove(this);
			this.main.ArrangeThumbs();
		}
	}
}
