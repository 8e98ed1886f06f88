namespace VisualText
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;
	using Xunit;

	public class FormMainTests : IDisposable
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// A random name gives each test instance its own folder, so tests don't share files.
		/// </summary>
		string folder = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());
		FormMain form = new FormMain ();

		/// <summary>
		/// Shows the form and points its boxes at a new app folder with a two-pass sequence
		/// file and an input file.
		/// </summary>
		public FormMainTests ()
		{
			string app = Path.Combine (folder, "minanalyzer");
			Directory.CreateDirectory (Path.Combine (app, "spec"));
			Directory.CreateDirectory (Path.Combine (folder, "rfbspec"));
			// The blank line is skipped when passes are read, which leaves two passes: tokenize
			// and lines.
			File.WriteAllText (Path.Combine (app, "spec", "analyzer.seq"), "tokenize\n\nlines\n");
			File.WriteAllText (Path.Combine (app, "input.txt"), "Hello, world: 42.");
			// Showing the form raises its Load event, and the paths below are set after that.
			form.Show ();
			Box ("txtLogFile").Text = Path.Combine (folder, "test.log");
			Box ("txtRFBspecFolder").Text = Path.Combine (folder, "rfbspec");
			Box ("txtAppFolder").Text = app;
			Box ("txtSequenceFile").Text = Path.Combine (app, "spec", "analyzer.seq");
			Box ("txtInputFile").Text = Path.Combine (app, "input.txt");
			Box ("txtOutFolder").Text = Path.Combine (app, "output");
		}

		public void Dispose ()
		{
			form.Dispose ();
			Directory.Delete (folder, true);
		}

		T Field<T> (string name)
		{
			return (T) typeof (FormMain).GetField (name, Private).GetValue (form);
		}

		TextBox Box (string name)
		{
			return Field<TextBox> (name);
		}

		void RunTest ()
		{
			Field<Button> ("btnTest").PerformClick ();
		}

		[Fact]
		public void TestOnFileInputFillsEveryResult ()
		{
			RunTest ();
			// "Hello, world: 42." splits into runs of letters or digits plus each other non-blank
			// character, giving six tokens, each ended by CR LF.
			string tokens = "Hello\r\n,\r\nworld\r\n:\r\n42\r\n.\r\n";
			Assert.Equal ("Test completed with no errors", Box ("txtError").Text);
			Assert.Contains ("Stand-in analyzer engine", Box ("txtInfo").Text);
			Assert.Equal (tokens, Box ("txtFileOut").Text);
			Assert.Equal (tokens, Box ("txtStreamOut").Text);
			Assert.Equal (tokens, Box ("txtBufferOut").Text);
			// Line ends are turned into LF before comparing, so either newline form from standard
			// output matches.
			Assert.Equal ("Pass: tokenize\nPass: lines\n", Box ("txtStandardOut").Text.Replace ("\r\n", "\n"));
			Assert.Contains ("6 tokens", File.ReadAllText (Box ("txtLogFile").Text));
		}

		[Fact]
		public void TestOnBufferInputUsesTheBuffer ()
		{
			Field<RadioButton> ("radioBufferInput").Checked = true;
			Assert.False (Box ("txtInputFile").Enabled);
			Assert.False (Field<Button> ("btnBrowseInputFile").Enabled);
			Assert.True (Box ("txtInputBuffer").Enabled);
			Box ("txtInputBuffer").Text = "Two words";
			RunTest ();
			Assert.Equal ("Test completed with no errors", Box ("txtError").Text);
			Assert.Equal ("Two\r\nwords\r\n", Box ("txtBufferOut").Text);
		}

		[Fact]
		public void FailingStepsAreReported ()
		{
			// A missing sequence file makes MakeAnalyzer return false, and a missing app folder
			// makes the NLP report IsNull.
			Box ("txtSequenceFile").Text = Path.Combine (folder, "missing.seq");
			RunTest ();
			Assert.Equal ("Could not make analyzer.  ", Box ("txtError").Text);
			Box ("txtAppFolder").Text = Path.Combine (folder, "missing");
			RunTest ();
			Assert.Equal ("Null NLP or CG object.  ", Box ("txtError").Text);
		}

		[Fact]
		public void CloseClosesTheWindow ()
		{
			Field<Button> ("btnClose").PerformClick ();
			Assert.True (form.IsDisposed);
		}

		[Fact]
		public void CleanAndBuildMessage ()
		{
			Func<string, string> clean = s => (string) typeof (FormMain).GetMethod ("Clean", Private).Invoke (form, new object [] { s });
			// A lone LF, a lone CR and an LF CR pair each become one CR LF, while an existing CR
			// LF stays as it is.
			Assert.Equal ("a\r\nb\r\nc\r\nd\r\ne", clean ("a\nb\rc\r\nd\n\re"));
			Assert.Equal ("a\r\n\r\nb", clean ("a\r\n\r\nb"));
			// The text is cut at the first NUL character.
			Assert.Equal ("ab", clean ("ab\0\0cd"));
			Exception chain = new Exception ("outer", new Exception ("", new Exception ("inner")));
			// Each message in the chain is followed by two spaces, and the empty middle message
			// adds nothing.
			Assert.Equal ("outer  inner  ", typeof (FormMain).GetMethod ("BuildMessage", Private).Invoke (form, new object [] { chain }));
		}
	}
}
