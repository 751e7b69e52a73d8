/*
 * Drives a ProEssentials 3D surface chart from recorded channel data. The user picks X, Y and Z
 * channels from a popup menu, which opens when they click an axis row of an annotation table. The
 * Y channel's samples are sorted into a grid over X and Z values, and the cell averages are drawn.
 * A table click stores the chosen axis in AxisClicked, PopulateContextMenu builds the menu, and
 * ContextMenuItemClicked assigns the channel and calls ClearGraph then PutChannelsOnGraph.
 * PutChannelsOnGraph picks the file to read, gets headers and averaged data from GetChannelData,
 * sets the contour scale in SetGraphColors and writes the grid through PutDataInGraph.
 * Channel-manager and axis-template events also trigger redraws, and the three channel choices can
 * be saved to or loaded from an XML template checked against an embedded schema.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DORLATIX.Channels;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.Utils;
using Gigasoft.ProEssentials;
using Gigasoft.ProEssentials.Enums;
using Gigasoft.ProEssentials.EventArg;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml.Schema;
using DORLATIX.Localization;

namespace DORLATIX.Controls.Managers.Graph3d
{
    /// <summary> A Graph manager. </summary>
    /// <remarks>
    /// The Graph3dManager puts curve data on a 3D graph
    /// </remarks>
	public class Graph3dManager : IDisposable
	{
        /// <summary>
        /// Guards Dispose(bool) so event unsubscription and disposal of the menu objects run at
        /// most once.
        /// </summary>
        private bool disposed = false;
		private Pe3do graph3D;
		/// <summary>
		/// Which axis row of the annotation table was clicked last. TableAnnotationClicked sets it
		/// and ContextMenuItemClicked reads it, so a menu pick lands on the axis whose row opened
		/// the menu.
		/// </summary>
		private AxisHotSpotClicked AxisClicked;
		/// <summary>
		/// Backing field of UseManualAxes. When true, GetChannelData uses ManualXAxis and
		/// ManualZAxis as grid headers whenever they are non-null, instead of building automatic
		/// ones.
		/// </summary>
		private bool useManualAxes = false;
		/// <summary>
		/// Grid headers for X taken from the axis template manager by ContextMenuItemClicked and
		/// OnAxisTemplateChanged; ManualZAxis below works the same for Z, and both are only read
		/// while UseManualAxes is true.
		/// </summary>
		public float[] ManualXAxis = null;
		public float[] ManualZAxis = null;
		private Timer LiveUpdateTimer = new Timer();
		/// <summary>
		/// Channel menu shown from the annotation table; its links are rebuilt on each opening and
		/// it is hidden by any click on the chart.
		/// </summary>
		public PopupMenu PopupMenuChannels = new PopupMenu();
		/// <summary>
		/// Owner of the bar items in PopupMenuChannels; every BarSubItem and BarButtonItem of the
		/// menu is constructed against it.
		/// </summary>
		private BarManager BarManagerChannels = new BarManager();
        /// <summary>
        /// Grid size per axis when no manual axis is used: ClearGraph draws a 20 by 20 zero grid
        /// and GetAutoAxisData makes 20 evenly spaced headers.
        /// </summary>
        private int AutoNumBreakPoints = 20;

        /// <summary> Event queue for all listeners interested in
        /// CustomFilterChannelData events.</summary>
        public event CustomFilterChannelDataHandler CustomFilterChannelData;

		/// <summary>
		/// The channel picked for each axis. Y supplies the plotted values, while X and Z are read
		/// at each Y sample's time to choose its grid cell. PutChannelsOnGraph draws nothing until
		/// all three are non-null.
		/// </summary>
		public DORLATIX.Channels.ChannelID XChannelID { get; set; }
		public DORLATIX.Channels.ChannelID YChannelID { get; set; }
		public DORLATIX.Channels.ChannelID ZChannelID { get; set; }

		/// <summary>
		/// The setter redraws through PutChannelsOnGraph only when the value actually changes;
		/// assigning the current value again does nothing.
		/// </summary>
		public bool UseManualAxes
		{
			get
			{
				return this.useManualAxes;
			}
			set
			{
				if (this.useManualAxes != value)
				{
					this.useManualAxes = value;
					this.PutChannelsOnGraph();
				}
			}
		}

		/// <summary>
		/// This constructor creates an instance of a class that manages the 3D graph.
		/// </summary>
		/// <param name="g3d">The 3D graph control.</param>
		public Graph3dManager(Pe3do g3d)
		{
			// Chart setup and the subscriptions to chart and ChannelManager events happen only for
			// a non-null chart; the axis template subscription at the end is made either way.
			this.graph3D = g3d;
			if (this.graph3D != null)
			{
				// Lets the user rotate and tilt the view by dragging; the viewing height and
				// rotation below set the starting angle.
				this.graph3D.PeUserInterface.Scrollbar.MouseDraggingX = true;
				this.graph3D.PeUserInterface.Scrollbar.MouseDraggingY = true;
				this.graph3D.PeUserInterface.Scrollbar.ViewingHeight = 45;
				this.graph3D.PeUserInterface.Scrollbar.DegreeOfRotation = 270;
				this.graph3D.PePlot.Option.RotationDetail = RotationDetail.PlottingMethod;
				this.graph3D.PeSpecial.DpiX = 600;
				this.graph3D.PeSpecial.DpiY = 600;
				this.graph3D.PeConfigure.RenderEngine = RenderEngine.Hybrid;
				this.graph3D.PeConfigure.AntiAliasGraphics = true;
				this.graph3D.PeConfigure.AntiAliasText = true;
				this.graph3D.PeLegend.Style = SimpleLegendStyle.LeftFormer;
				this.graph3D.PeLegend.Location = LegendLocation.Right;
				this.graph3D.PeLegend.ContourStyle = true;
				this.graph3D.PePlot.Method = ThreeDGraphPlottingMethod.Four;
				this.graph3D.PePlot.Option.ShowBoundingBox = ShowBoundingBox.Use3DAxes;
				this.graph3D.PePlot.Option.SurfacePolygonBorders = true;
				this.graph3D.PeColor.Desk = Color.Empty;
				this.graph3D.PeColor.BitmapGradientMode = true;
				this.graph3D.PeColor.DeskGradientStart = Color.White;
				this.graph3D.PeColor.DeskGradientEnd = Color.LightGray;
				this.graph3D.PeColor.DeskGradientStyle = GradientStyle.Rightward;
				this.graph3D.PeColor.BarBorderColor = Color.Black;
				this.graph3D.PeColor.SubsetColors[32000] = Color.Black;
				this.graph3D.PeColor.GraphForeground = Color.Black;
				this.graph3D.ForeColor = Color.Black;
				this.graph3D.PeColor.Text = Color.Black;
				this.graph3D.PeUserInterface.HotSpot.Size = HotSpotSize.Large;
				// Sets up annotation table 0 with six rows in one column. Even rows are blue
				// captions. Odd rows hold the current Z, X and Y channel names and are the only
				// hot spots, and TableAnnotationClicked maps them back to an axis by row number.
				this.graph3D.PeAnnotation.Table.Working = 0;
				this.graph3D.PeAnnotation.Table.Rows = 6;
				this.graph3D.PeAnnotation.Table.Columns = 1;
				this.graph3D.PeAnnotation.Table.Justification[0, 0] = TAJustification.CenterCenter;
				this.graph3D.PeAnnotation.Table.Justification[1, 0] = TAJustification.CenterCenter;
				this.graph3D.PeAnnotation.Table.Justification[2, 0] = TAJustification.CenterCenter;
				this.graph3D.PeAnnotation.Table.Justification[3, 0] = TAJustification.CenterCenter;
				this.graph3D.PeAnnotation.Table.Justification[4, 0] = TAJustification.CenterCenter;
				this.graph3D.PeAnnotation.Table.Justification[5, 0] = TAJustification.CenterCenter;
				// Captions are built from localized words; the "None" rows are overwritten with
				// channel names once channels are chosen or drawn.
				this.graph3D.PeAnnotation.Table.Text[0, 0] = "Z " + DORLATIX.Localization.Extensions.Localize("Axis", true) + ":";
				this.graph3D.PeAnnotation.Table.Text[1, 0] = DORLATIX.Localization.Extensions.Localize("None", true);
				this.graph3D.PeAnnotation.Table.Text[2, 0] = "X " + DORLATIX.Localization.Extensions.Localize("Axis", true) + " :";
				this.graph3D.PeAnnotation.Table.Text[3, 0] = DORLATIX.Localization.Extensions.Localize("None", true);
				this.graph3D.PeAnnotation.Table.Text[4, 0] = "Y " + DORLATIX.Localization.Extensions.Localize("Axis", true) + ":";
				this.graph3D.PeAnnotation.Table.Text[5, 0] = DORLATIX.Localization.Extensions.Localize("None", true);
				this.graph3D.PeAnnotation.Table.HotSpot[0, 0] = false;
				this.graph3D.PeAnnotation.Table.HotSpot[1, 0] = true;
				this.graph3D.PeAnnotation.Table.HotSpot[2, 0] = false;
				this.graph3D.PeAnnotation.Table.HotSpot[3, 0] = true;
				this.graph3D.PeAnnotation.Table.HotSpot[4, 0] = false;
				this.graph3D.PeAnnotation.Table.HotSpot[5, 0] = true;
				this.graph3D.PeAnnotation.Table.Color[0, 0] = Color.DarkBlue;
				this.graph3D.PeAnnotation.Table.Color[1, 0] = Color.Black;
				this.graph3D.PeAnnotation.Table.Color[2, 0] = Color.DarkBlue;
				this.graph3D.PeAnnotation.Table.Color[3, 0] = Color.Black;
				this.graph3D.PeAnnotation.Table.Color[4, 0] = Color.DarkBlue;
				this.graph3D.PeAnnotation.Table.Color[5, 0] = Color.Black;
				this.graph3D.PeAnnotation.Table.BackColor = Color.White;
				this.graph3D.PeAnnotation.Table.Border = TABorder.DropShadow;
				this.graph3D.PeAnnotation.Table.Location = TALocation.LeftTop;
				this.graph3D.PeAnnotation.Table.Show = true;
				this.graph3D.PeAnnotation.ShowAllTableAnnotations = true;
				// Table clicks open the channel menu, mouse moves show a hand cursor over hot
				// spots, and other clicks on the chart close the menu.
				this.graph3D.PeTableAnnotation += this.TableAnnotationClicked;
				this.graph3D.MouseMove += this.MouseMoved;
                this.graph3D.MouseClick += graph3D_MouseClick;
				// These are events on the ChannelManager type itself, so Dispose must remove the
				// handlers or they keep firing and keep this manager reachable.
				ChannelManager.ChannelSelectionChanged += this.OnChannelSelectionChanged;
				ChannelManager.ChannelListChanged += this.OnChannelListChanged;

				// Starts with a flat zero surface so the chart holds valid data before any channel
				// is picked.
				this.ClearGraph();
			}
			// Axis template changes refresh ManualXAxis or ManualZAxis when they concern the
			// selected X or Z channel.
			AxisTemplateManager.OnGridAxisTemplateChanged += this.OnAxisTemplateChanged;

		}

        /* Implement IDisposable. Do not make this method virtual.
        A derived class should not be able to override this method. */
        public void Dispose()
        {
            // Releases the menu objects and timer and detaches every event handler added in the
            // constructor.
            Dispose(true);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the 
        // runtime from inside the finalizer and you should not reference 
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    LiveUpdateTimer.Dispose();
                    PopupMenuChannels.Dispose();
                    BarManagerChannels.Dispose();
                    // Removing handlers from the ChannelManager and AxisTemplateManager events
                    // stops those types from calling into this instance and redrawing a chart
                    // after disposal.
                    ChannelManager.ChannelSelectionChanged -= this.OnChannelSelectionChanged;
                    ChannelManager.ChannelListChanged -= this.OnChannelListChanged;
                    this.graph3D.PeTableAnnotation -= this.TableAnnotationClicked;
                    this.graph3D.MouseMove -= this.MouseMoved;
                    this.graph3D.MouseClick -= graph3D_MouseClick;
                    AxisTemplateManager.OnGridAxisTemplateChanged -= this.OnAxisTemplateChanged;
                }

                // Note disposing has been done.
                disposed = true;
            }
        }

        /// <summary>
        /// Any mouse click on the chart closes the channel menu if it is open.
        /// </summary>
        void graph3D_MouseClick(object sender, MouseEventArgs e)
        {
            if(PopupMenuChannels.Visible)
            {
                PopupMenuChannels.HidePopup();
            }
        }

		/// <summary>
		/// Called when [axis template changed].
		/// </summary>
		/// <param name="e">The <see cref="GridAxisChangedArgs"/> instance containing the event data.</param>
		private void OnAxisTemplateChanged(GridAxisChangedArgs e)
		{
			// Values are stored only for the axis whose selected channel matches the event's
			// channel; a change for any other channel leaves both manual axes as they are but
			// still redraws below.
			if (e.ChanID == this.XChannelID)
			{
				this.ManualXAxis = e.Values;
			}
			else if (e.ChanID == this.ZChannelID)
			{
				this.ManualZAxis = e.Values;
			}
			this.PutChannelsOnGraph();
		}


		/// <summary>
		/// The TableAnnotationClicked method is called whenever the user clicks on the table annotation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="TableAnnotationEventArgs"/> instance containing the event data.</param>
		private void TableAnnotationClicked(object sender, TableAnnotationEventArgs e)
		{
			// Only table 0, the one set up in the constructor, reacts. Row 1 means Z, row 3 means
			// X and row 5 means Y; any other row leaves AxisClicked at its previous value.
			if (e.WorkingTable == 0)
			{

				if (e.RowIndex == 1) this.AxisClicked = AxisHotSpotClicked.ZAxisClicked;
				else if (e.RowIndex == 3) this.AxisClicked = AxisHotSpotClicked.XAxisClicked;
				else if (e.RowIndex == 5) this.AxisClicked = AxisHotSpotClicked.YAxisClicked;

				// The menu is rebuilt from the current channel list on every opening and shown at
				// the screen position of the mouse.
				this.PopulateContextMenu();
				this.PopupMenuChannels.ShowPopup(this.BarManagerChannels, Control.MousePosition);

			}
		}


		/// <summary>
		/// The MouseMoved method is called whenever the user moves the mouse on the graph.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void MouseMoved(object sender, EventArgs e)
		{
			// Sets the cursor only while it is over a hot spot; elsewhere the cursor is left as it
			// is.
			if (this.graph3D.PeFunction.GetHotSpot().Type != HotSpotType.None)
			{
				Cursor.Current = System.Windows.Forms.Cursors.Hand;
			}
		}



		/// <summary>
		/// The PopulateContextMenu method adds all the channels to list so the user can choose
		/// channels as desired.
		/// </summary>
		private void PopulateContextMenu()
		{
			// Clears the old links so items from an earlier opening don't pile up.
			this.PopupMenuChannels.ClearLinks();

			// bring in the categories of the channels then make the sub-menues.
			List<DORLATIX.Channels.ChannelID> channelIDs = DORLATIX.Channels.ChannelManager.GetFromFileChannelIDs();
			List<string> fullChanNameList = new List<string>();	
			foreach (DORLATIX.Channels.ChannelID chanid in channelIDs)
			{
				DORLATIX.Channels.ChannelInfo chanInfo = DORLATIX.Channels.ChannelManager.GetChannelInfo(chanid);
				if (chanInfo.Visibility <= DORLATIX.Channels.ChannelManager.ChanVisibility && !fullChanNameList.Contains(chanInfo.Name))
				{
					fullChanNameList.Add(chanInfo.Name);
				}
			}
			fullChanNameList.Sort();
			// Step two: reorder the IDs by sorted name. Each ID is copied with new ChannelID, so
			// the tags later put on buttons are new objects. IDs sharing a name end up next to
			// each other in their original order.
			List<DORLATIX.Channels.ChannelID> sortedIDList = new List<ChannelID>();

			foreach (string chanName in fullChanNameList)
			{
				foreach (DORLATIX.Channels.ChannelID chanid in channelIDs)
				{
					DORLATIX.Channels.ChannelID tempid = new ChannelID(chanid);
					DORLATIX.Channels.ChannelInfo chanInfo = DORLATIX.Channels.ChannelManager.GetChannelInfo(tempid);
					if (chanInfo.Visibility <= DORLATIX.Channels.ChannelManager.ChanVisibility && chanName == chanInfo.Name)
					{
						sortedIDList.Add(tempid);
					}
				}
			}

			// Step three: collect distinct device labels and categories, each only when its
			// grouping is turned on by showChannelDevices or showChannelCategories.
			List<string> categories = new List<string>();
			List<string> devices = new List<string>();
			foreach (DORLATIX.Channels.ChannelID chanid in sortedIDList)
			{
				DORLATIX.Channels.ChannelInfo chanInfo = DORLATIX.Channels.ChannelManager.GetChannelInfo(chanid);
				string chanCat = chanInfo.Category;
				string chanDevice = chanInfo.SourceName;
				// A device that supports multiples and has a nonzero source index gets the index
				// in brackets; source "Pump" with index 2 becomes "Pump [2]", while index 0 keeps
				// the plain name. The same label rule is repeated wherever a device is matched
				// below.
				if (chanid.SourceIndex != 0 && chanInfo.SupportsMultiples)
				{
					chanDevice = chanDevice + " [" + chanid.SourceIndex.ToString() + "]";
				}
				if(DORLATIX.Channels.ChannelManager.showChannelDevices)
				{
					bool haveDevice = false;
					foreach(string tempDevice in devices)
					{
						if(tempDevice == chanDevice)
						{
							haveDevice = true;
							break;
						}
					}
					if(!haveDevice)
					{
						devices.Add(chanDevice);
					}
				}

				if (DORLATIX.Channels.ChannelManager.showChannelCategories)
				{
					bool haveCat = false;
					foreach (string tempCat in categories)
					{
						if(tempCat == chanCat)
						{
							haveCat = true;
							break;
						}
					}
					if(!haveCat)
					{
						categories.Add(chanCat);
					}
				}
			}

			//first devices then categories
			if(DORLATIX.Channels.ChannelManager.showChannelDevices && devices!=null)
			{
				devices.Sort();
				foreach(string device in devices)
				{
					BarSubItem deviceSub = new BarSubItem(this.BarManagerChannels, device);
					PopupMenuChannels.ItemLinks.Add(deviceSub);
					if (DORLATIX.Channels.ChannelManager.showChannelCategories)
					{
						categories.Sort();
						foreach (string category in categories)
						{
							foreach (DORLATIX.Channels.ChannelID chanid in sortedIDList)
							{
								DORLATIX.Channels.ChannelInfo chanInfo = DORLATIX.Channels.ChannelManager.GetChannelInfo(chanid);
								string chanDevice = chanInfo.SourceName;
								if (chanid.SourceIndex != 0 && chanInfo.SupportsMultiples)
								{
									chanDevice = chanDevice + " [" + chanid.SourceIndex.ToString() + "]";
								}
								// The break after adding ends the channel scan for this category,
								// and the haveCat check also guards against it, so each category
								// appears at most once per device.
								if (device == chanDevice && category == chanInfo.Category)
								{
									bool haveCat = false;
									foreach (BarItemLink tempCat in deviceSub.ItemLinks)
									{
										if (((tempCat.Item as BarSubItem).Caption) == category)
										{
											haveCat = true;
											break;
										}
									}
									if (!haveCat)
									{
										BarSubItem categorySub = new BarSubItem(this.BarManagerChannels, chanInfo.Category);
										this.BarManagerChannels.Items.Add(categorySub);
										deviceSub.AddItem(categorySub);
										break;
									}
								}
							}
						}
					}

				}
			}

			// With categories shown but devices hidden, the sorted categories become the top-level
			// submenus.
			if (DORLATIX.Channels.ChannelManager.showChannelCategories && categories != null)
			{
				categories.Sort();
				if(!DORLATIX.Channels.ChannelManager.showChannelDevices)
				{
					foreach (string category in categories)
					{
						BarSubItem categorySub = new BarSubItem(this.BarManagerChannels, category);
						this.BarManagerChannels.Items.Add(categorySub);
						PopupMenuChannels.ItemLinks.Add(categorySub);
					}
				}

			}

			//now that the submenus have been made, attach channel ids to the proper buttons.
			foreach (DORLATIX.Channels.ChannelID chanid in sortedIDList)
			{
				DORLATIX.Channels.ChannelInfo chanInfo = DORLATIX.Channels.ChannelManager.GetChannelInfo(chanid);
				if (chanInfo.Visibility <= DORLATIX.Channels.ChannelManager.ChanVisibility)
				{
					string chanName = chanInfo.Name;
					string chanCat = chanInfo.Category;
					string chanDevice = chanInfo.SourceName;
					if (chanid.SourceIndex != 0 && chanInfo.SupportsMultiples)
					{
						chanDevice = chanDevice + " [" + chanid.SourceIndex.ToString() + "]";
					}
					if (DORLATIX.Channels.ChannelManager.showChannelDevices && DORLATIX.Channels.ChannelManager.showChannelCategories)
					{
						foreach (BarItemLink deviceItemLink in PopupMenuChannels.ItemLinks)
						{
							BarSubItem deviceItem = (deviceItemLink.Item as BarSubItem);
							if (deviceItem.Caption == chanDevice)
							{
								foreach (BarItemLink categoryItemLink in deviceItem.ItemLinks)
								{
									BarSubItem categoryItem = (categoryItemLink.Item as BarSubItem);
									if (categoryItem.Caption == chanCat)
									{
										// If a submenu already has a button with this caption, a
										// channel of the same name was added earlier, so only the
										// first ID for each name in sorted order gets a button
										// there.
										bool haveChannel = false;
										foreach (BarItemLink chanItemLink in categoryItem.ItemLinks)
										{
											if ((chanItemLink.Item as BarButtonItem).Caption == chanName)
											{
												haveChannel = true;
												break;
											}
										}
										if (haveChannel)
										{
											break;
										}
										BarButtonItem chanItem = new BarButtonItem(this.BarManagerChannels, chanName);
										chanItem.Tag = chanid;
										chanItem.ItemClick += new ItemClickEventHandler(ContextMenuItemClicked);
										categoryItem.AddItem(chanItem);
										break;
									}
								}
							}
						}
					}
					else if (DORLATIX.Channels.ChannelManager.showChannelDevices & !DORLATIX.Channels.ChannelManager.showChannelCategories)
					{
						foreach (BarItemLink deviceItemLink in PopupMenuChannels.ItemLinks)
						{
							BarSubItem deviceItem = (deviceItemLink.Item as BarSubItem);
							if (deviceItem.Caption == chanDevice)
							{

								bool haveChannel = false;
								foreach (BarItemLink chanItemLink in deviceItem.ItemLinks)
								{
									if ((chanItemLink.Item as BarButtonItem).Caption == chanName)
									{
										haveChannel = true;
										break;
									}
								}
								if (haveChannel)
								{
									break;
								}
								BarButtonItem chanItem = new BarButtonItem(this.BarManagerChannels, chanName);
								chanItem.Tag = chanid;
								chanItem.ItemClick += new ItemClickEventHandler(ContextMenuItemClicked);
								deviceItem.AddItem(chanItem);
								break;
							}
						}
					}
					else if (DORLATIX.Channels.ChannelManager.showChannelCategories & !DORLATIX.Channels.ChannelManager.showChannelDevices)
					{
						foreach (BarItemLink categoryItemLink in PopupMenuChannels.ItemLinks)
						{
							BarSubItem categoryItem = (categoryItemLink.Item as BarSubItem);
							if (categoryItem.Caption == chanCat)
							{
								bool haveChannel = false;
								foreach (BarItemLink chanItemLink in categoryItem.ItemLinks)
								{
									if ((chanItemLink.Item as BarButtonItem).Caption == chanName)
									{
										haveChannel = true;
										break;
									}
								}
								if (haveChannel)
								{
									break;
								}
								BarButtonItem chanItem = new BarButtonItem(this.BarManagerChannels, chanName);
								chanItem.Tag = chanid;
								chanItem.ItemClick += new ItemClickEventHandler(ContextMenuItemClicked);
								categoryItem.AddItem(chanItem);
								break;
							}
						}
					}
					else
					{
						// Neither grouping: a flat list of buttons, still one per channel name.
						bool haveChannel = false;
						foreach (BarItemLink chanItemLink in PopupMenuChannels.ItemLinks)
						{
							if ((chanItemLink.Item as BarButtonItem).Caption == chanName)
							{
								haveChannel = true;
								break;
							}
						}
						if (!haveChannel)
						{
							BarButtonItem chanItem = new BarButtonItem(this.BarManagerChannels, chanName);
							chanItem.Tag = chanid;
							chanItem.ItemClick += new ItemClickEventHandler(ContextMenuItemClicked);
							PopupMenuChannels.ItemLinks.Add(chanItem);
						}
					}
				}
			}
		}


		/// <summary>
		/// The ContextMenuItemClicked gets called whenever the user picks an item from the
		/// popup context menu.   The appropriate channel is used to draw the graph.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
		private void ContextMenuItemClicked(object sender, ItemClickEventArgs e)
		{
			// The Tag set in PopulateContextMenu gives back the ChannelID, and AxisClicked, left
			// by the last table click, decides which axis receives it.
			DORLATIX.Channels.ChannelID chanid = (e.Item.Tag as DORLATIX.Channels.ChannelID);
			if (this.AxisClicked == AxisHotSpotClicked.ZAxisClicked)
			{
				this.ZChannelID = chanid;
				// Updates the table row and axis label at once; PutChannelsOnGraph sets them again
				// from the channel manager when it draws.
				this.graph3D.PeAnnotation.Table.Text[1, 0] = e.Item.Caption;
				this.graph3D.PeString.ZAxisLabel = e.Item.Caption;
				// Fetches grid values for the new Z or X channel from the axis template manager;
				// they take effect only while UseManualAxes is true. Y has no grid axis, so
				// nothing is fetched for it.
				this.ManualZAxis = AxisTemplateManager.GetGridAxis(this.ZChannelID);
			}
			else if (this.AxisClicked == AxisHotSpotClicked.XAxisClicked)
			{
				this.XChannelID = chanid;
				this.graph3D.PeAnnotation.Table.Text[3, 0] = e.Item.Caption;
				this.graph3D.PeString.XAxisLabel = e.Item.Caption;
				this.ManualXAxis = AxisTemplateManager.GetGridAxis(this.XChannelID);
			}
			else if (this.AxisClicked == AxisHotSpotClicked.YAxisClicked)
			{
				this.YChannelID = chanid;
				this.graph3D.PeAnnotation.Table.Text[5, 0] = e.Item.Caption;
				this.graph3D.PeString.YAxisLabel = e.Item.Caption;
			}
			// Clearing first means that when the redraw is skipped or fails, the chart shows an
			// empty surface rather than the previous channel's data.
			this.ClearGraph();
			this.PutChannelsOnGraph();

		}


		/// <summary>
		/// The ClearGraph method sets the graph to blank when needed such as
		/// no channels selected, etc.
		/// </summary>
		public void ClearGraph()
		{
			// Builds a grid of AutoNumBreakPoints by AutoNumBreakPoints points, 20 * 20 = 400
			// entries, with X, Y and Z all zero.
			int k = 0;
			int subsets = this.AutoNumBreakPoints;
			int points = this.AutoNumBreakPoints;
			int total = points * subsets;
			float[] xSet = new float[total];
			float[] ySet = new float[total];
			float[] zSet = new float[total];

			for (int a = 0; a < subsets; a++)
			{
				for (int b = 0; b < points; b++)
				{
					xSet[k] = 0f;
					zSet[k] = 0f;
					ySet[k] = 0f;
					k++;
				}
			}

			// The subset and point counts are set to match the arrays before they are handed over,
			// as PutDataInGraph also does; total is always subsets * points.
			this.graph3D.PeData.Subsets = subsets;
			this.graph3D.PeData.Points = points;
			// The three arrays go to the native chart object through PEvsetW with the property
			// codes shown, the same codes PutDataInGraph uses.
			Api.PEvsetW(this.graph3D.PeSpecial.HObject, 2135, xSet, total);
			Api.PEvsetW(this.graph3D.PeSpecial.HObject, 2140, ySet, total);
			Api.PEvsetW(this.graph3D.PeSpecial.HObject, 2900, zSet, total);
			// After new data, the 3D polygons are rebuilt and the image is reset before Refresh so
			// the chart shows the new surface.
			Api.PEreconstruct3dpolygons(this.graph3D.PeSpecial.HObject);
			this.graph3D.PeFunction.ResetImage(0, 0);
			this.graph3D.Refresh();

		}



		/// <summary>
		/// This method (re)draws the graph with the data from the channels.
		/// </summary>
		public void PutChannelsOnGraph()
		{
            try
            {
                // Reads from the selected files, or from every used file when none is selected.
                List<byte> selectedIndexes = DORLATIX.Channels.ChannelManager.GetSelectedFileIndices();
                if(selectedIndexes.Count== 0)
                {
                    selectedIndexes = DORLATIX.Channels.ChannelManager.GetUsedFileIndexes();                    
                }

                // Draws only when there is at least one file index, the first index is not 255 and
                // all three channels are chosen. Otherwise the existing chart data is simply
                // rebuilt and refreshed below. LoadTemplate writes the same value 255 into
                // FileIndex.
                if (selectedIndexes.Count > 0 && selectedIndexes[0] != 255 && this.XChannelID != null && this.YChannelID != null && this.ZChannelID != null)
                {
                    byte selectedFileIdx = selectedIndexes[0];
                    // ChannelID is a reference type, since it is used with as and compared to
                    // null. These assignments therefore set FileIndex on the stored XChannelID,
                    // YChannelID and ZChannelID themselves.
                    DORLATIX.Channels.ChannelID actualXID = this.XChannelID;
                    actualXID.FileIndex = selectedFileIdx;
                    DORLATIX.Channels.ChannelID actualYID = this.YChannelID;
                    actualYID.FileIndex = selectedFileIdx;
                    DORLATIX.Channels.ChannelID actualZID = this.ZChannelID;
                    actualZID.FileIndex = selectedFileIdx;
                    // If any of the three channels is not available in the first file, the chart
                    // is cleared and nothing is drawn.
                    if (!DORLATIX.Channels.ChannelManager.IsAvailable(actualXID)
                        || !DORLATIX.Channels.ChannelManager.IsAvailable(actualYID)
                        || !DORLATIX.Channels.ChannelManager.IsAvailable(actualZID))
                    {
                        ClearGraph();
                        return;
                    }
                    // Table rows and axis labels are refreshed from the channel manager's names
                    // for the resolved IDs.
                    this.graph3D.PeAnnotation.Table.Text[1, 0] = DORLATIX.Channels.ChannelManager.GetChannelName(actualZID);
                    this.graph3D.PeString.ZAxisLabel = DORLATIX.Channels.ChannelManager.GetChannelName(actualZID);
                    this.graph3D.PeAnnotation.Table.Text[3, 0] = DORLATIX.Channels.ChannelManager.GetChannelName(actualXID);
                    this.graph3D.PeString.XAxisLabel = DORLATIX.Channels.ChannelManager.GetChannelName(actualXID);
                    this.graph3D.PeAnnotation.Table.Text[5, 0] = DORLATIX.Channels.ChannelManager.GetChannelName(actualYID);
                    this.graph3D.PeString.YAxisLabel = DORLATIX.Channels.ChannelManager.GetChannelName(actualYID);
                    float yMinSamp = 0f;
                    float yMaxSamp = 0f;

                    float[] xHeaders;
                    float[] zHeaders;
                    float[,] data;
                    // Only the first selected file supplies the axis ranges. Y samples are
                    // gathered from every selected file, with X and Z looked up in the same file.
                    GetChannelData(selectedFileIdx, ref yMinSamp, ref yMaxSamp, out xHeaders, out zHeaders, out data);
                    // The Y range returned by GetChannelData sets the contour scale before the
                    // grid is written.
                    this.SetGraphColors(yMinSamp, yMaxSamp);
                    this.PutDataInGraph(xHeaders, zHeaders, data);
                }
                // Runs both after drawing and when drawing was skipped.
                Api.PEreconstruct3dpolygons(graph3D.PeSpecial.HObject);
                this.graph3D.PeFunction.ResetImage(0, 0);
                this.graph3D.Refresh();
         

            }
            catch
            {
                // Any exception while gathering or writing data leaves a zero grid on the chart,
                // and the exception is not passed on.
                ClearGraph();
            }
		}



		/// <summary>
		/// This method sets up the colors and breaks for the graph.
		/// </summary>
		/// <param name="min">The lowest value shown.</param>
		/// <param name="max">The highest value shown.</param>
		private void SetGraphColors(double min, double max)
		{

			this.graph3D.PePlot.Option.ManualContourScaleControl = ManualScaleControl.MinMax;
			this.graph3D.PePlot.Option.ManualContourMax = Math.Ceiling(max);
			this.graph3D.PePlot.Option.ManualContourMin = Math.Floor(min);

			this.graph3D.PePlot.Option.ManualContourScaleControl = ManualScaleControl.MinMax;
			this.graph3D.PePlot.Option.ManualContourMax = max;
			this.graph3D.PePlot.Option.ManualContourMin = min;
			// The range is cut into 17 slices to match the 17 subset colors below; min 0 and max
			// 170 give a contour line every 10 units, and equal min and max give a step of 0.
			double sliceHigt = (max - min) / 17;
			this.graph3D.PePlot.Option.ManualContourLine = sliceHigt;

			// Colors 0 to 16 run from blue through cyan, green and yellow to red, lowest band to
			// highest.
			this.graph3D.PeColor.SubsetColors[0] = Color.FromArgb(0, 0, 255);
			this.graph3D.PeColor.SubsetColors[1] = Color.FromArgb(0, 96, 255);
			this.graph3D.PeColor.SubsetColors[2] = Color.FromArgb(0, 128, 255);
			this.graph3D.PeColor.SubsetColors[3] = Color.FromArgb(0, 192, 255);
			this.graph3D.PeColor.SubsetColors[4] = Color.FromArgb(0, 255, 255);
			this.graph3D.PeColor.SubsetColors[5] = Color.FromArgb(0, 255, 200);
			this.graph3D.PeColor.SubsetColors[6] = Color.FromArgb(0, 255, 150);
			this.graph3D.PeColor.SubsetColors[7] = Color.FromArgb(0, 255, 96);
			this.graph3D.PeColor.SubsetColors[8] = Color.FromArgb(0, 255, 0);
			this.graph3D.PeColor.SubsetColors[9] = Color.FromArgb(96, 255, 0);
			this.graph3D.PeColor.SubsetColors[10] = Color.FromArgb(150, 255, 0);
			this.graph3D.PeColor.SubsetColors[11] = Color.FromArgb(200, 255, 0);
			this.graph3D.PeColor.SubsetColors[12] = Color.FromArgb(255, 255, 0);
			this.graph3D.PeColor.SubsetColors[13] = Color.FromArgb(255, 192, 0);
			this.graph3D.PeColor.SubsetColors[14] = Color.FromArgb(255, 128, 0);
			this.graph3D.PeColor.SubsetColors[15] = Color.FromArgb(255, 96, 0);
			this.graph3D.PeColor.SubsetColors[16] = Color.FromArgb(255, 0, 0);

		}


		/// <summary>
		/// The calculates the automatically chosen x-axis to use.   This should
		/// occur when the come from the channel is used instead of the xaxis file.
		/// </summary>
		/// <param name="actualChannelID">The channel the axis is built from.</param>
		/// <param name="headers">The resulting axis values.</param>
		private void GetAutoAxisData(DORLATIX.Channels.ChannelID actualChannelID, out float[] headers)
		{
			// Spreads AutoNumBreakPoints headers evenly from the channel's minimum to its maximum
			// sample. With min 0, max 95 and 20 points, the step is 95 / 19 = 5, giving 0, 5, ...,
			// 95.
			float min = (float)DORLATIX.Channels.ChannelManager.GetChannelMinSample(actualChannelID);
			float step = ((float)DORLATIX.Channels.ChannelManager.GetChannelMaxSample(actualChannelID) - min) / (this.AutoNumBreakPoints - 1);

			headers = new float[AutoNumBreakPoints];
			headers[0] = min;
			// Each header adds the step to the previous one, so float rounding can leave the last
			// header slightly off the maximum.
			for (int j = 1; j < this.AutoNumBreakPoints; ++j)
				headers[j] = headers[j - 1] + step;
		}



		/// <summary>
		/// The calculates the data points that are used to draw the graph from
		/// the channel data.  If no axis items are set then the automatically
		/// chosen axis is used.
		/// </summary>
		/// <param name="yMinSamp">The lowest Y value found.</param>
		/// <param name="yMaxSamp">The highest Y value found.</param>
		/// <param name="xHeaders">The X axis values.</param>
		/// <param name="zHeaders">The Z axis values.</param>
		/// <param name="data">The averaged Y values per cell.</param>
		private void GetChannelData(byte selectedFileIdx, ref float yMinSamp, ref float yMaxSamp, out float[] xHeaders, out float[] zHeaders, out float[,] data)
		{
			// X and Z are first resolved against the given file for building automatic headers;
			// inside the loop below they move to each file in turn.
			DORLATIX.Channels.ChannelID actualXID = this.XChannelID;
			actualXID.FileIndex = selectedFileIdx;
			DORLATIX.Channels.ChannelID actualZID = this.ZChannelID;
			actualZID.FileIndex = selectedFileIdx;

			// Each axis is decided on its own. A manual axis is used only when UseManualAxes is on
			// and the template supplied values; otherwise the headers come from the channel's
			// sample range in the given file.
			if (this.UseManualAxes && this.ManualXAxis != null)
			{
				xHeaders = this.ManualXAxis;
			}
			else
			{
				this.GetAutoAxisData(actualXID, out xHeaders);
			}
			if (this.UseManualAxes && this.ManualZAxis != null)
			{
				zHeaders = this.ManualZAxis;
			}
			else
			{
				this.GetAutoAxisData(actualZID, out zHeaders);
			}

			// One cell per pair of X and Z headers, indexed data[x, z]; hits counts how many
			// samples have been averaged into each cell.
			data = new float[xHeaders.Length, zHeaders.Length];
			int[,] hits = new int[xHeaders.Length, zHeaders.Length];

			for (int i = 0; i < xHeaders.Length; i++)
			{
				for (int j = 0; j < zHeaders.Length; j++)
				{
					data[i, j] = 0f;
					hits[i, j] = 0;
				}
			}

            // Same file choice as PutChannelsOnGraph: the selected files, or all used files if
            // none is selected. Y samples from every such file are pooled into the same grid.
            List<byte> selectedIndices = DORLATIX.Channels.ChannelManager.GetSelectedFileIndices();
            if(selectedIndices.Count == 0)
            {
                selectedIndices = DORLATIX.Channels.ChannelManager.GetUsedFileIndexes();
            }
			foreach (byte fileindex in selectedIndices)
			{
				DORLATIX.Channels.ChannelID actualYID = this.YChannelID;
				actualYID.FileIndex = fileindex;
				actualXID.FileIndex = fileindex;
				actualZID.FileIndex = fileindex;

				// The channel manager's samples are put into a new list, which is handed to
				// CustomFilterChannelData handlers before the loop below reads it.
				List<DORLATIX.Channels.Sample> samples = new List<DORLATIX.Channels.Sample>(DORLATIX.Channels.ChannelManager.GetAllChannelSamples(actualYID));

                if (CustomFilterChannelData != null)
                {
                    CustomFilterChannelData(this, new CustomFilterChannelDataEventArgs(actualYID, samples));
                }

				yMinSamp = float.MaxValue;
				yMaxSamp = float.MinValue;
				foreach (DORLATIX.Channels.Sample samp in samples)
				{
					// Samples whose value is double.MaxValue or NaN are skipped entirely; they
					// affect neither the Y range nor any cell.
					if ((samp.Value != double.MaxValue) && !double.IsNaN(samp.Value))
					{
						if (samp.Value < yMinSamp) yMinSamp = (float)samp.Value;
						if (samp.Value > yMaxSamp) yMaxSamp = (float)samp.Value;
						// X and Z are read from their channels at the Y sample's time and mapped
						// to header indices by Functions.GetIndexOfValue. An index outside the
						// grid keeps the sample out of every cell, though it has already counted
						// toward the Y range.
						float currXValue = (float)DORLATIX.Channels.ChannelManager.GetChannelValueAtTime(actualXID, samp.Time);
						float currZValue = (float)DORLATIX.Channels.ChannelManager.GetChannelValueAtTime(actualZID, samp.Time);
						int xidx = Functions.GetIndexOfValue(xHeaders, currXValue);
						int zidx = Functions.GetIndexOfValue(zHeaders, currZValue);
						if (xidx >= 0 && xidx < xHeaders.Length && zidx >= 0 && zidx < zHeaders.Length)
						{
							int currHits = hits[xidx, zidx];
							float currData = data[xidx, zidx];
							// Running mean kept per cell: new = (old * n + v) / (n + 1). Example:
							// old 10 over 3 hits plus a sample of 14 gives (30 + 14) / 4 = 11.
							data[xidx, zidx] = (float)((currData * currHits + samp.Value) / (currHits + 1));
							hits[xidx, zidx] = currHits + 1;
						}

					}
				}
			}

		}

		/// <summary>
		/// The Puts the x/z axis items and data points into the graph for drawing.
		/// </summary>
		/// <param name="xHeaders">The X axis values.</param>
		/// <param name="zHeaders">The Z axis values.</param>
		/// <param name="data">The Y values per cell.</param>
		private void PutDataInGraph(float[] xHeaders, float[] zHeaders, float[,] data)
		{
			// Flattens the grid for the chart, one subset per Z header and one point per X header,
			// written Z by Z. With 3 X and 2 Z headers the total is 6, and X index j, Z index i
			// lands at k = i * 3 + j.
			int k = 0;
			int subsets = zHeaders.Length;
			int points = xHeaders.Length;
			int total = points * subsets;
			float[] xSet = new float[total];
			float[] ySet = new float[total];
			float[] zSet = new float[total];
			for (int i = 0; i < subsets; i++)
			{
				for (int j = 0; j < points; j++)
				{
					xSet[k] = xHeaders[j];
					zSet[k] = zHeaders[i];
					// data is indexed [x, z] as built in GetChannelData, hence the swapped order
					// against the loop variables.
					ySet[k] = data[j, i];
					k++;
				}
			}

			// The counts are set to match total before the arrays are handed over; the caller
			// rebuilds polygons and refreshes afterwards.
			this.graph3D.PeData.Subsets = subsets;
			this.graph3D.PeData.Points = points;
			Api.PEvsetW(this.graph3D.PeSpecial.HObject, 2135, xSet, total);
			Api.PEvsetW(this.graph3D.PeSpecial.HObject, 2140, ySet, total);
			Api.PEvsetW(this.graph3D.PeSpecial.HObject, 2900, zSet, total);
		}



		/// <summary>
		/// This method gets called whenever the channel selection changes in the manager.
		/// </summary>
		private void OnChannelSelectionChanged()
		{
			// When Antifreeze.InvokeRequired is true, the same call is queued through
			// Antifreeze.BeginInvoke_Async and this one returns, so the redraw runs only on a call
			// where it is false.
			if (Antifreeze.InvokeRequired)
			{
				Antifreeze.BeginInvoke_Async(new MethodInvoker(delegate { this.OnChannelSelectionChanged(); }));
				return;
			}
			// Clearing before drawing means a selection that can't be drawn leaves a flat surface.
			this.ClearGraph();
			this.PutChannelsOnGraph();
		}


		/// <summary> Executes the channel list changed action. </summary>
		/// <param name="id">    The identifier.</param>
		/// <param name="added"> true if added.</param>
		private void OnChannelListChanged(IEnumerable<ChannelID> id, bool added)
		{
			// Uses the same queuing as OnChannelSelectionChanged. The id list and added flag are
			// passed along but not otherwise read, so any list change triggers a full clear and
			// redraw.
			if (Antifreeze.InvokeRequired)
			{
				Antifreeze.BeginInvoke_Async(new MethodInvoker(delegate { this.OnChannelListChanged(id, added); return; }));
				return;
			}
			this.ClearGraph();
			this.PutChannelsOnGraph();
		}

		public void SaveTemplate(string fileName)
		{
			// Saves only the three channel choices: source type, source index, channel type and
			// source channel of each. FileIndex is not saved, and an axis with no channel is left
			// out of the template.
			Graph3dTemplate gtemp = new Graph3dTemplate();

			if (XChannelID != null)
			{
				gtemp.XAxisID = new Graph3dChannelIDType();
				gtemp.XAxisID.DeviceType = (ushort)XChannelID.SourceType;
				gtemp.XAxisID.Index = XChannelID.SourceIndex;
				gtemp.XAxisID.ChannelType = (ushort)XChannelID.ChannelType;
				gtemp.XAxisID.DeviceChannel = XChannelID.SourceChannel;
			}

			if (YChannelID != null)
			{
				gtemp.YAxisID = new Graph3dChannelIDType();
				gtemp.YAxisID.DeviceType = (ushort)YChannelID.SourceType;
				gtemp.YAxisID.Index = YChannelID.SourceIndex;
				gtemp.YAxisID.ChannelType = (ushort)YChannelID.ChannelType;
				gtemp.YAxisID.DeviceChannel = YChannelID.SourceChannel;
			}

			if (ZChannelID != null)
			{
				gtemp.ZAxisID = new Graph3dChannelIDType();
				gtemp.ZAxisID.DeviceType = (ushort)ZChannelID.SourceType;
				gtemp.ZAxisID.Index = ZChannelID.SourceIndex;
				gtemp.ZAxisID.ChannelType = (ushort)ZChannelID.ChannelType;
				gtemp.ZAxisID.DeviceChannel = ZChannelID.SourceChannel;
			}
			// The file is written first and then read back and checked against the schema embedded
			// in the assembly, so a validation failure throws after the file is already on disk.
			XmlSerializer xs = new XmlSerializer(typeof(Graph3dTemplate));
			using (TextWriter writer = new StreamWriter(fileName))
			{
				try
				{
					xs.Serialize(writer, gtemp);

				}
				finally
				{
					writer.Close();
				}
			}

			//now validate 
			XmlReaderSettings settings = new XmlReaderSettings();
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DORLATIX.Controls.Managers.Graph3dTemplateSchema.xsd");
			settings.Schemas.Add(null, XmlReader.Create(stream));
			settings.ValidationType = ValidationType.Schema;
			// ValidationCallBack throws on every validation event it receives, so the read loop
			// below either finishes or ends in InvalidOperationException.
			settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			// Reading through to the end is what runs the validation; the content read is not
			// used.
			XmlReader checker = XmlReader.Create(new StringReader(doc.InnerXml), settings);
			while (checker.Read());

		}


		public void LoadTemplate(string fileName)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// Validation runs before deserializing, so a file that fails the schema throws and
			// leaves the current channel choices untouched.
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DORLATIX.Controls.Managers.Graph3dTemplateSchema.xsd");
			settings.Schemas.Add(null, XmlReader.Create(stream));
			settings.ValidationType = ValidationType.Schema;
			settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			XmlReader checker = XmlReader.Create(new StringReader(doc.InnerXml), settings);
			while (checker.Read());

			// Deserializes from a fresh reader over the same file.
			Graph3dTemplate gtemp = new Graph3dTemplate();
			XmlSerializer xs = new XmlSerializer(typeof(Graph3dTemplate));
			using (TextReader read = new StreamReader(fileName))
			{
				try
				{
					gtemp = (Graph3dTemplate)xs.Deserialize(read);
					// An axis absent from the template keeps its current channel. Loaded IDs get
					// FileIndex 255, which PutChannelsOnGraph replaces with the file it draws
					// from. Nothing is redrawn here, so PutChannelsOnGraph must be called to show
					// the loaded channels.
					if (gtemp.XAxisID != null)
					{
						this.XChannelID = new ChannelID();
						this.XChannelID.SourceType = (SourceTypeID)gtemp.XAxisID.DeviceType;
						this.XChannelID.SourceIndex = gtemp.XAxisID.Index;
						this.XChannelID.ChannelType = (ChannelTypeID)gtemp.XAxisID.ChannelType;
						this.XChannelID.SourceChannel = gtemp.XAxisID.DeviceChannel;
						this.XChannelID.FileIndex = 255;
					}

					if (gtemp.YAxisID != null)
					{
						this.YChannelID = new ChannelID();
						this.YChannelID.SourceType = (SourceTypeID)gtemp.YAxisID.DeviceType;
						this.YChannelID.SourceIndex = gtemp.YAxisID.Index;
						this.YChannelID.ChannelType = (ChannelTypeID)gtemp.YAxisID.ChannelType;
						this.YChannelID.SourceChannel = gtemp.YAxisID.DeviceChannel;
						this.YChannelID.FileIndex = 255;
					}

					if (gtemp.ZAxisID != null)
					{
						this.ZChannelID = new ChannelID();
						this.ZChannelID.SourceType = (SourceTypeID)gtemp.ZAxisID.DeviceType;
						this.ZChannelID.SourceIndex = gtemp.ZAxisID.Index;
						this.ZChannelID.ChannelType = (ChannelTypeID)gtemp.ZAxisID.ChannelType;
						this.ZChannelID.SourceChannel = gtemp.ZAxisID.DeviceChannel;
						this.ZChannelID.FileIndex = 255;
					}

				}
				finally
				{
					read.Close();
				}
			}

		}


		/// <summary>
		/// This method checks the schema for this template.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The <see cref="ValidationEventArgs"/> instance containing the event data.</param>
		/// <exception cref="InvalidOperationException">Validation Error.</exception>
		private void ValidationCallBack(object sender, ValidationEventArgs args)
		{
			// Any validation event reported during SaveTemplate or LoadTemplate aborts the call
			// with this exception; the event's own message is not passed on.
			throw new InvalidOperationException("Validation Error.");
		}


	}
}
