// Stand-in for the dialog library that Form1 calls: the folder browser, which lists folders only.
namespace SmartPDA.Windows.Forms
{
	public static class FolderBrowserDialogFactory
	{
		public static FolderBrowserDialog MakeFolderBrowserDialog()
		{
			return new FolderBrowserDialog();
		}
	}

	public class FolderBrowserDialog : FileListDialog
	{
		public FolderBrowserDialog() : base("Folder")
		{
		}

		public string SelectedPath { get; set; }

		public bool SelectedPathAsRoot
		{
			get { return this.asRoot; }
			set { this.asRoot = value; }
		}

		protected override string StartFolder()
		{
			return this.SelectedPath;
		}

		protected override bool Accept()
		{
			this.SelectedPath = this.list.SelectedItems.Count > 0 ? (string)this.list.SelectedItems[0].Tag : this.current;
			return true;
		}
	}
}
