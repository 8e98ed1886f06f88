namespace VisualText
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class FormMain
	{
		/// <summary>
		/// Creates, places and wires the form's controls.
		/// </summary>
		private void InitializeComponent()
		{
			groupBox1 = Place (new GroupBox (), "Options", 8, 8, 480, 48);
			groupBox1.Controls.AddRange (new Control [] {
				chkSilent = Place (new CheckBox (), "Silent", 10, 20, 75, 20),
				chkDevelop = Place (new CheckBox (), "Develop", 87, 20, 75, 20),
				chkCompile = Place (new CheckBox (), "Compile", 164, 20, 75, 20),
				chkCompiled = Place (new CheckBox (), "Compiled", 241, 20, 80, 20),
				chkLogFiles = Place (new CheckBox (), "Log files", 323, 20, 75, 20),
				chkFromKB = Place (new CheckBox (), "From KB", 400, 20, 75, 20) });

			groupBox2 = Place (new GroupBox (), "Files", 8, 60, 480, 102);
			Row (groupBox2, 20, label2 = new Label (), "Input file", txtInputFile = new TextBox (), btnBrowseInputFile = new Button ());
			Row (groupBox2, 46, label3 = new Label (), "Output file", txtOutputFile = new TextBox (), btnBrowseOutputFile = new Button ());
			Row (groupBox2, 72, label4 = new Label (), "Log file", txtLogFile = new TextBox (), btnBrowseLog = new Button ());

			groupBox3 = Place (new GroupBox (), "Analyzer", 8, 166, 480, 128);
			Row (groupBox3, 20, label5 = new Label (), "Sequence file", txtSequenceFile = new TextBox (), btnBrowseSequence = new Button ());
			Row (groupBox3, 46, label6 = new Label (), "App folder", txtAppFolder = new TextBox (), btnBrowseApp = new Button ());
			Row (groupBox3, 72, label7 = new Label (), "Output folder", txtOutFolder = new TextBox (), btnBrowseOutput = new Button ());
			Row (groupBox3, 98, label12 = new Label (), "Spec folder", txtRFBspecFolder = new TextBox (), btnBrowseRFBspec = new Button ());

			groupBox5 = Place (new GroupBox (), "Input", 496, 8, 480, 100);
			groupBox5.Controls.AddRange (new Control [] {
				radioFileInput = Place (new RadioButton (), "File input", 10, 18, 110, 20),
				radioBufferInput = Place (new RadioButton (), "Buffer input", 130, 18, 110, 20),
				txtInputBuffer = Place (new TextBox (), "", 10, 42, 460, 50) });
			txtInputBuffer.Multiline = true;
			txtInputBuffer.ScrollBars = ScrollBars.Vertical;

			groupBox4 = Place (new GroupBox (), "Results", 496, 112, 480, 182);
			groupBox4.Controls.AddRange (new Control [] {
				label8 = Place (new Label (), "Info", 10, 18, 100, 16),
				txtInfo = Result (Place (new TextBox (), "", 10, 36, 460, 72)),
				label11 = Place (new Label (), "Error", 10, 112, 100, 16),
				txtError = Result (Place (new TextBox (), "", 10, 130, 460, 42)) });

			tabOutput = Place (new TabControl (), "", 8, 302, 968, 352);
			tabOutput.TabPages.AddRange (new TabPage [] {
				tabOutFile = Page (new TabPage (), "File output", txtFileOut = new TextBox ()),
				tabStream = Page (new TabPage (), "Stream output", txtStreamOut = new TextBox ()),
				tabBuffer = Page (new TabPage (), "Buffer output", txtBufferOut = new TextBox ()),
				tabStdOut = Page (new TabPage (), "Standard output", txtStandardOut = new TextBox ()),
				tabStdErr = Page (new TabPage (), "Standard error", txtStandardErr = new TextBox ()) });

			pictureBox1 = Place (new PictureBox (), "", 8, 662, 28, 28);
			pictureBox1.BorderStyle = BorderStyle.FixedSingle;
			btnTest = Place (new Button (), "Test", 806, 662, 80, 28);
			btnClose = Place (new Button (), "Close", 894, 662, 80, 28);

			btnTest.Click += new EventHandler (btnTest_Click);
			btnClose.Click += new EventHandler (btnClose_Click);
			btnBrowseInputFile.Click += new EventHandler (btnBrowseInputFile_Click);
			btnBrowseOutputFile.Click += new EventHandler (btnBrowseOutputFile_Click);
			btnBrowseLog.Click += new EventHandler (btnBrowseLog_Click);
			btnBrowseSequence.Click += new EventHandler (btnBrowseSequence_Click);
			btnBrowseApp.Click += new EventHandler (btnBrowseApp_Click);
			btnBrowseOutput.Click += new EventHandler (btnBrowseOutput_Click);
			btnBrowseRFBspec.Click += new EventHandler (btnBrowseRFBspec_Click);
			radioFileInput.CheckedChanged += new EventHandler (radioFileInput_CheckedChanged);
			radioBufferInput.CheckedChanged += new EventHandler (radioBufferInput_CheckedChanged);
			Load += new EventHandler (FormMain_Load);

			Text = "Analyzer Proxy Test";
			ClientSize = new Size (984, 700);
			Controls.AddRange (new Control [] {
				groupBox1, groupBox2, groupBox3, groupBox5, groupBox4, tabOutput, pictureBox1, btnTest, btnClose });
		}

		static T Place<T> (T control, string text, int x, int y, int width, int height) where T : Control
		{
			control.Text = text;
			control.Bounds = new Rectangle (x, y, width, height);
			return control;
		}

		/// <summary>
		/// A labelled path box with its browse button, on one row of a group box.
		/// </summary>
		static void Row (GroupBox box, int y, Label label, string text, TextBox path, Button browse)
		{
			box.Controls.AddRange (new Control [] {
				Place (label, text, 10, y + 3, 88, 20),
				Place (path, "", 100, y, 300, 20),
				Place (browse, "Browse...", 406, y - 1, 66, 22) });
		}

		/// <summary>
		/// Makes a box multi-line, read-only and scrolling, for results.
		/// </summary>
		static TextBox Result (TextBox box)
		{
			box.Multiline = true;
			box.ReadOnly = true;
			box.ScrollBars = ScrollBars.Vertical;
			return box;
		}

		static TabPage Page (TabPage page, string text, TextBox box)
		{
			page.Text = text;
			Result (box).Dock = DockStyle.Fill;
			page.Controls.Add (box);
			return page;
		}
	}
}
