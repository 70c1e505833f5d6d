using System;
using System.Windows.Forms;

namespace Instant_Photo_Publisher
{
	/// <summary>
	/// The button of frmMain's tool bar; it draws its icon in its own Paint handler.
	/// </summary>
	public class BugFixButton : System.Windows.Forms.Button
	{
	}
}
