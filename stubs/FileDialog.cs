// Stand-in for the dialog library that Form1 calls: the open-file and save-file dialogs, which
// add a file-name box and the filtered files to the shared folder list.
using System;

namespace SmartPDA.Windows.Forms
{
	/// <summary>
	/// Builds the open and save dialogs on top of the shared folder list. The constructor adds a
	/// name box under the list, and OnLoad fills it from FileName. StartFolder prefers the folder
	/// of FileName over InitialDirectory, and AddFiles lists the files that match the chosen filter
	/// pair. Accept joins the current folder with the typed name and requires the file to exist
	/// only when opening.
	/// </summary>
	public static class FileDialogFactory
	{
		public static OpenFileDialog MakeOpenFileDialog()
		{
			return new OpenFileDialog();
		}

		public static SaveFileDialog MakeSaveFileDialog()
		{
			return new SaveFileDialog();
		}
	}

	public class OpenFileDialog : FileDialog
	{
		public OpenFileDialog() : base("Open", true)
		{
		}
	}

	public class SaveFileDialog : FileDialog
	{
		public SaveFileDialog() : base("Save", false)
		{
		}
	}

	public abstract class FileDialog : FileListDialog
	{
		private System.Windows.Forms.TextBox nameBox;
		private bool mustExist;
		private bool searching;

		public string FileName { get; set; }

		public string Filter { get; set; }

		public int FilterIndex { get; set; }

		public bool FastSearch { get; set; }

		public bool ReadFileIcon { get; set; }

		public string InitialDirectory { get; set; }

		public bool InitialDirectoryAsRoot
		{
			get { return this.asRoot; }
			set { this.asRoot = value; }
		}

		public bool FullRowSelect
		{
			get { return this.list.FullRowSelect; }
			set { this.list.FullRowSelect = value; }
		}

		public System.Windows.Forms.ItemActivation Activation
		{
			get { return this.list.Activation; }
			set { this.list.Activation = value; }
		}

		protected FileDialog(string title, bool mustExist) : base(title)
		{
			this.mustExist = mustExist;
			this.FileName = string.Empty;
			this.FilterIndex = 1;
			this.nameBox = new System.Windows.Forms.TextBox();
			this.nameBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.nameBox.TextChanged += new System.EventHandler(this.nameBox_TextChanged);
			this.Controls.Add(this.nameBox);
			this.list.SelectedIndexChanged += new System.EventHandler(this.list_SelectedIndexChanged);
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			this.nameBox.Text = System.IO.Path.GetFileName(this.FileName);
		}

		protected override string StartFolder()
		{
			string dir = this.FileName.Length == 0 ? null : System.IO.Path.GetDirectoryName(this.FileName);
			return string.IsNullOrEmpty(dir) ? this.InitialDirectory : dir;
		}

		protected override void AddFiles(string dir)
		{
			string[] filters = string.IsNullOrEmpty(this.Filter) ? new string[] { string.Empty, "*" } : this.Filter.Split('|');
			// An index outside the filter's pairs takes the first pair.
			int index = this.FilterIndex >= 1 && this.FilterIndex <= filters.Length / 2 ? this.FilterIndex : 1;
			string pattern = filters[index * 2 - 1];
			System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
			foreach (string mask in pattern.Split(';'))
			{
				foreach (string file in System.IO.Directory.GetFiles(dir, mask.Trim()))
				{
					if (!files.Contains(file))
					{
						files.Add(file);
					}
				}
			}
			files.Sort(StringComparer.OrdinalIgnoreCase);
			foreach (string file in files)
			{
				int icon = this.ReadFileIcon ? this.AddIcon(System.Drawing.Icon.ExtractAssociatedIcon(file).ToBitmap()) : -1;
				this.list.Items.Add(new System.Windows.Forms.ListViewItem(System.IO.Path.GetFileName(file), icon));
			}
		}

		protected override bool Accept()
		{
			string path = System.IO.Path.Combine(this.current, this.nameBox.Text);
			if (this.nameBox.Text.Length == 0 || (this.mustExist && !System.IO.File.Exists(path)))
			{
				return false;
			}
			this.FileName = path;
			return true;
		}

		private void list_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this.searching && this.list.SelectedItems.Count > 0 && this.list.SelectedItems[0].Tag == null)
			{
				this.nameBox.Text = this.list.SelectedItems[0].Text;
			}
		}

		// FastSearch selects the first item that starts with the typed text, leaving the text as typed.
		private void nameBox_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.FastSearch || this.nameBox.Text.Length == 0)
			{
				return;
			}
			foreach (System.Windows.Forms.ListViewItem item in this.list.Items)
			{
				if (item.Text.StartsWith(this.nameBox.Text, StringComparison.OrdinalIgnoreCase))
				{
					this.searching = true;
					item.Selected = true;
					this.searching = false;
					item.EnsureVisible();
					return;
				}
			}
		}
	}
}
