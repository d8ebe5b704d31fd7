// Stand-in for the dialog library that Form1 calls: the window, folder list and navigation
// that the open-file, save-file and folder-browser dialogs share.
using System;

namespace SmartPDA.Windows.Forms
{
	/// <summary>
	/// Runs the window that the dialogs share. OnLoad picks the top folder, which is the start
	/// folder itself with asRoot and otherwise its drive root, then shows the start folder.
	/// ShowFolder refills the list with "..", the sorted subfolders and then the entries from
	/// AddFiles, and each folder carries its path in Tag. Activating a folder opens it, while
	/// activating a file or clicking OK calls Accept. FileOK is raised and the result set to OK
	/// only when Accept agrees.
	/// </summary>
	public abstract class FileListDialog : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.ListView list;
		private System.Windows.Forms.Label pathLabel;
		protected string current;
		private string top;
		protected bool asRoot;

		public event System.EventHandler FileOK;

		public bool IconNegative { get; set; }

		public string AlternativeRootLabel { get; set; }

		protected FileListDialog(string title)
		{
			this.list = new System.Windows.Forms.ListView();
			this.list.View = System.Windows.Forms.View.Details;
			this.list.Columns.Add("Name", 150);
			this.list.MultiSelect = false;
			this.list.HideSelection = false;
			this.list.SmallImageList = new System.Windows.Forms.ImageList();
			this.list.Dock = System.Windows.Forms.DockStyle.Fill;
			this.list.ItemActivate += new System.EventHandler(this.list_ItemActivate);
			this.pathLabel = new System.Windows.Forms.Label();
			this.pathLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.pathLabel.Height = 18;
			this.Controls.Add(this.list);
			this.Controls.Add(this.pathLabel);
			System.Windows.Forms.MainMenu menu = new System.Windows.Forms.MainMenu();
			menu.MenuItems.Add("OK", new System.EventHandler(this.ok_Click));
			menu.MenuItems.Add("Cancel", new System.EventHandler(this.cancel_Click));
			this.Menu = menu;
			this.Text = title;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(176, 180);
		}

		/// <summary>
		/// The folder that the dialog opens first.
		/// </summary>
		protected abstract string StartFolder();

		/// <summary>
		/// Adds the files of dir to the list after its folders.
		/// </summary>
		protected virtual void AddFiles(string dir)
		{
		}

		/// <summary>
		/// Takes what OK chooses; false keeps the dialog open.
		/// </summary>
		protected abstract bool Accept();

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			string start = System.IO.Path.GetFullPath(this.StartFolder());
			this.top = this.asRoot ? start : System.IO.Path.GetPathRoot(start);
			this.ShowFolder(start);
		}

		private void ShowFolder(string dir)
		{
			this.current = dir;
			string rest = dir.Substring(this.top.Length).TrimStart(System.IO.Path.DirectorySeparatorChar);
			this.pathLabel.Text = this.asRoot ? System.IO.Path.Combine(this.AlternativeRootLabel, rest) : dir;
			this.list.BeginUpdate();
			this.list.Items.Clear();
			this.list.SmallImageList.Images.Clear();
			int folder = this.AddIcon(FolderIcon());
			if (dir != this.top)
			{
				this.list.Items.Add(new System.Windows.Forms.ListViewItem("..", folder)).Tag = System.IO.Path.GetDirectoryName(dir);
			}
			string[] folders = System.IO.Directory.GetDirectories(dir);
			Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
			foreach (string path in folders)
			{
				this.list.Items.Add(new System.Windows.Forms.ListViewItem(System.IO.Path.GetFileName(path), folder)).Tag = path;
			}
			this.AddFiles(dir);
			this.list.EndUpdate();
		}

		/// <summary>
		/// Adds image to the list's icons, in negative colours with IconNegative, and returns its index.
		/// </summary>
		protected int AddIcon(System.Drawing.Image image)
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image, 16, 16);
			for (int y = 0; this.IconNegative && y < bitmap.Height; y++)
			{
				for (int x = 0; x < bitmap.Width; x++)
				{
					System.Drawing.Color c = bitmap.GetPixel(x, y);
					bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(c.A, 255 - c.R, 255 - c.G, 255 - c.B));
				}
			}
			this.list.SmallImageList.Images.Add(bitmap);
			return this.list.SmallImageList.Images.Count - 1;
		}

		private static System.Drawing.Bitmap FolderIcon()
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(16, 16);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
			{
				g.FillRectangle(System.Drawing.Brushes.Goldenrod, 1, 2, 6, 3);
				g.FillRectangle(System.Drawing.Brushes.Goldenrod, 1, 4, 14, 10);
			}
			return bitmap;
		}

		// Folders and ".." carry their full path in Tag; files carry none.
		private void list_ItemActivate(object sender, System.EventArgs e)
		{
			if (this.list.SelectedItems.Count == 0)
			{
				return;
			}
			if (this.list.SelectedItems[0].Tag != null)
			{
				this.ShowFolder((string)this.list.SelectedItems[0].Tag);
			}
			else
			{
				this.ok_Click(sender, e);
			}
		}

		private void ok_Click(object sender, System.EventArgs e)
		{
			if (this.Accept())
			{
				if (this.FileOK != null)
				{
					this.FileOK(this, System.EventArgs.Empty);
				}
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}

		private void cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
	}
}
