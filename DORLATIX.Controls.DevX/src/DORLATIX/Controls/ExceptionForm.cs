/*
 * Shows an exception in a modal dialog. The static Show methods log the exception, fill the
 * message and detail labels, store the exception on the form and open it. When the form first
 * appears, ShowException rebuilds the tab control with one page per exception in the
 * inner-exception chain. Each page holds the exception's message and stack trace in read-only memo
 * editors.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DORLATIX.Diagnostics;
using DORLATIX.Localization;

namespace DORLATIX.Controls
{
	internal partial class ExceptionForm : XtraForm
	{
		public ExceptionForm()
		{
			this.InitializeComponent();
			// Must follow InitializeComponent, because it sets captions on controls that method
			// creates.
			this.LocalizeComponent();
			this.popupContainerEdit1.Visible = true;
		}

		private void LocalizeComponent()
		{
			this.Autolocalize(true);
			this.barEditItem2.Caption = "Details".Localize(true);
			this.barEditItem1.Caption = "Details".Localize(true);
			ToolTip toolTip = new ToolTip();
			toolTip.ToolTipTitle = "SendReport".Localize(true);
			// The edit value is only a localized caption; the editor's popup is the panel holding
			// the exception tab pages.
			this.popupContainerEdit1.EditValue = "DebugDetails".Localize(true);
			this.labelControlMessage.Text = "[" + "Message".Localize(true) + "]";
		}

		private void ShowException()
		{
			// Removes the designer's placeholder pages. If Exception is null the loop adds nothing
			// and no page is selected.
			this.xtraTabControlException.TabPages.Clear();
			Exception ex = this.Exception;
			while (ex != null)
			{
				this.AddExceptionTabPage(ex.GetType().ToString(), ex);
				ReflectionTypeLoadException typeLoadException;
				// Loader exceptions are added right after the page of the exception that carries
				// them, with null entries skipped. For A wrapping B, where B carries loader errors
				// L1 and L2, the pages are A, B, L1, L2.
				if ((typeLoadException = (ex as ReflectionTypeLoadException)) != null && typeLoadException.LoaderExceptions != null)
				{
					foreach (Exception loaderException in from item in typeLoadException.LoaderExceptions
					where item != null
					select item)
					{
						this.AddExceptionTabPage(loaderException.GetType().ToString(), loaderException);
					}
				}
				ex = ex.InnerException;
			}
			if (this.xtraTabControlException.TabPages.Count > 0)
			{
				this.xtraTabControlException.SelectedTabPageIndex = 0;
			}
		}

		private void AddExceptionTabPage(string name, Exception exception)
		{
			// The BringToFront calls set the docking order, so top to bottom the page shows the
			// label, the message memo, the stack-trace label, and then the stack-trace memo
			// filling the remaining space.
			XtraTabPage xtraTabPage = new XtraTabPage();
			xtraTabPage.Text = name;
			LabelControl labelControl = new LabelControl();
			labelControl.AutoSizeMode = LabelAutoSizeMode.None;
			labelControl.Parent = xtraTabPage;
			labelControl.Dock = DockStyle.Top;
			labelControl.Padding = new Padding(5);
			labelControl.Text = "Details".Localize(true);
			MemoEdit memoEdit = new MemoEdit();
			memoEdit.Parent = xtraTabPage;
			memoEdit.Margin = new Padding(5);
			memoEdit.Dock = DockStyle.Top;
			memoEdit.Height = 125;
			memoEdit.Text = exception.Message;
			memoEdit.Properties.ReadOnly = true;
			memoEdit.Properties.WordWrap = false;
			memoEdit.BringToFront();
			LabelControl labelControl2 = new LabelControl();
			labelControl2.AutoSizeMode = LabelAutoSizeMode.None;
			labelControl2.Parent = xtraTabPage;
			labelControl2.Dock = DockStyle.Top;
			labelControl2.Padding = new Padding(5);
			labelControl2.BringToFront();
			labelControl2.Text = "StackTrace".Localize(true) + ":";
			MemoEdit memoEdit2 = new MemoEdit();
			memoEdit2.Parent = xtraTabPage;
			memoEdit2.Margin = new Padding(5);
			memoEdit2.Dock = DockStyle.Fill;
			memoEdit2.Height = 125;
			memoEdit2.Text = exception.StackTrace;
			memoEdit2.Properties.ReadOnly = true;
			memoEdit2.BringToFront();
			this.xtraTabControlException.TabPages.Add(xtraTabPage);
		}

		public static void Show(IWin32Window owner, string text, string caption, Exception exception)
		{
			// Both the log call and the label text read exception.Message, so exception must not
			// be null.
			Logger.Error(exception.Message, Logger.GetString(exception));
			using (ExceptionForm exceptionForm = new ExceptionForm())
			{
				// The label sizes itself vertically, so the two trailing line breaks add blank
				// space under the message.
				exceptionForm.labelControlMessage.Text = text + "\r\n\r\n";
				exceptionForm.labelControlText.Text = "Details".Localize(true) + " " + exception.Message;
				exceptionForm.Text = caption;
				exceptionForm.Exception = exception;
				// The using block disposes the form once the modal dialog closes.
				exceptionForm.ShowDialog(owner);
			}
		}

		public static void Show(string text, string caption, Exception exception)
		{
			Logger.Error(exception.Message, Logger.GetString(exception));
			using (ExceptionForm exceptionForm = new ExceptionForm())
			{
				exceptionForm.labelControlMessage.Text = text + "\r\n\r\n";
				exceptionForm.labelControlText.Text = "Details".Localize(true) + " " + exception.Message;
				exceptionForm.Text = caption;
				exceptionForm.Exception = exception;
				exceptionForm.ShowDialog();
			}
		}

		private void simpleButtonClose_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void ExceptionForm_Shown(object sender, EventArgs e)
		{
			// Pages are built here rather than in the constructor, because Show assigns Exception
			// only after construction.
			this.ShowException();
			base.TopMost = true;
			base.BringToFront();
		}
	}

	/// <summary>
	/// Public entry point that forwards to the internal ExceptionForm.
	/// </summary>
	public static class ExceptionMessageBox
	{
		public static void Show(string text, string caption, Exception exception)
		{
			ExceptionForm.Show(text, caption, exception);
		}

		public static void Show(IWin32Window owner, string text, string caption, Exception exception)
		{
			ExceptionForm.Show(owner, text, caption, exception);
		}
	}
}
