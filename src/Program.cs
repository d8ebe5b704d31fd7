/*
 * Runs Form1 as the main window until it is closed.
 */
using System;
using System.Windows.Forms;

namespace FileDialogRunner2
{
	internal static class Program
	{
		[MTAThread]
		private static void Main()
		{
			System.Windows.Forms.Application.Run(new Form1());
		}
	}
}
