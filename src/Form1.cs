/*
 * Gathers dialog settings from the form's text boxes and check boxes and passes them to SmartPDA
 * open, save and folder dialogs made by their factories. Each menu handler builds a new dialog,
 * copies the current control values into it, shows it, and on OK writes the chosen path back into
 * a text box. It then reports the DialogResult in a message box and disposes the dialog. The
 * folder handler writes its result into InitDir, which the open and save handlers read as their
 * starting directory, so a folder picked there carries over. The culture is captured in the
 * constructor and shown once the form loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace FileDialogRunner2
{
	/// <summary>
	/// Form1 の概要の説明です。
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mOpenMenu;
		private System.Windows.Forms.MenuItem mSaveMenu;
		private System.Windows.Forms.MenuItem FolderBrowserMenu;
		private System.Windows.Forms.TextBox Filter;
		private System.Windows.Forms.TextBox FilterIndex;
		private System.Windows.Forms.CheckBox FastSearch;
		private System.Windows.Forms.CheckBox ReadFileIcon;
		private System.Windows.Forms.CheckBox IconNegative;
		private System.Windows.Forms.CheckBox TopInitDir;
		private System.Windows.Forms.CheckBox FullRowSelect;
		private System.Windows.Forms.TextBox CultureText;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MainMenu mainMenu2;
		private System.Windows.Forms.TextBox FileNameDisplay;
		private System.Windows.Forms.TextBox InitDir;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Read once in the constructor; CultureText is filled only at Load, so a later culture
		/// change is not shown.
		/// </summary>
		private System.Globalization.CultureInfo culture;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Form1()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			culture = System.Globalization.CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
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

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu2 = new System.Windows.Forms.MainMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mOpenMenu = new System.Windows.Forms.MenuItem();
			this.mSaveMenu = new System.Windows.Forms.MenuItem();
			this.FolderBrowserMenu = new System.Windows.Forms.MenuItem();
			this.Filter = new System.Windows.Forms.TextBox();
			this.FilterIndex = new System.Windows.Forms.TextBox();
			this.FastSearch = new System.Windows.Forms.CheckBox();
			this.ReadFileIcon = new System.Windows.Forms.CheckBox();
			this.IconNegative = new System.Windows.Forms.CheckBox();
			this.TopInitDir = new System.Windows.Forms.CheckBox();
			this.FullRowSelect = new System.Windows.Forms.CheckBox();
			this.CultureText = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.FileNameDisplay = new System.Windows.Forms.TextBox();
			this.InitDir = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu2
			// 
			this.mainMenu2.MenuItems.Add(this.menuItem3);
			this.mainMenu2.MenuItems.Add(this.menuItem4);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "OK";
			// 
			// menuItem4
			// 
			this.menuItem4.MenuItems.Add(this.menuItem5);
			this.menuItem4.MenuItems.Add(this.menuItem6);
			this.menuItem4.MenuItems.Add(this.menuItem7);
			this.menuItem4.Text = "Menu";
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "mOpenMenu";
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "mSaveMenu";
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "FolderBrowser";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "OK";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.mOpenMenu);
			this.menuItem2.MenuItems.Add(this.mSaveMenu);
			this.menuItem2.MenuItems.Add(this.FolderBrowserMenu);
			this.menuItem2.Text = "Menu";
			// 
			// mOpenMenu
			// 
			this.mOpenMenu.Text = "mOpenMenu";
			this.mOpenMenu.Click += new System.EventHandler(this.mOpenMenu_Click);
			// 
			// mSaveMenu
			// 
			this.mSaveMenu.Text = "mSaveMenu";
			this.mSaveMenu.Click += new System.EventHandler(this.mSaveMenu_Click);
			// 
			// FolderBrowserMenu
			// 
			this.FolderBrowserMenu.Text = "FolderBrowser";
			this.FolderBrowserMenu.Click += new System.EventHandler(this.FolderBrowserMenu_Click);
			// 
			// Filter
			// 
			this.Filter.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.Filter.Location = new System.Drawing.Point(72, 54);
			this.Filter.Name = "Filter";
			this.Filter.Size = new System.Drawing.Size(78, 21);
			this.Filter.TabIndex = 15;
			this.Filter.Text = "Text File (*.txt)|*.txt|All Files (*.*)|*.*";
			// 
			// FilterIndex
			// 
			this.FilterIndex.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.FilterIndex.Location = new System.Drawing.Point(156, 53);
			this.FilterIndex.Name = "FilterIndex";
			this.FilterIndex.Size = new System.Drawing.Size(20, 21);
			this.FilterIndex.TabIndex = 16;
			this.FilterIndex.Text = "1";
			// 
			// FastSearch
			// 
			this.FastSearch.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.FastSearch.Location = new System.Drawing.Point(2, 103);
			this.FastSearch.Name = "FastSearch";
			this.FastSearch.Size = new System.Drawing.Size(87, 22);
			this.FastSearch.TabIndex = 17;
			this.FastSearch.Text = "FastSearch";
			// 
			// ReadFileIcon
			// 
			this.ReadFileIcon.Checked = true;
			this.ReadFileIcon.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ReadFileIcon.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.ReadFileIcon.Location = new System.Drawing.Point(2, 141);
			this.ReadFileIcon.Name = "ReadFileIcon";
			this.ReadFileIcon.Size = new System.Drawing.Size(87, 22);
			this.ReadFileIcon.TabIndex = 19;
			this.ReadFileIcon.Text = "ReadFileIcon";
			// 
			// IconNegative
			// 
			this.IconNegative.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.IconNegative.Location = new System.Drawing.Point(2, 160);
			this.IconNegative.Name = "IconNegative";
			this.IconNegative.Size = new System.Drawing.Size(87, 22);
			this.IconNegative.TabIndex = 20;
			this.IconNegative.Text = "IconNegative";
			// 
			// TopInitDir
			// 
			this.TopInitDir.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.TopInitDir.Location = new System.Drawing.Point(95, 102);
			this.TopInitDir.Name = "TopInitDir";
			this.TopInitDir.Size = new System.Drawing.Size(78, 22);
			this.TopInitDir.TabIndex = 21;
			this.TopInitDir.Text = "Init as Root";
			// 
			// FullRowSelect
			// 
			this.FullRowSelect.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.FullRowSelect.Location = new System.Drawing.Point(95, 121);
			this.FullRowSelect.Name = "FullRowSelect";
			this.FullRowSelect.Size = new System.Drawing.Size(80, 22);
			this.FullRowSelect.TabIndex = 22;
			this.FullRowSelect.Text = "FullRow";
			// 
			// CultureText
			// 
			this.CultureText.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.CultureText.Location = new System.Drawing.Point(72, 80);
			this.CultureText.Name = "CultureText";
			this.CultureText.ReadOnly = true;
			this.CultureText.Size = new System.Drawing.Size(104, 21);
			this.CultureText.TabIndex = 23;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label4.Location = new System.Drawing.Point(0, 83);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 22);
			this.label4.Text = "Culture";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(0, 57);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(66, 19);
			this.label3.Text = "Filter";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(0, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 21);
			this.label1.Text = "Filename";
			// 
			// FileNameDisplay
			// 
			this.FileNameDisplay.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.FileNameDisplay.Location = new System.Drawing.Point(72, 1);
			this.FileNameDisplay.Name = "FileNameDisplay";
			this.FileNameDisplay.Size = new System.Drawing.Size(104, 21);
			this.FileNameDisplay.TabIndex = 27;
			// 
			// InitDir
			// 
			this.InitDir.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.InitDir.Location = new System.Drawing.Point(72, 27);
			this.InitDir.Name = "InitDir";
			this.InitDir.Size = new System.Drawing.Size(104, 21);
			this.InitDir.TabIndex = 28;
			this.InitDir.Text = "\\";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(0, 30);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(66, 21);
			this.label2.Text = "InitDir";
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.Filter);
			this.Controls.Add(this.FilterIndex);
			this.Controls.Add(this.FastSearch);
			this.Controls.Add(this.ReadFileIcon);
			this.Controls.Add(this.IconNegative);
			this.Controls.Add(this.TopInitDir);
			this.Controls.Add(this.FullRowSelect);
			this.Controls.Add(this.CultureText);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.FileNameDisplay);
			this.Controls.Add(this.InitDir);
			this.Controls.Add(this.label2);
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Load runs after the constructor has set culture, so the field is already assigned
			// here.
			this.CultureText.Text = this.culture.Name;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// This is the form passed to Application.Run, so closing it ends Run and the program.
			this.Close();
		}

		private void mOpenMenu_Click(object sender, System.EventArgs e)
		{
			SmartPDA.Windows.Forms.OpenFileDialog fd = SmartPDA.Windows.Forms.FileDialogFactory.MakeOpenFileDialog();
			// The lambda captures fd, so when FileOK fires it reports the name held by this same
			// dialog instance.
			fd.FileOK += new
				System.EventHandler
				(
				(object sender2, System.EventArgs e2) => { System.Windows.Forms.MessageBox.Show(fd.FileName); }
				
				);
			// An empty box leaves the dialog's own FileName as the factory set it, rather than
			// overwriting it with an empty string.
			if (! this.FileNameDisplay.Text.Equals(string.Empty))
			{
				fd.FileName = this.FileNameDisplay.Text;
			}
			// FilterIndex is read only when a filter is given; text that is not an Int32, such as
			// "a", leaves the dialog's own index.
			if (! this.Filter.Text.Equals(string.Empty))
			{
				fd.Filter = this.Filter.Text;
				fd.FilterIndex = System.Int32.TryParse(this.FilterIndex.Text, out int filterIndex) ? filterIndex : fd.FilterIndex;
			}
			fd.FastSearch = this.FastSearch.Checked;
			fd.IconNegative = this.IconNegative.Checked;
			fd.ReadFileIcon = this.ReadFileIcon.Checked;
			fd.InitialDirectory = this.InitDir.Text;
			// When the box is unchecked, neither property is assigned and the dialog keeps its own
			// settings; when it is checked, InitialDirectoryAsRoot becomes true and the root is
			// labelled "root".
			if (this.TopInitDir.Checked)
			{
				fd.InitialDirectoryAsRoot = this.TopInitDir.Checked;
				fd.AlternativeRootLabel = "root";
			}
			fd.FullRowSelect = this.FullRowSelect.Checked;
			fd.Activation = System.Windows.Forms.ItemActivation.OneClick;
			if (
				fd.ShowDialog() == System.Windows.Forms.DialogResult.OK
				)
			{
				// On OK the chosen name goes back into FileNameDisplay, so the next open or save
				// dialog starts from it through the check above.
				this.FileNameDisplay.Text = fd.FileName;
				System.Windows.Forms.MessageBox.Show(fd.DialogResult.ToString());
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(fd.DialogResult.ToString());
			}
			// Dispose runs only when no earlier step throws; a throwing ShowDialog skips it.
			fd.Dispose();
		}

		/// <summary>
		/// Follows the open handler step for step with a save dialog, so a change to how settings
		/// are copied in one should be matched here.
		/// </summary>
		private void mSaveMenu_Click(object sender, System.EventArgs e)
		{
			SmartPDA.Windows.Forms.SaveFileDialog fd = SmartPDA.Windows.Forms.FileDialogFactory.MakeSaveFileDialog();
			fd.FileOK += new
				System.EventHandler
				(
				(object sender2, System.EventArgs e2) => { System.Windows.Forms.MessageBox.Show(fd.FileName); }
				
				);
			if (! this.FileNameDisplay.Text.Equals(string.Empty))
			{
				fd.FileName = this.FileNameDisplay.Text;
			}
			if (! this.Filter.Text.Equals(string.Empty))
			{
				fd.Filter = this.Filter.Text;
				fd.FilterIndex = System.Int32.TryParse(this.FilterIndex.Text, out int filterIndex) ? filterIndex : fd.FilterIndex;
			}
			fd.FastSearch = this.FastSearch.Checked;
			fd.IconNegative = this.IconNegative.Checked;
			fd.ReadFileIcon = this.ReadFileIcon.Checked;
			fd.InitialDirectory = this.InitDir.Text;
			if (this.TopInitDir.Checked)
			{
				fd.InitialDirectoryAsRoot = this.TopInitDir.Checked;
				fd.AlternativeRootLabel = "root";
			}
			fd.FullRowSelect = this.FullRowSelect.Checked;
			fd.Activation = System.Windows.Forms.ItemActivation.OneClick;
			if (
				fd.ShowDialog() == System.Windows.Forms.DialogResult.OK
				)
			{
				this.FileNameDisplay.Text = fd.FileName;
				System.Windows.Forms.MessageBox.Show(fd.DialogResult.ToString());
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(fd.DialogResult.ToString());
			}
			fd.Dispose();
		}

		private void FolderBrowserMenu_Click(object sender, System.EventArgs e)
		{
			// Only InitDir, IconNegative and TopInitDir feed this dialog; the filter, file name
			// and list options apply to the open and save dialogs alone.
			SmartPDA.Windows.Forms.FolderBrowserDialog fd = SmartPDA.Windows.Forms.FolderBrowserDialogFactory.MakeFolderBrowserDialog();
			fd.FileOK += new 
				System.EventHandler
				(
				(object sender2, System.EventArgs e2) => { System.Windows.Forms.MessageBox.Show(fd.SelectedPath);}

				);
			fd.SelectedPath = this.InitDir.Text;
			fd.IconNegative = this.IconNegative.Checked;
			if (this.TopInitDir.Checked)
			{
				fd.SelectedPathAsRoot = this.TopInitDir.Checked;
				fd.AlternativeRootLabel = "root"; 
			}
			if (
				fd.ShowDialog() == System.Windows.Forms.DialogResult.OK
				)
			{
				// Writing the picked folder into InitDir makes it the starting directory for later
				// open and save dialogs.
				this.InitDir.Text = fd.SelectedPath;
				System.Windows.Forms.MessageBox.Show(fd.DialogResult.ToString());
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(fd.DialogResult.ToString());
			}
			fd.Dispose();
		}
	}
}
