/*
 * Drives Form1 through its dialogs in a fresh temporary folder that holds one subfolder and two
 * files. Each test checks what a dialog lists and what the form shows and reports afterwards. Run
 * clicks a menu item whose dialog blocks, so a timer on the UI thread plays the user: it feeds the
 * queued steps to the dialog one at a time, records and closes each message box, and closes the
 * dialog when the steps run out or one fails. The helpers find a dialog's controls with Single,
 * which throws if there is more than one of a type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SmartPDA.Windows.Forms;
using Xunit;

namespace FileDialogRunner2.Tests
{
	public class Form1Tests : IDisposable
	{
		/// <summary>
		/// Unique per instance, and xUnit creates one instance per test, so each test gets its own
		/// folder, which Dispose removes.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		private readonly Form1 form = new Form1();
		private readonly List<string> messages = new List<string>();

		public Form1Tests()
		{
			Directory.CreateDirectory(Path.Combine(this.dir, "sub"));
			File.WriteAllText(Path.Combine(this.dir, "a.txt"), "a");
			File.WriteAllText(Path.Combine(this.dir, "b.log"), "b");
			this.form.Show();
			// Points the dialogs at the temporary folder through the form's InitDir box.
			this.Box("InitDir").Text = this.dir;
		}

		public void Dispose()
		{
			this.form.Dispose();
			Directory.Delete(this.dir, true);
		}

		private Control Box(string name)
		{
			return this.form.Controls[name];
		}

		private void Check(string name, bool value)
		{
			((CheckBox)this.Box(name)).Checked = value;
		}

		// Clicks Menu > item (0 open, 1 save, 2 folder) and acts as the user while it runs: each step
		// acts on the dialog in turn, message boxes are read and closed, and the dialog is closed after
		// the last step.
		private void Run(int item, params Action<FileListDialog>[] steps)
		{
			// error keeps the first failure and next indexes the coming step. busy is true from
			// the moment a step is queued until it returns, so later ticks neither queue another
			// step nor close the dialog under it.
			Exception error = null;
			int next = 0;
			bool busy = false;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += (sender, e) =>
			{
				// The last opened form is the one in front: the dialog, a message box, or Form1
				// itself.
				Form top = Application.OpenForms[Application.OpenForms.Count - 1];
				FileListDialog dialog = top as FileListDialog;
				if (dialog != null && !busy)
				{
					busy = true;
					// Once the steps run out or one has thrown, the dialog is closed, which ends
					// its modal loop and lets PerformClick return.
					Action<FileListDialog> step = next < steps.Length && error == null ? steps[next++] : d => d.Close();
					// Run outside Tick, which Mono does not re-enter while a step shows a message box.
					dialog.BeginInvoke(new MethodInvoker(() =>
					{
						// Only the first failure is kept, since later ones usually follow from it.
						try { step(dialog); } catch (Exception ex) { error = error ?? ex; }
						busy = false;
					}));
				}
				else if (dialog == null && top != this.form)
				{
					// Any other form in front is taken for a message box: its text is read from a
					// private field by reflection, and the box is closed so the run can go on.
					this.messages.Add((string)top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top));
					top.Close();
				}
			};
			timer.Start();
			try
			{
				// Returns only after the dialog it opens has closed, because that dialog runs
				// modally inside this call.
				this.form.Menu.MenuItems[1].MenuItems[item].PerformClick();
			}
			finally
			{
				// Disposed before any rethrow, so no tick fires into a later test.
				timer.Dispose();
			}
			if (error != null)
			{
				// Wrapped so the failing step's exception shows as the inner exception of the test
				// failure.
				throw new Exception("step failed", error);
			}
		}

		private static ListView List(FileListDialog d)
		{
			return d.Controls.OfType<ListView>().Single();
		}

		private static TextBox NameBox(FileListDialog d)
		{
			return d.Controls.OfType<TextBox>().Single();
		}

		private static string PathLine(FileListDialog d)
		{
			return d.Controls.OfType<Label>().Single().Text;
		}

		private static string[] Names(FileListDialog d)
		{
			return List(d).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
		}

		private static ListViewItem Item(FileListDialog d, string name)
		{
			return List(d).Items.Cast<ListViewItem>().Single(i => i.Text == name);
		}

		private static void Ok(FileListDialog d)
		{
			d.Menu.MenuItems[0].PerformClick();
		}

		// What a click does with Activation OneClick: select the item, then activate it.
		private static void Activate(FileListDialog d, string name)
		{
			Item(d, name).Selected = true;
			// OnItemActivate is protected, so reflection is used to raise ItemActivate as a real
			// activation would.
			typeof(ListView).GetMethod("OnItemActivate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(List(d), new object[] { EventArgs.Empty });
		}

		[Fact]
		public void StartShowsCulture()
		{
			// The culture is restored in finally, so a failed assertion does not change the
			// culture seen by later tests.
			System.Globalization.CultureInfo before = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ja-JP");
			try
			{
				using (Form1 japanese = new Form1())
				{
					japanese.Show();
					Assert.Equal("ja-JP", japanese.Controls["CultureText"].Text);
				}
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = before;
			}
		}

		[Fact]
		public void OkClosesWindow()
		{
			this.form.Menu.MenuItems[0].PerformClick();
			Assert.True(this.form.IsDisposed);
		}

		[Fact]
		public void OpenPicksFileIntoFilename()
		{
			this.Run(0, d =>
			{
				Assert.Equal(this.dir, PathLine(d));
				// With no filter typed, the list shows "..", because the temporary folder is not
				// its drive root, then the subfolder, then only a.txt and not b.log.
				Assert.Equal(new[] { "..", "sub", "a.txt" }, Names(d));
				// Selecting a file copies its name into the name box through the list's
				// SelectedIndexChanged handler.
				Item(d, "a.txt").Selected = true;
				Assert.Equal("a.txt", NameBox(d).Text);
				Ok(d);
			});
			string path = Path.Combine(this.dir, "a.txt");
			Assert.Equal(path, this.Box("FileNameDisplay").Text);
			// The form reports the chosen path and then the dialog result, each in its own message
			// box.
			Assert.Equal(new[] { path, "OK" }, this.messages);
		}

		[Fact]
		public void OpenListsFilesOfChosenFilter()
		{
			string[] listed = null;
			this.Box("Filter").Text = "Text|*.txt|Both|*.log;*.txt";
			// Index 2 takes the second pair, whose two masks together list both files, each once
			// and sorted.
			this.Box("FilterIndex").Text = "2";
			this.Run(0, d => listed = Names(d));
			Assert.Equal(new[] { "..", "sub", "a.txt", "b.log" }, listed);
			// An index that is not a number, or past the filter's pairs, lists the first pair.
			foreach (string index in new[] { "a", "3" })
			{
				// Four parts give 4 / 2 = 2 pairs, so index 3 falls back to 1, the *.txt pair.
				this.Box("FilterIndex").Text = index;
				this.Run(0, d => listed = Names(d));
				Assert.Equal(new[] { "..", "sub", "a.txt" }, listed);
			}
			File.WriteAllText(Path.Combine(this.dir, "c"), "c");
			// An empty filter lists every file with "*", including c, which has no extension.
			this.Box("Filter").Text = string.Empty;
			this.Run(0, d => listed = Names(d));
			Assert.Equal(new[] { "..", "sub", "a.txt", "b.log", "c" }, listed);
		}

		[Fact]
		public void OpenNavigatesBelowStartAsRoot()
		{
			// With TopInitDir the start folder is the top, so it has no ".." and the path line
			// shows the root label in its place.
			this.Check("TopInitDir", true);
			this.Run(0, d =>
			{
				Assert.Equal("root", PathLine(d));
				Assert.Equal(new[] { "sub", "a.txt" }, Names(d));
				Activate(d, "sub");
				Assert.Equal(Path.Combine("root", "sub"), PathLine(d));
				// sub is empty, so below the top only ".." is listed, and it leads back.
				Assert.Equal(new[] { ".." }, Names(d));
				Activate(d, "..");
				Assert.Equal("root", PathLine(d));
				// Activating a file acts as OK; the name box already holds a.txt from the
				// selection.
				Activate(d, "a.txt");
			});
			Assert.Equal(Path.Combine(this.dir, "a.txt"), this.Box("FileNameDisplay").Text);
		}

		[Fact]
		public void OpenStaysOnEmptyOrUnknownNameAndCancels()
		{
			// The first OK (empty name) and the second (missing file) both leave the dialog open,
			// so the third step still finds it and cancels.
			this.Run(0, d => Ok(d), d =>
			{
				NameBox(d).Text = "none.txt";
				Ok(d);
			}, d => d.Menu.MenuItems[1].PerformClick());
			Assert.Equal(string.Empty, this.Box("FileNameDisplay").Text);
			// On cancel only the result is reported, and the file name stays empty.
			Assert.Equal(new[] { "Cancel" }, this.messages);
		}

		[Fact]
		public void OpenStartsFromFullPathInFilename()
		{
			string path = Path.Combine(this.dir, "a.txt");
			this.Box("FileNameDisplay").Text = path;
			// InitDir points elsewhere, but the folder of the full file name wins, and its file
			// name fills the name box.
			this.Box("InitDir").Text = Path.Combine(this.dir, "sub");
			this.Run(0, d =>
			{
				Assert.Equal(this.dir, PathLine(d));
				Assert.Equal("a.txt", NameBox(d).Text);
				Ok(d);
			});
			Assert.Equal(new[] { path, "OK" }, this.messages);
		}

		[Fact]
		public void FastSearchSelectsWhileTyping()
		{
			this.Check("FastSearch", true);
			this.Run(0, d =>
			{
				// "s" skips ".." and lands on the folder sub.
				NameBox(d).Text = "s";
				Assert.Equal("sub", List(d).SelectedItems[0].Text);
				NameBox(d).Text = "a";
				Assert.Equal("a.txt", List(d).SelectedItems[0].Text);
				// The name box keeps the typed "a" because the searching flag stops the selection
				// handler from writing a.txt back.
				Assert.Equal("a", NameBox(d).Text);
			});
		}

		[Fact]
		public void IconOptions()
		{
			int fileIcon = 0;
			System.Drawing.Color folder = System.Drawing.Color.Empty;
			this.Run(0, d =>
			{
				fileIcon = Item(d, "a.txt").ImageIndex;
				// Pixel (8, 8) lies inside the folder icon's larger filled rectangle, so it holds
				// the folder colour and not the background.
				folder = ((System.Drawing.Bitmap)List(d).SmallImageList.Images[Item(d, "sub").ImageIndex]).GetPixel(8, 8);
			});
			// With the form's default options, the file gets an icon read from the file itself.
			Assert.True(fileIcon >= 0);
			this.Check("ReadFileIcon", false);
			this.Check("IconNegative", true);
			this.Run(0, d =>
			{
				// -1 means no image, which is what AddFiles gives when ReadFileIcon is off.
				Assert.Equal(-1, Item(d, "a.txt").ImageIndex);
				System.Drawing.Color negative = ((System.Drawing.Bitmap)List(d).SmallImageList.Images[Item(d, "sub").ImageIndex]).GetPixel(8, 8);
				// Each channel of the negative icon is 255 minus the normal one; for example, a
				// red of 218 becomes 37.
				Assert.Equal(new[] { 255 - folder.R, 255 - folder.G, 255 - folder.B }, new int[] { negative.R, negative.G, negative.B });
			});
		}

		[Fact]
		public void SaveTakesNewName()
		{
			// An index too large for an int still lets the save dialog open and accept a name.
			this.Box("FilterIndex").Text = "99999999999";
			this.Run(1, d =>
			{
				NameBox(d).Text = "new.txt";
				Ok(d);
			});
			string path = Path.Combine(this.dir, "new.txt");
			Assert.Equal(path, this.Box("FileNameDisplay").Text);
			// Save only returns the name: a file that does not exist is accepted, and nothing is
			// created.
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void FolderBrowserPicksSubfolderIntoInitDir()
		{
			this.Run(2, d =>
			{
				// The folder browser lists folders only, so neither file appears.
				Assert.Equal(new[] { "..", "sub" }, Names(d));
				Item(d, "sub").Selected = true;
				// OK takes the path of the selected folder from its Tag, not the folder being
				// shown.
				Ok(d);
			});
			string path = Path.Combine(this.dir, "sub");
			// The chosen folder is written back into the InitDir box and reported before the
			// result.
			Assert.Equal(path, this.Box("InitDir").Text);
			Assert.Equal(new[] { path, "OK" }, this.messages);
		}
	}
}
