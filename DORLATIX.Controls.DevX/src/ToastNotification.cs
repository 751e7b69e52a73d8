/*
 * Shows a borderless, non-activating popup message beside or over a parent control. The popup
 * fades in, stays for a set time, and then fades out. A static ShowMessage call builds the form,
 * sets Message and ShowLength, and positions it through GetLocation. GetLocation shows the form,
 * which runs OnLoad and sizes it. After that, one 50 ms timer drives the fade, the time-out,
 * keeping the popup on screen, and hiding it while its form is unfocused. ShowProgress and
 * EndProgress reuse one progress toast per parent, kept in a static dictionary. They turn off the
 * time-out while progress runs.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Collections.Generic;

using DevExpress.XtraEditors;
using DevExpress.Utils;
using DORLATIX.Utils;

namespace DORLATIX.Controls.DevX {
	public class ToastNotification : XtraForm {


		Timer fadeTimer;
		SimpleButton closeButton;
		LabelControl messageLabel;
		/// <summary>
		/// Opacity at which fading in stops and the display time-out begins to count.
		/// </summary>
		const float MAX_OPACITY = .75f;

		public const int SHOW_LONG = 5000;
		public const int SHOW_MEDIUM = 3000;
		public const int SHOW_SHORT = 2000;
		public const int SHOW_REALLY_SHORT = 1000;
		/// <summary>
		/// A ShowLength of 0 keeps the close button visible and turns off the automatic time-out.
		/// </summary>
		public const int SHOW_UNTIL_CLOSE = 0;

		/// <summary>
		/// While true, the timer never times the toast out, and painting sizes the form to the
		/// progress bar.
		/// </summary>
		private bool IsProgress { get; set; }
		private ProgressBar progressBar1;//used for show progress.
		private Control ToastParent { get; set; }
		private DisplayPosition Position { get; set; }
		Form parentForm;
		Pen forecolorPen;
		/// <summary>
		/// Reset on every fade-in tick, so ShowLength is counted from the tick that reaches
		/// MAX_OPACITY.
		/// </summary>
		DateTime showStartTime;
		/// <summary>
		/// Counts timer ticks while ToastParent is null; after 21 such ticks the timer is stopped.
		/// </summary>
		int uselessTimerTicks;
		double opacityIncrement = .1;

		/// <summary>
		/// Holds at most one progress toast per parent control. An entry is added by ShowProgress
		/// and removed by EndProgress, so the next ShowProgress after an end creates a new toast.
		/// </summary>
		static Dictionary<Control, ToastNotification> ProgressToasts = new Dictionary<Control, ToastNotification>();

		struct Win32Point
		{
			public int x;
			public int y;
		};
		[DllImport("user32.dll")]
		static extern IntPtr WindowFromPoint(ToastNotification.Win32Point point);

		private ToastNotification(Control parent, DisplayPosition pos,bool isProgress = false) {
			InitializeComponent();

			ToastParent = parent;
			this.Position = pos;
			
			closeButton.Text = "Ok";

			// The toast follows this form when it moves. It also hides itself while neither this
			// form nor the toast has focus.
			parentForm = parent.FindForm();

			if(parentForm != null)
			{
				parentForm.LocationChanged += new EventHandler(parentForm_LocationChanged);
				parentForm.FormClosing += new FormClosingEventHandler(parentForm_FormClosing);
			}

			IsProgress = isProgress;

			if(IsProgress)
			{
				progressBar1.Visible = true;
			}
		}

		private void parentForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			parentForm.LocationChanged -= new EventHandler(parentForm_LocationChanged);
		}

		/// <summary>
		/// Re-runs GetLocation so a visible toast keeps its place relative to ToastParent when the
		/// window moves.
		/// </summary>
		private void parentForm_LocationChanged(object sender, EventArgs e)
		{
			if(Visible)
			{
				Location = GetLocation(ToastParent, Position);
			}
		}

		/// <summary>
		/// Runs when GetLocation first shows the form, so ShowLength must already be set. The form
		/// starts fully transparent and the timer fades it in.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.Opacity = 0f;

			if(ShowLength != SHOW_UNTIL_CLOSE) {
				closeButton.Visible = false;
			}

			FormBorderStyle = FormBorderStyle.None;

			isDisplaying = true;
			
			messageLabel.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			messageLabel.PerformLayout();
			// Makes the label 20 px narrower than the form, and then grows the form to fit the
			// wrapped text plus any visible progress bar or button.
			messageLabel.Width = Width - 20;

			Height = messageLabel.Height + 20;

			if(progressBar1.Visible)
			{
				Height += progressBar1.Height;
			}

			if(closeButton.Visible)
			{
				Height += closeButton.Height;
			}
		}

		/// <summary>
		/// Sizes the form again on every paint and then draws a one-pixel border in ForeColor. This
		/// lets EndProgress shrink the toast just by calling Invalidate.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
			base.OnPaintBackground(e);

			if(forecolorPen == null) {
				forecolorPen = new Pen(ForeColor);
			}

			if(IsProgress)
			{
				Point newLocation = progressBar1.Location;
				// Places the progress bar 10 px below the message, since the message height
				// changes with its text.
				newLocation.Y = messageLabel.Bottom + 10;
				progressBar1.Location = newLocation;
				Height = progressBar1.Bottom + 10;
			}
			else if(ShowLength == SHOW_UNTIL_CLOSE) {
				Height = closeButton.Bottom + 10;
			}
			else {
				Height = messageLabel.Bottom+10;
			}
			
			e.Graphics.DrawRectangle(forecolorPen, new Rectangle(0, 0, Width - 1, Height - 1));
		}
		bool isDisplaying = true;
		/// <summary>
		/// Only clears the flag. The timer then lowers the opacity on each tick and closes the form
		/// once it reaches 0.
		/// </summary>
		public void FadeOut() {
			isDisplaying = false;
		}

		public int ShowLength { get; set; }
		public string Message {
			get {
				return messageLabel.Text;
			}
			set {
				messageLabel.Text = value;
				// Lays the label out again so its vertical auto-size height matches the new text
				// before the form is sized.
				messageLabel.PerformLayout();
			}
		}

		#region "designer stuff"

		void InitializeComponent() {
			this.fadeTimer = new System.Windows.Forms.Timer();
			this.closeButton = new DevExpress.XtraEditors.SimpleButton();
			this.messageLabel = new DevExpress.XtraEditors.LabelControl();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();

			this.fadeTimer.Enabled = true;
			this.fadeTimer.Interval = 50;
			this.fadeTimer.Tick += new System.EventHandler(this.fadeTimer_Tick);

			this.closeButton.Location = new System.Drawing.Point(13, 130);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(259, 23);
			this.closeButton.TabIndex = 0;
			this.closeButton.Text = "Ok";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);

			this.messageLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.messageLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.messageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.messageLabel.Location = new System.Drawing.Point(13, 13);
			this.messageLabel.MaximumSize = new System.Drawing.Size(275, 0);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(75,0);
			this.messageLabel.TabIndex = 1;

			// 
			// progressBar1
			// 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Location = new System.Drawing.Point(13, 19);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(259, 23);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar1.TabIndex = 2;
			this.progressBar1.Visible = false;

			this.ClientSize = new System.Drawing.Size(284, 165);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(closeButton);
			this.Name = "ToastNotification";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs every 50 ms from construction onward and does all timed work for the toast.
		/// </summary>
		private void fadeTimer_Tick(object sender, EventArgs e) {
			if(parentForm != null)
			{
				// Hides the toast whenever the application is not focused, without closing it.
				Visible = parentForm.ContainsFocus || ContainsFocus;
			}

			if(ToastParent != null)
			{
				if(!ToastParent.IsDisposed) {
					// Make sure this notification doesn't go off the edge of the screen.
					var workingArea = Screen.FromControl(this).WorkingArea;
					var loc = Location;

					if(loc.X < workingArea.X)
						loc.X = workingArea.X;
					// Worked example with a working area at X 0 and width 1920, and a toast 284
					// wide at X 1800. The right edge would be 2084, so X becomes 1920 - 304 =
					// 1616, which leaves a 20 px gap.
					if(loc.X + Width > workingArea.X + workingArea.Width)
						loc.X = workingArea.X + workingArea.Width - (Width + 20);

					if(loc.Y < workingArea.Y)
						loc.Y = workingArea.Y;
					if(loc.Y + Height > workingArea.Y + workingArea.Height)
						loc.Y = workingArea.Y + workingArea.Height - (Height + 20);

					Location = loc;

					if(isDisplaying) {
						if(Opacity < MAX_OPACITY) {
							Opacity += opacityIncrement;
							// Fading in takes several ticks of 0.1 each.
							showStartTime = DateTime.Now;
						}
						else if(ShowLength != 0 && !IsProgress) {
							// Worked example with ShowLength 3000. The fade-out starts on the
							// first tick at least 3000 ms after the toast reached full opacity.
							if((DateTime.Now - showStartTime).TotalMilliseconds >= ShowLength) {
								FadeOut();
							}
						}
					}
					else {
						if(Opacity > 0)
							Opacity -= opacityIncrement;
						else {
							fadeTimer.Enabled = false;
							// Stops the timer and then closes the form. It also drops both
							// handlers on the parent form.
							Close();
							
							if(parentForm != null)
							{
								parentForm.FormClosing -= new FormClosingEventHandler(parentForm_FormClosing);
								parentForm.LocationChanged -= new EventHandler(parentForm_LocationChanged);
							}
						}
					}
				}
				else
				{
					fadeTimer.Enabled = false;
				}
			}
			else
			{
				uselessTimerTicks++;

				if(uselessTimerTicks > 20)
				{
					fadeTimer.Enabled = false;
				}
			}
		}

		private void closeButton_Click(object sender, EventArgs e) {
			FadeOut();
		}

		#endregion

		/// <summary>
		/// Asks Win32 WindowFromPoint which window is at the screen point one pixel right of and
		/// below (x, y). The method returns true only when that window's handle equals parent.
		/// </summary>
		public static bool IsParentReallyVisible(int x, int y, IntPtr parent)
		{
			Win32Point p;
			p.x = x + 1;
			p.y = y + 1;

			IntPtr wnd = WindowFromPoint(p);

			bool collides = false;

			if(parent.Equals(wnd))
			{
				collides = true;
			}
			else
			{
				collides =  false;
			}
			return collides;
		}

		/// <summary>
		/// Show a progress indication.
		/// </summary>
		/// <param name="msg">Message to show.</param>
		/// <param name="parent">parent control</param>
		/// <param name="progress">progress, a int value between 0 and 100; values outside this range are clamped.</param>
		public static void ShowProgress(string msg, Control parent, int progress = 0, bool indeterminate = true)
		{
			// Clamps the value to the 0 to 100 range before it is used for ProgressBar.Value.
			if(progress < 0)
			{
				progress = 0;
			}
			else if(progress > 100)
			{
				progress = 100;
			}

			if(parent != null && !parent.IsDisposed)
			{
				// When Antifreeze reports that a thread switch is needed, the whole call runs
				// again through Invoke_Blocking and this call returns.
				if(Antifreeze.InvokeRequired)
				{
					Antifreeze.Invoke_Blocking(delegate {
						ShowProgress(msg, parent, progress, indeterminate);
					});
					return;
				}

				ToastNotification existedToast;
				if(!ProgressToasts.TryGetValue(parent, out existedToast))
				{
					// When the parent's handle does not exist yet, ShowMessage returns null.
					// Nothing is then stored and nothing is updated.
					existedToast = ToastNotification.ShowMessage(msg, ToastNotification.SHOW_SHORT, parent, DisplayPosition.IN_CENTER, true);

					if(existedToast != null)
					{
						ProgressToasts.Add(parent, existedToast);
					}
				}

				if(existedToast != null)
				{
					// In indeterminate mode the progress argument is ignored, and the style
					// switches to Marquee only once. Determinate calls switch the style back to
					// Continuous and set the value.
					if(indeterminate && existedToast.progressBar1.Style != ProgressBarStyle.Marquee)
					{
						existedToast.progressBar1.Style = ProgressBarStyle.Marquee;
					}
					else if(!indeterminate)
					{
						existedToast.progressBar1.Style = ProgressBarStyle.Continuous;
						existedToast.progressBar1.Value = progress;
					}

					existedToast.messageLabel.Text = msg;
				}
			}
		}

		/// <summary>
		/// End up the progress, let the popup fade out after showing the final message.
		/// </summary>
		/// <param name="parent">the control used to show the popup before</param>
		/// <param name="endMsg">the message to show when end, if not empty, the show time restarts so the message is shown for the full show length</param>
		public static void EndProgress(Control parent, string endMsg = "")
		{

			if(parent != null && !parent.IsDisposed)
			{
				if(Antifreeze.InvokeRequired)
				{
					Antifreeze.Invoke_Blocking(delegate {
						EndProgress(parent, endMsg);
					});
					return;
				}

				ToastNotification existedToast;
				if(ProgressToasts.TryGetValue(parent, out existedToast))
				{
					// Clearing IsProgress brings back the SHOW_SHORT time-out. The repaint from
					// Invalidate shrinks the toast to the message alone.
					existedToast.IsProgress = false;
					existedToast.messageLabel.Text = endMsg;

					if(!string.IsNullOrEmpty(endMsg))
					{
						// With an empty endMsg the clock is not reset, so a toast that has already
						// shown for longer than ShowLength starts fading on the next tick.
						existedToast.showStartTime = DateTime.Now;
					}

					existedToast.Invalidate();

					ProgressToasts.Remove(parent);
				}
			}
		}

		public static void ShowCenter(string msg, Control parent, int showlen = SHOW_REALLY_SHORT)
		{
			ShowMessage(msg, showlen,parent, DisplayPosition.IN_CENTER);
		}

		/// <summary>
		/// Returns the toast's top-left corner in screen coordinates. It shows the form first,
		/// owned by the parent, so OnLoad has set Height before it is used.
		/// </summary>
		private Point GetLocation(Control parent, DisplayPosition pos) {
			var screen = Screen.FromControl(parent);
			Point ssParent = parent.PointToScreen(new System.Drawing.Point(0, 0));
			Point loc = ssParent;

			// Worked example for IN_CENTER with a parent at screen point (100,200) of size 600x400
			// and a toast of 284x60. Y becomes 200 + (200 - 30) = 370, and X becomes 100 + (300 -
			// 142) = 258.
			if(!Visible) {
				this.Show(parent);
			}

			// The OUT_ cases place the toast outside the parent, either below it or above it. Any
			// position value not listed here returns the parent's top-left corner.
			switch(pos) {
				case DisplayPosition.OUT_BOTTOM_LEFT:
					
					loc.Y += parent.Height;
					loc.X = ssParent.X;
					break;
				case DisplayPosition.IN_BOTTOM_LEFT:
					loc.Y += parent.Height - Height;
					loc.X = ssParent.X;
					break;
				case DisplayPosition.IN_TOP_LEFT:
					loc.Y = ssParent.Y;
					loc.X = ssParent.X;
					break;
				case DisplayPosition.IN_TOP_RIGHT:
					loc.X = ssParent.X + parent.Width - Width;
					loc.Y = ssParent.Y;
					break;
				case DisplayPosition.OUT_TOP_LEFT:
					
					loc.Y = ssParent.Y - Height;
					loc.X = ssParent.X;
					break;
				case DisplayPosition.IN_CENTER:
					loc.Y = ssParent.Y + (parent.Height / 2 - Height / 2);
					loc.X = ssParent.X + (parent.Width / 2 - Width / 2);
					break;
				case DisplayPosition.IN_BOTTOM_RIGHT:
					loc.Y += parent.Height - Height;
					loc.X = ssParent.X + parent.Width - Width;
					break;
			}
			return loc;
		}

		/// <summary>
		/// Returns null and shows nothing when the parent's handle has not been created. ShowLength
		/// is set before GetLocation because showing the form runs OnLoad, which reads ShowLength.
		/// </summary>
		public static ToastNotification ShowMessage(string msg, int showlen, Control parent, DisplayPosition pos,bool isProgress = false) {
			ToastNotification result = null;
			if(parent.IsHandleCreated)
			{
				if(Antifreeze.InvokeRequired)
				{
					Antifreeze.Invoke_Blocking(delegate {
						result = ShowMessage(msg, showlen, parent, pos, isProgress);
					});
				}
				else
				{
					result = new ToastNotification(parent, pos,isProgress);
					result.Message = msg;
					result.ShowLength = showlen;
					result.Location = result.GetLocation(parent, pos);
				}
			}

			return result;
		}

		/// <summary>
		/// The toast is shown without taking focus away from the control the user is working in.
		/// </summary>
		protected override bool ShowWithoutActivation
		{
			get
			{
				return true;
			}
		}
	}
}
