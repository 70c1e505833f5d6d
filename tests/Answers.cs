using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace Instant_Photo_Publisher.Tests
{
	/// <summary>
	/// Answers the modal dialogs that the code under test opens, as a user would, from a timer
	/// on the calling thread: the queued answers in order, and every message box with Yes or OK
	/// (its text is kept in Messages).
	/// </summary>
	internal class Answers : IDisposable
	{
		public ArrayList Messages = new ArrayList();
		private ArrayList queue = new ArrayList();
		private Timer timer = new Timer();
		private int waited;
		private int listed;

		public Answers()
		{
			this.timer.Interval = 50;
			this.timer.Tick += new EventHandler(this.Tick);
			this.timer.Start();
		}

		/// <summary>Clicks the button with this text on the next visible form of type formType.</summary>
		public void Click(Type formType, string buttonText)
		{
			this.queue.Add(new object[] {formType, buttonText});
		}

		/// <summary>Hands the next visible form of type formType to action, as its sender.</summary>
		public void Act(Type formType, EventHandler action)
		{
			this.queue.Add(new object[] {formType, action});
		}

		/// <summary>Picks the folder in the folder browser dialog.</summary>
		public void Folder(FolderBrowserDialog dialog, string path)
		{
			this.queue.Add(new object[] {dialog, path});
		}

		/// <summary>
		/// Picks the named files of folder in the open file dialog's list, as a user does, so only
		/// files that its filter lists can be picked; cancels when one is not listed.
		/// </summary>
		public void Files(OpenFileDialog dialog, string folder, params string[] names)
		{
			dialog.InitialDirectory = folder;
			this.queue.Add(new object[] {dialog, names});
		}

		/// <summary>True while a queued answer has not been given.</summary>
		public bool Pending
		{
			get { return this.queue.Count != 0; }
		}

		public void Dispose()
		{
			this.timer.Dispose();
		}

		private void Tick(object sender, EventArgs e)
		{
			foreach(Form form in new ArrayList(Application.OpenForms))
			{
				if(form.Visible && form.GetType().Name == "MessageBoxForm")
				{
					this.Messages.Add(Get(form, "msgbox_text"));
					if(!PressButton(form, "Yes"))
					{
						PressButton(form, "OK");
					}
					return;
				}
			}
			if(this.queue.Count == 0)
			{
				return;
			}

			object[] answer = (object[])this.queue[0];
			if(answer[0] is Type)
			{
				foreach(Form form in new ArrayList(Application.OpenForms))
				{
					if(form.Visible && form.GetType() == (Type)answer[0])
					{
						this.queue.RemoveAt(0);
						// Posted, so that a dialog that the answer opens is answered by later ticks.
						form.BeginInvoke(new AnswerCallback(Answer), new object[] {form, answer[1]});
						return;
					}
				}
			}
			else if(((Form)Get(answer[0], "form")).Visible)
			{
				if(answer[0] is FolderBrowserDialog)
				{
					this.queue.RemoveAt(0);
					((FolderBrowserDialog)answer[0]).SelectedPath = (string)answer[1];
					((Button)Get(answer[0], "okButton")).PerformClick();
					return;
				}
				// A worker thread fills the dialog's list, then another draws the thumbnails of its
				// images, and closing the dialog meanwhile can deadlock Mono: the files are opened
				// half a second after all are listed, or the dialog is cancelled after three seconds.
				bool picked = PickFiles((ListView)Get(answer[0], "mwfFileView"), (string[])answer[1]);
				this.waited++;
				if(picked)
				{
					this.listed++;
				}
				if(this.listed == 10 || this.waited == 60)
				{
					this.queue.RemoveAt(0);
					this.waited = 0;
					this.listed = 0;
					((Button)Get(answer[0], picked ? "openSaveButton" : "cancelButton")).PerformClick();
				}
			}
		}

		/// <summary>Selects the listed files of these names; false when one is not listed.</summary>
		private static bool PickFiles(ListView view, string[] names)
		{
			int picked = 0;
			foreach(ListViewItem item in view.Items)
			{
				item.Selected = Array.IndexOf(names, item.Text) >= 0;
				if(item.Selected)
				{
					picked++;
				}
			}
			return picked == names.Length;
		}

		private delegate void AnswerCallback(Form form, object answer);

		private static void Answer(Form form, object answer)
		{
			if(answer is EventHandler)
			{
				((EventHandler)answer)(form, EventArgs.Empty);
			}
			else
			{
				PressButton(form, (string)answer);
			}
		}

		private static bool PressButton(Control parent, string text)
		{
			foreach(Control control in parent.Controls)
			{
				if((control is Button && control.Text == text) || PressButton(control, text))
				{
					if(control is Button)
					{
						((Button)control).PerformClick();
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>Reads a field, public or not, of obj or of one of its base classes.</summary>
		public static object Get(object obj, string name)
		{
			for(Type type = obj.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if(field != null)
				{
					return field.GetValue(obj);
				}
			}
			throw new MissingFieldException(obj.GetType().Name, name);
		}
	}
}
