using System;
using System.Windows.Forms;

namespace PhotoGallery
{
	/// <summary>
	/// Stand-in for the gallery viewer that the CD/DVD folder starts through autorun.inf: it only
	/// says what it is and which gallery index it would show.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			MessageBox.Show("Stand-in for the gallery viewer: the real one shows the photos of photosindex.xml in " + Application.StartupPath + ".", "photogallery");
		}
	}
}
