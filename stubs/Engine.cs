// Stand-in for the analyzer engine's managed proxy (VTRun, NLP, CG, Concept, RUG).
// The engine is a native program that is not to be had here. This stand-in reads the
// analyzer's passes from the sequence file, names each pass on standard output and
// tokenizes the input: runs of letters or digits, and each other non-blank character.
// Rule generation and the passes' own work are the engine's and are not rebuilt.
namespace VisualText
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;

	public class VTRun
	{
		string logFile;
		string specFolder;

		public VTRun (string logFile, string specFolder, bool silent)
		{
			this.logFile = logFile;
			this.specFolder = specFolder;
		}

		public bool IsNull
		{
			get { return !Directory.Exists (specFolder); }
		}

		public string ApiSummary
		{
			get { return "Stand-in analyzer engine\r\nLog file: " + logFile + "\r\nSpec folder: " + specFolder; }
		}

		public NLP MakeNLP (string appFolder, string name, bool develop, bool silent, bool compiled)
		{
			return new NLP (logFile, appFolder);
		}

		public CG MakeCG (string appFolder, bool compiled, NLP nlp)
		{
			return new CG (nlp);
		}

		public void Dispose ()
		{
		}
	}

	public class NLP
	{
		string logFile;
		string appFolder;
		List<string> passes;

		internal NLP (string logFile, string appFolder)
		{
			this.logFile = logFile;
			this.appFolder = appFolder;
		}

		public bool IsNull
		{
			get { return !Directory.Exists (appFolder); }
		}

		/// <summary>
		/// Reads the passes, one name a non-blank line. False when the file can't be read or names none.
		/// </summary>
		public bool MakeAnalyzer (string seqFile, string appFolder, bool develop, bool silent, string outFolder, bool compile, bool compiled, bool fromKB)
		{
			List<string> names = new List<string> ();
			try
			{
				foreach (string line in File.ReadAllLines (seqFile))
				{
					string name = line.Trim ();
					if (name.Length > 0)
						names.Add (name);
				}
			}
			catch (Exception)
			{
				return false;
			}
			if (names.Count == 0)
				return false;
			passes = names;
			return true;
		}

		/// <summary>
		/// Analyzes inBuffer, or the contents of inFile when inBuffer is null.
		/// </summary>
		public void Analyze (string inBuffer, string inFile, string outFile, string appFolder, string outFolder, string datum,
			bool logFiles, bool silent, bool compiled, out string outStream, out string outBuffer, ulong outSize)
		{
			if (passes == null)
				throw new InvalidOperationException ("No analyzer has been made.");
			string text = inBuffer != null ? inBuffer : File.ReadAllText (inFile);
			foreach (string pass in passes)
				Console.WriteLine ("Pass: " + pass);

			StringBuilder output = new StringBuilder ();
			MatchCollection tokens = Regex.Matches (text, @"[\p{L}\p{N}]+|\S");
			foreach (Match token in tokens)
				output.Append (token.Value + "\r\n");
			outStream = output.ToString ();

			Directory.CreateDirectory (outFolder);
			File.WriteAllText (Path.Combine (outFolder, outFile), outStream);
			outBuffer = outStream.Length > (long) outSize ? outStream.Substring (0, (int) outSize) : outStream;
			File.AppendAllText (logFile, String.Format ("Analyzed {0}: {1} tokens{2}",
				inBuffer != null ? "input buffer" : inFile, tokens.Count, Environment.NewLine));
		}

		public void Dispose ()
		{
		}
	}

	/// <summary>
	/// An in-memory knowledge base holding a root concept.
	/// </summary>
	public class CG
	{
		NLP nlp;
		Concept root = new Concept (true);

		internal CG (NLP nlp)
		{
			this.nlp = nlp;
		}

		public bool IsNull
		{
			get { return nlp == null; }
		}

		public Concept FindConceptRoot ()
		{
			return root;
		}

		public Concept FindConcept (Concept parent, string name)
		{
			Concept child;
			if (parent.IsAllocated && parent.children.TryGetValue (name, out child))
				return child;
			return new Concept (false);
		}

		public Concept MakeConcept (Concept parent, string name)
		{
			return parent.children [name] = new Concept (true);
		}

		public void Dispose ()
		{
		}
	}

	public class Concept
	{
		internal Dictionary<string, Concept> children;

		internal Concept (bool allocated)
		{
			if (allocated)
				children = new Dictionary<string, Concept> ();
		}

		public bool IsNull
		{
			get { return children == null; }
		}

		public bool IsAllocated
		{
			get { return children != null; }
		}
	}

	public class RUG
	{
		Concept grammar;

		public static void Init (Concept grammar, CG cg)
		{
			if (grammar.IsNull)
				throw new ArgumentException ("The grammar concept stands for nothing.");
		}

		public RUG (Concept grammar, NLP nlp, string appFolder, CG cg)
		{
			this.grammar = grammar;
		}

		public bool Generate (bool a, bool b)
		{
			return grammar.IsAllocated;
		}

		public void Dispose ()
		{
		}
	}
}
