using System.Drawing;
using DevExpress.XtraEditors;
using ScintillaNET;
using System;

namespace DORLATIX.Controls.DevX
{
	partial class PythonEditorControl : XtraUserControl
	{
		public readonly Scintilla TextArea;
		int maxLineNumberCharLength;

		public PythonEditorControl()
		{
			InitializeComponent();

			// INITIAL VIEW CONFIG
			TextArea = new Scintilla();
			Controls.Add(TextArea);
			TextArea.WrapMode = WrapMode.None;
			TextArea.IndentationGuides = IndentView.LookBoth;
			TextArea.UseTabs = true;
			TextArea.Dock = System.Windows.Forms.DockStyle.Fill;

			// STYLING
			TextArea.Styles[ScintillaNET.Style.Python.Identifier].ForeColor = Color.Black;
			TextArea.Styles[ScintillaNET.Style.Python.CommentBlock].ForeColor = Color.FromArgb(0, 128, 0);
			TextArea.Styles[ScintillaNET.Style.Python.CommentLine].ForeColor = Color.FromArgb(0, 128, 0);
			TextArea.Styles[ScintillaNET.Style.Python.Number].ForeColor = Color.FromArgb(255, 0, 0);
			TextArea.Styles[ScintillaNET.Style.Python.String].ForeColor = Color.FromArgb(128, 128, 128);
			TextArea.Styles[ScintillaNET.Style.Python.Character].ForeColor = Color.FromArgb(128, 128, 128);
			TextArea.Styles[ScintillaNET.Style.Python.Operator].ForeColor = Color.FromArgb(0, 0, 128);
			TextArea.Styles[ScintillaNET.Style.Python.Word].ForeColor = Color.FromArgb(0, 0, 255);
			TextArea.Styles[ScintillaNET.Style.Python.Word2].ForeColor = Color.FromArgb(0, 0, 255);
			TextArea.Styles[ScintillaNET.Style.Python.ClassName].ForeColor = Color.FromArgb(0, 0, 0);
			TextArea.Styles[ScintillaNET.Style.Python.DefName].ForeColor = Color.FromArgb(255, 0, 255);
			TextArea.Styles[ScintillaNET.Style.Default].Font = "Courier New";
			TextArea.Styles[ScintillaNET.Style.Default].Size = 10;

			TextArea.FontQuality = FontQuality.LcdOptimized;
			TextArea.Lexer = ScintillaNET.Lexer.Python;
			TextArea.SetKeywords(0, "False None True and as assert break class continue def del elif else except finally for from global if import in is lambda nonlocal not or pass raise return try while with yield");
			TextArea.SetKeywords(1, "tunelab context channels lab self");

			TextArea.TextChanged += new EventHandler(TextArea_TextChanged);

			TextArea.Margins[0].Width = 16;
			TextArea.Margins[1].Width = 3;
		}

		/// <summary>
		/// Get or Sets the text being edited. 
		/// </summary>
		public string EditText
		{
			get
			{
				return TextArea.Text;
			}

			set
			{
				TextArea.Text = value;
			}
		}

		private void TextArea_TextChanged(object sender, EventArgs e)
		{
			// Did the number of characters in the line number display change?
			// i.e. nnn VS nn, or nnnn VS nn, etc...
			int maxLineNumberCharLength = TextArea.Lines.Count.ToString().Length;
			if (maxLineNumberCharLength == this.maxLineNumberCharLength)
			{
				return;
			}

			// Calculate the width required to display the last line number
			// and include some padding for good measure.
			const int padding = 2;
			TextArea.Margins[0].Width = TextArea.TextWidth(Style.LineNumber, new string('9', maxLineNumberCharLength + 1)) + padding;
			this.maxLineNumberCharLength = maxLineNumberCharLength;
		}

		public static Color IntToColor(int rgb)
		{
			return Color.FromArgb(255, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PythonEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "PythonEditorControl";
			this.Size = new System.Drawing.Size(1060, 649);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
