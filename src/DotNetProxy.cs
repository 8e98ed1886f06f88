/*
 * A Windows Forms test harness that drives an analyzer through a chain of proxy objects and shows
 * the results. The form collects paths and option flags from its controls, and Test runs one pass
 * in a fixed order: create VTRun, then NLP and CG, find the root concept, build the analyzer, make
 * sure a "gram" concept exists, generate with RUG, analyze, and copy the outputs into the tab
 * pages. Console output is captured for the pass and restored afterward. The browse helpers write
 * paths chosen in dialogs back into the text boxes, and OpenFolderDialog wraps the designer folder
 * browser.
 */
namespace VisualText
{
	using System;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Test form exercising the analyzer proxy calls.
	/// </summary>
	public partial class FormMain : System.Windows.Forms.Form {

		/// <summary>
		/// InitializeComponent creates and lays out the controls below; Test reads the check boxes
		/// and path boxes and writes its results into the output boxes on the tab pages.
		/// </summary>
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkSilent;
		private System.Windows.Forms.CheckBox chkDevelop;
		private System.Windows.Forms.CheckBox chkCompile;
		private System.Windows.Forms.CheckBox chkCompiled;
		private System.Windows.Forms.CheckBox chkLogFiles;
		private System.Windows.Forms.CheckBox chkFromKB;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtInputFile;
		private System.Windows.Forms.TextBox txtOutputFile;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtLogFile;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtSequenceFile;
		private System.Windows.Forms.TextBox txtAppFolder;
		private System.Windows.Forms.TextBox txtOutFolder;
		private System.Windows.Forms.TextBox txtRFBspecFolder;
		private System.Windows.Forms.Button btnBrowseSequence;
		private System.Windows.Forms.Button btnBrowseApp;
		private System.Windows.Forms.Button btnBrowseOutput;
		private System.Windows.Forms.Button btnBrowseRFBspec;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnBrowseLog;
		private System.Windows.Forms.TextBox txtInfo;
		private System.Windows.Forms.TextBox txtError;
		private System.Windows.Forms.TextBox txtStandardOut;
		private System.Windows.Forms.TextBox txtStandardErr;
		private System.Windows.Forms.Button btnBrowseInputFile;
		private System.Windows.Forms.Button btnBrowseOutputFile;
		private System.Windows.Forms.TextBox txtStreamOut;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TabControl tabOutput;
		private System.Windows.Forms.TabPage tabStream;
		private System.Windows.Forms.TabPage tabBuffer;
		private System.Windows.Forms.TabPage tabStdOut;
		private System.Windows.Forms.TabPage tabStdErr;
		private System.Windows.Forms.TextBox txtInputBuffer;
		private System.Windows.Forms.TextBox txtBufferOut;
		/// <summary>
		/// These two radio buttons decide whether Analyze gets the buffer text or null, and null
		/// leaves the analyzer reading the input file.
		/// </summary>
		private System.Windows.Forms.RadioButton radioFileInput;
		private System.Windows.Forms.RadioButton radioBufferInput;
		private System.Windows.Forms.TabPage tabOutFile;
		private System.Windows.Forms.TextBox txtFileOut;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Defaults are not set here; FormMain_Load fills them through InitControls once the form
		/// has loaded.
		/// </summary>
		public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The designer container is released only when disposing is true, which is the
			// explicit Dispose path.
			if( disposing ) {
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {
			// Run blocks in the message loop until the form closes.
			Application.Run(new FormMain());
		}

		/// <summary>
		/// Runs one whole pass on the UI thread. Each step uses objects made by the steps before
		/// it, so the order matters. A failure in the inner try stops the pass, shows the exception
		/// message chain in the error box, and still disposes whatever objects were created.
		/// </summary>
		void Test()
		{
			// Exercise some o' the proxy calls.  Use test analyzer minanalyzer

			// Convert mouse pointer to waiting while thinking.
			Cursor = Cursors.WaitCursor;

			// Redirect standard streams.
			StringWriter stdout = new StringWriter ();
			// Anything written to Console during the pass is collected here and copied into the
			// standard-output and standard-error tabs in the outer finally.
			StringWriter stderr = new StringWriter ();
			Console.SetOut (stdout);
			Console.SetError (stderr);

			try 
			{
				// Clear boxes
				txtInfo.Clear();
				txtError.Clear();
				txtFileOut.Clear();
				txtStreamOut.Clear();
				txtBufferOut.Clear();
				txtStandardOut.Clear();
				txtStandardErr.Clear();
				// Update repaints the cleared boxes now, so stale results don't stay on screen
				// while the blocking work runs.
				Update();

				// Get handy from form controls.
				bool newSeq = chkDevelop.Checked;
				bool gui = chkSilent.Checked;
				bool compile = chkCompile.Checked;
				bool compiled = chkCompiled.Checked;
				bool kb = chkFromKB.Checked;
				bool logFiles = chkLogFiles.Checked;

				string logFile = txtLogFile.Text;
				string rfbFolder = txtRFBspecFolder.Text;
				string appFolder = txtAppFolder.Text;
				// Only the last path segment is kept, minus any extension: a folder ending in
				// "minanalyzer" gives "minanalyzer", "my.app" gives "my", and a trailing backslash
				// gives an empty name.
				string nlpFile = Path.GetFileNameWithoutExtension(txtAppFolder.Text);
				string seqFile = txtSequenceFile.Text;
				string inBuf = txtInputBuffer.Text;
				string inFile = txtInputFile.Text;
				string outFile = txtOutputFile.Text;
				string outFolder = txtOutFolder.Text;
				string data = "Test datum, a way to feed info to an analyzer.";
				ulong outSize = 8192;

				bool bufferInput = radioBufferInput.Checked;     // false = file input

				// These start as null before the inner try, so the finally disposes only the
				// objects that were actually created.
				VTRun vtrun = null;
				NLP nlp = null;
				CG cg = null;
				try
				{
					// Make VisualText object, print out summary info.
					vtrun = new VTRun(logFile, rfbFolder, gui);
					// A VTRun can be constructed and still report IsNull; that case is turned into
					// an exception so the catch below reports it.
					if (vtrun.IsNull)
						throw new Exception ("Null VTRun object");
					txtInfo.Text = vtrun.ApiSummary;
					Update();

					// Make NLP analyzer object.
					nlp = vtrun.MakeNLP(appFolder, nlpFile, newSeq, gui, compiled);

					// Make CG object for compiling concepts.
					cg = vtrun.MakeCG(appFolder, compiled, nlp);

					if (nlp.IsNull || cg.IsNull)
						throw new Exception ("Null NLP or CG object.");

					// Find concept root.
					Concept root = cg.FindConceptRoot();
					if (root.IsNull)
						throw new Exception ("No root concept found.");

					// Make analyzer.
					if (!nlp.MakeAnalyzer(seqFile, appFolder, newSeq, gui, outFolder, compile, compiled, kb))
						throw new Exception ("Could not make analyzer.");

					// The "gram" concept under the root is reused when it exists and made when it
					// doesn't, so it need not exist before the first run.
					Concept grammar = cg.FindConcept (root, "gram");
					if (!grammar.IsAllocated)
						grammar = cg.MakeConcept (root, "gram");

					// Initialize RUG branch.
					RUG.Init (grammar, cg);

					// Generate new sequence file from branch root in KB 'nlp', relative to encoding folder 'appFolder'.
					RUG rug = new RUG (grammar, nlp, appFolder, cg);
					// The finally disposes rug even if Generate throws; the exception then reaches
					// the catch below.
					try
					{
						rug.Generate (false, false);
					}
					finally
					{
						rug.Dispose();
					}

					// Analyze specifying buffer or use null to specify file input.
					string outString, outBuffer;
					// Only bufferInput chooses between the buffer and null; inFile is passed in
					// both cases. The two out strings go through Clean before they are shown.
					nlp.Analyze(bufferInput ? inBuf : null, inFile, outFile, appFolder, outFolder, 
						data, logFiles, gui, compiled, out outString, out outBuffer, outSize);

					// Inspect file output.
					try 
					{
						// Path.Combine puts a bare name such as "output.txt" inside outFolder, but
						// an absolute outFile replaces the folder entirely.
						using (StreamReader reader = File.OpenText (Path.Combine (outFolder, outFile)))
							txtFileOut.Text = reader.ReadToEnd();
					}
					catch 
					{
						// Any read failure, such as a missing file, marks only this tab and does
						// not stop the pass from being reported as successful.
						txtFileOut.Text = "[Error reading file]";
					}
					txtStreamOut.Text = Clean (outString);
					txtBufferOut.Text = Clean (outBuffer);

					txtError.Text = "Test completed with no errors";
				}
				catch (Exception e) 
				{
					// Exceptions from every step, including the explicit checks above, end up
					// here; the combined message chain replaces the error box text.
					txtError.Text = BuildMessage (e);
				}
				finally
				{
					// Objects are disposed in reverse order of creation: cg was made with nlp, and
					// nlp came from vtrun. An exception here goes to a message box and skips any
					// disposals still pending.
					try
					{
						if (cg != null)
							cg.Dispose();
						if (nlp != null)
							nlp.Dispose();
						if (vtrun != null)
							vtrun.Dispose();
					}
					catch (Exception e)
					{
						MessageBox.Show ("Exception while disposing objects!!  " + e.Message);
					}
				}
			}
			catch (Exception e) 
			{
				// Catches what the inner handlers don't, such as failures while clearing or
				// reading controls, or inside the inner catch and finally.
				MessageBox.Show ("Program exception: " + e.Message);
			}
			finally 
			{
				// The captured text is copied before the streams are reset, so output from a
				// failed pass is kept as well.
				stdout.Flush();
				stderr.Flush();
				txtStandardOut.Text = stdout.ToString();
				txtStandardErr.Text = stderr.ToString();
				// Reset streams to stdout, stderr again
				System.IO.StreamWriter std = new System.IO.StreamWriter (Console.OpenStandardOutput ());
				std.AutoFlush = true;
				Console.SetOut (std);
				System.IO.StreamWriter err = new System.IO.StreamWriter (Console.OpenStandardError ());
				err.AutoFlush = true;
				Console.SetError (err);

				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Build exception message, combining all the messages from
		/// a string of exceptions.
		/// </summary>
		string BuildMessage (Exception e)
		{
			StringBuilder sb = new StringBuilder();

			// Walks the InnerException chain from outermost to innermost and skips empty messages.
			// Example: "Could not make analyzer." wrapping "x" gives "Could not make analyzer.  x
			// ".
			while (e != null)
			{
				if (e.Message != null && e.Message.Length > 0)
					sb.Append (e.Message + "  ");
				e = e.InnerException;
			}
			return sb.ToString();
		}

		string Clean (string source)
		{
			// Every line-break form becomes a backtick first, with the two-character pairs before
			// the single characters and CRLF before LFCR, so a pair counts as one break rather
			// than two and "\r\n\r\n" stays two breaks. Then each break is expanded to CRLF for
			// the TextBox. Example: "a\nb\rc" becomes "a\r\nb\r\nc".
			// A literal backtick in the input also becomes a break.
			source = source.Replace ("\r\n", "`");
			source = source.Replace ("\n\r", "`");
			source = source.Replace ("\r", "`");
			source = source.Replace ("\n", "`");
			source = source.Replace ("`", "\r\n");
			// The text is cut at the first NUL character, so "ab\0cd" yields "ab"; the Replace
			// calls above leave NULs untouched.
			for (int i=0; i<source.Length; ++i)
				if (source[i] == 0)
					return source.Substring (0, i);
			return source;
		}

		private void btnTest_Click(object sender, System.EventArgs e) {
			Test();
		}


		private void btnClose_Click(object sender, System.EventArgs e) 
		{
			this.Close();		
		}

		private void btnBrowseInputFile_Click(object sender, System.EventArgs e) 
		{
			txtInputFile.Text = BrowseFileOpen (txtInputFile.Text, "Text", "txt", false);
		}

		private void btnBrowseOutputFile_Click(object sender, System.EventArgs e) 
		{
			txtOutputFile.Text = BrowseFileSave (txtOutputFile.Text, "Text", "txt", false);
		}

		private void btnBrowseLog_Click(object sender, System.EventArgs e) 
		{
			txtLogFile.Text = BrowseFileSave (txtLogFile.Text, "Log", "log", false);
		}

		private void btnBrowseSequence_Click(object sender, System.EventArgs e) 
		{
			txtSequenceFile.Text = BrowseFileSave (txtSequenceFile.Text, "Sequence", "seq", true);
		}

		private void btnBrowseApp_Click(object sender, System.EventArgs e) 
		{
			txtAppFolder.Text = BrowseFolder (txtAppFolder.Text);
		}

		private void btnBrowseOutput_Click(object sender, System.EventArgs e) 
		{
			txtOutFolder.Text = BrowseFolder (txtOutFolder.Text);		
		}

		private void btnBrowseRFBspec_Click(object sender, System.EventArgs e) 
		{
			txtRFBspecFolder.Text = BrowseFolder (txtRFBspecFolder.Text);		
		}

		void InitControls()
		{
			// Sets defaults for the test analyzer. Checking the file radio leaves the buffer radio
			// unchecked, and UpdateControls is called directly so enabled states are right even if
			// no change event fires.
			txtLogFile.Text = "C:\\temp\\visualtext.log";
			txtRFBspecFolder.Text = @"C:\Program Files\QuadeRix\VisualText\data\rfb\spec";
			txtAppFolder.Text = @"C:\apps\minanalyzer";
			txtSequenceFile.Text = @"C:\apps\minanalyzer\spec\analyzer.seq";
			txtInputFile.Text = @"C:\apps\minanalyzer\input.txt";
			txtOutputFile.Text = "output.txt";
			txtOutFolder.Text = @"C:\apps\minanalyzer\output";
			txtInputBuffer.Text = "The quick brown fox jumped over a lazy programmer";
			chkSilent.Checked = true;
			chkLogFiles.Checked = true;
			radioFileInput.Checked = true;
			UpdateControls();
		}

		/// <summary>
		/// When input source radio changes.
		/// </summary>
		void UpdateControls()
		{
			// File input enables the file box and its browse button and disables the buffer box;
			// buffer input does the reverse.
			bool fileInput = radioFileInput.Checked;
			txtInputFile.Enabled = fileInput;
			btnBrowseInputFile.Enabled = fileInput;
			txtInputBuffer.Enabled = !fileInput;
		}

		private void FormMain_Load(object sender, System.EventArgs e) 
		{
			InitControls();	
		}

		/// <summary>
		/// Both radio handlers call the same method because switching the selection fires the event
		/// on both buttons.
		/// </summary>
		private void radioFileInput_CheckedChanged(object sender, System.EventArgs e) 
		{
			UpdateControls();	
		}

		private void radioBufferInput_CheckedChanged(object sender, System.EventArgs e) 
		{
			UpdateControls();	
		}

		/// <summary>
		/// Browse for file to save to.
		/// </summary>
		string BrowseFileSave (string file, string filetype, string extension, bool mustExist)
		{
			// Cancel returns the incoming path unchanged. mustExist maps to CheckPathExists, which
			// checks the folder rather than the file, and with OverwritePrompt off an existing
			// file gives no warning. For "Text" and "txt" the filter is "Text files
			// (*.txt)|*.txt|All files (*.*)|*.*".
			SaveFileDialog sav = new SaveFileDialog();
			sav.FileName = file;
			sav.AddExtension = true;
			sav.CheckPathExists = mustExist;
			sav.DefaultExt = "." + extension;
			sav.OverwritePrompt = false;
			sav.ValidateNames = true;
			sav.RestoreDirectory = true;
			sav.Filter = String.Format("{0} files (*.{1})|*.{1}|All files (*.*)|*.*", filetype, extension);
			if (sav.ShowDialog() == DialogResult.OK)
				return sav.FileName;
			else
				return file;
		}

		/// <summary>
		/// Browse for file to open.
		/// </summary>
		string BrowseFileOpen (string file, string filetype, string extension, bool mustExist)
		{
			// Works like the save dialog, but mustExist maps to CheckFileExists, so when it is
			// true the chosen file itself must exist.
			OpenFileDialog open = new OpenFileDialog();
			open.FileName = file;
			open.AddExtension = true;
			open.CheckFileExists = mustExist;
			open.DefaultExt = "." + extension;
			open.ValidateNames = true;
			open.RestoreDirectory = true;
			open.Filter = String.Format("{0} files (*.{1})|*.{1}|All files (*.*)|*.*", filetype, extension);
			if (open.ShowDialog() == DialogResult.OK)
				return open.FileName;
			else
				return file;
		}

		/// <summary>
		/// Browse for a folder.
		/// </summary>
		string BrowseFolder (string folder)
		{
			// On cancel the incoming folder is returned, so the null that ReturnPath holds after a
			// cancel never reaches the caller.
			OpenFolderDialog open = new OpenFolderDialog ("Choose Folder", folder);
			if (open.ShowDialog() == DialogResult.OK)
				return open.ReturnPath;
			else
				return folder;
		}
	}

public class OpenFolderDialog : System.Windows.Forms.Design.FolderNameEditor
{
	private FolderBrowser fb = new FolderBrowser();
	private string description = "Choose Folder";
	private string returnPath = null;

	public OpenFolderDialog (string description, string folder)
	{
		this.description = description;	
		// The starting folder is stored only as ReturnPath; ShowDialog begins browsing at My
		// Computer and overwrites ReturnPath.
		returnPath = folder;
	}

	public string Description 
	{
		get { return description; } set { description = value; }
	}

	public string ReturnPath
	{
		get { return returnPath; }
	}

	public DialogResult ShowDialog()
	{
		fb.Description = description;
		fb.Style = FolderBrowserStyles.ShowTextBox;
		fb.StartLocation = FolderBrowserFolder.MyComputer;
		DialogResult r = fb.ShowDialog();
		// OK stores the chosen DirectoryPath; any other result clears ReturnPath to null.
		if (r == DialogResult.OK)
			returnPath = fb.DirectoryPath;
		else
			returnPath = null;
		return r;
	}
}
}
