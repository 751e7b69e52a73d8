/*
 * Wraps a DevExpress vertical scroll bar behind the grid's IGridScroller interface, the vertical
 * twin of DevXHScroller. The constructor creates the bar and puts it on the parent control. Every
 * property forwards to it, and Scroll fires from this wrapper with empty arguments whenever the
 * bar scrolls.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace DORLATIX.Controls.DevX.Grids.Scrolling
{
    public class DevXVScroller : DORLATIX.Controls.Grids.Scrolling.IGridScroller, IDisposable
    {
        #region Member variables

        private bool disposed;
        /// <summary>
        /// Created and owned by this wrapper; Dispose releases it.
        /// </summary>
        private DevExpress.XtraEditors.VScrollBar scrollBar;

        #endregion

        #region Constructors

        public DevXVScroller(Control parent)
        {
            scrollBar = new DevExpress.XtraEditors.VScrollBar();
            scrollBar.Parent = parent;
            // The handler forwards every scroll notification, whatever its ScrollEventArgs type,
            // as a plain Scroll event.
            scrollBar.Scroll += scrollBar_Scroll;
        }

        #endregion

        #region Destructors

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing. The bar is released only on the
        /// disposing path, and the other path just marks the object as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                scrollBar.Dispose();
            }

            disposed = true;
        }

        #endregion

        #region Public properties

        public int Maximum
        {
            get { return scrollBar.Maximum; }
            set { scrollBar.Maximum = value; }
        }

        public int Minimum
        {
            get { return scrollBar.Minimum; }
            set { scrollBar.Minimum = value; }
        }

        public int Value
        {
            get { return scrollBar.Value; }
            // Written directly to the bar, which applies its own checks against Minimum and
            // Maximum.
            set { scrollBar.Value = value; }
        }

        public bool Visible
        {
            get { return scrollBar.Visible; }
            set { scrollBar.Visible = value; }
        }

        public int Top
        {
            get { return scrollBar.Top; }
            set { scrollBar.Top = value; }
        }

        public int Left
        {
            get { return scrollBar.Left; }
            set { scrollBar.Left = value; }
        }

        public int Width
        {
            get { return scrollBar.Width; }
            set { scrollBar.Width = value; }
        }

        public int Height
        {
            get { return scrollBar.Height; }
            set { scrollBar.Height = value; }
        }

        public int SmallChange
        {
            get { return scrollBar.SmallChange; }
            set { scrollBar.SmallChange = value; }
        }

        public int LargeChange
        {
            get { return scrollBar.LargeChange; }
            set { scrollBar.LargeChange = value; }
        }

        #endregion

        #region Event handlers

        public event EventHandler Scroll;

        protected virtual void OnScroll()
        {
            // A local copy keeps the null check and the call on the same delegate, even if
            // handlers are removed in between.
            EventHandler localScroll = Scroll;
            if (localScroll != null)
            {
                localScroll(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// The details in e are not passed on; listeners read Value to get the new position.
        /// </summary>
        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            OnScroll();
        }

        #endregion
    }
}
