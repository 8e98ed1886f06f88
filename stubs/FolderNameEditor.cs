// Stands in for the framework's System.Windows.Forms.Design.FolderNameEditor: Mono has the class
// but does not implement its folder browser (ShowDialog throws NotImplementedException). This one
// hands on to FolderBrowserDialog and holds only the members that OpenFolderDialog uses.
namespace System.Windows.Forms.Design
{
	using System;
	using System.Windows.Forms;

	public class FolderNameEditor
	{
		protected enum FolderBrowserFolder
		{
			MyComputer = (int) Environment.SpecialFolder.MyComputer
		}

		protected enum FolderBrowserStyles
		{
			ShowTextBox
		}

		protected sealed class FolderBrowser
		{
			string directoryPath = "";

			public string Description { get; set; }

			public FolderBrowserStyles Style { get; set; }

			public FolderBrowserFolder StartLocation { get; set; }

			public string DirectoryPath
			{
				get { return directoryPath; }
			}

			public DialogResult ShowDialog ()
			{
				using (FolderBrowserDialog dialog = new FolderBrowserDialog ())
				{
					dialog.Description = Description;
					dialog.RootFolder = (Environment.SpecialFolder) StartLocation;
					DialogResult result = dialog.ShowDialog ();
					if (result == DialogResult.OK)
						directoryPath = dialog.SelectedPath;
					return result;
				}
			}
		}
	}
}
