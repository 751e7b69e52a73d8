/*
 * Hosts a node-graph editor. A scrollable canvas (DragPanel) on the left shows the NodeSet, and a
 * tab strip on the right holds a function list, a table list and a property grid for the selected
 * node. Both lists share the dragItem and haveDoneDragDrop state. MouseDown picks the item, the
 * first MouseMove starts DoDragDrop, DragEnter accepts only while dragItem is set, and DragDrop
 * turns the item into a node centred on the drop point. The canvas's size and drag events keep the
 * scroll area and the viewport in step with it. Nodes, drops and the channel button all read
 * through DragPanel.Nodes, so it must hold a NodeSet before they are used.
 */
namespace DORLATIX.Controls.DevX.Nodes {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Reflection;
  using System.Text;
  using System.Windows.Forms;
  using DevExpress.Utils;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Controls;
  using DevExpress.XtraTab;
  using DevExpress.XtraVerticalGrid;
  using DORLATIX.Channels;
  using DORLATIX.Maps;
  using DORLATIX.Maps.Nodes;

  public class NodeEditorControl : XtraUserControl {
    /// <summary>
    /// Table values keyed by string. simpleButtonTableNodes_Click copies them into the function
    /// list.
    /// </summary>
    private Dictionary<string, Table> _cachedTables = new Dictionary<string, Table>();
    /// <summary>
    /// Backing field for TableDatasource. The table list's display text and its MouseDown read it.
    /// </summary>
    private ITableDatasource _TableDatasource;

    private IContainer components;
    private PanelControl panelControlMain;
    private XtraTabControl xtraTabControl1;
    private XtraTabPage xtraTabPageAddNode;
    private LabelControl labelControl1;
    private ListBoxControl listBoxControlFunctions;
    private XtraTabPage xtraTabPageEditNode;
    /// <summary>
    /// The canvas that holds the graph. Nodes has no storage of its own and passes straight through
    /// to this panel.
    /// </summary>
    public NodeEditorDragPanel DragPanel;
    private XtraScrollableControl xtraScrollableControl1;
    private XtraTabPage xtraTabPageAddFunction;
    private SimpleButton simpleButtonInsertChannel;
    private ListBoxControl listBoxControlTables;
    private LabelControl labelControl2;
    private PropertyGridControl propertyGridControlNode;
    private PanelControl panelControl1;
    /// <summary>
    /// Shows a function's description next to the list. InitializeComponent sets very large delays
    /// so the hint stays up while the pointer rests.
    /// </summary>
    private ToolTipController toolTipControllerFunctionHelp;

    /// <summary>
    /// Returns the first FunctionNodeFactory, or null when Nodes is null or has none.
    /// </summary>
    private FunctionNodeFactory FunctionFactory {
      get {
        FunctionNodeFactory ret = null;
        if (this.Nodes != null) {
          ret = this.Nodes.Factories.OfType<FunctionNodeFactory>().FirstOrDefault();
        }
        return ret;
      }
    }

    public NodeEditorControl() {
      this.InitializeComponent();
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public NodeSet Nodes {
      get {
        // Null until a NodeSet is assigned, because InitializeComponent sets DragPanel.Nodes to
        // null.
        return this.DragPanel.Nodes;
      }

      // DragPanel.Nodes must be assigned first, because FunctionFactory reads through it. Without
      // a function factory the list stays empty.
      set {
        this.DragPanel.Nodes = value;
        // The list is cleared on every assignment, including null. This also drops any items that
        // simpleButtonTableNodes_Click put there.
        this.listBoxControlFunctions.Items.Clear();
        if (FunctionFactory != null) {
          // Items that are MethodInfo get the signature text and the description hint below. The
          // designer also sorts this list ascending.
          this.listBoxControlFunctions.Items.AddRange(this.FunctionFactory.AvailableMethods.ToArray());
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ITableDatasource TableDatasource {
      get {
        return this._TableDatasource;
      }

      // A null value leaves the previous table list in place.
      set {
        this._TableDatasource = value;
        if (value != null) {
          this.listBoxControlTables.Items.Clear();
          // The stored items are table ids. CustomItemDisplayText turns each id into a display
          // name only when the list is drawn.
          this.listBoxControlTables.Items.AddRange(this._TableDatasource.GetAvailableTableIDs().ToArray());
        }
      }
    }

    /// <summary>
    /// The node is removed from the model first, then from the panel.
    /// </summary>
    public void DeleteNode(Node node) {
      this.Nodes.DeleteNode(node);
      this.DragPanel.RemoveNode(node);
    }

    public void ShowProperties() {
      // xtraTabPageEditNode is the page titled "Node Properties" that holds the property grid.
      this.xtraTabControl1.SelectedTabPage = this.xtraTabPageEditNode;
    }

    public void ShowTables() {
      // xtraTabPageAddFunction is the page titled "Add Table" that holds the table list.
      this.xtraTabControl1.SelectedTabPage = this.xtraTabPageAddFunction;
    }

    public void ShowFunctions() {
      // xtraTabPageAddNode is the page titled "Add Function" that holds the function list.
      this.xtraTabControl1.SelectedTabPage = this.xtraTabPageAddNode;
    }

    /// <summary>
    /// MethodInfo items show as "f(x, y)". All other items keep their default text.
    /// </summary>
    private void listBoxControlFunctions_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e) {
      if (e.Item is MethodInfo) {
        MethodInfo mi = e.Item as MethodInfo;
        StringBuilder sb = new StringBuilder();
        sb.Append(mi.Name);
        sb.Append("(");
        ParameterInfo[] miparams = mi.GetParameters();
        // Separators go only between names. Example: Max with parameters a and b shows "Max(a,
        // b)", and a method with no parameters shows "Max()".
        for (int i = 0; i < miparams.Length; i++) {
          sb.Append(miparams[i].Name);
          if (i + 1 < miparams.Length) {
            sb.Append(", ");
          }
        }
        sb.Append(")");
        e.DisplayText = sb.ToString();
      }
    }

    private object dragItem;
    private bool haveDoneDragDrop;

    /// <summary>
    /// A press that misses every item leaves dragItem null, so no drag starts.
    /// </summary>
    private void listBoxControlFunctions_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
      dragItem = null;
      haveDoneDragDrop = false;
      // IndexFromPoint returns -1 for empty space, such as below the last item.
      int n = listBoxControlFunctions.IndexFromPoint(e.Location);
      if (n != -1) {
        dragItem = listBoxControlFunctions.Items[n];
      }
    }

    /// <summary>
    /// haveDoneDragDrop makes sure DoDragDrop starts only once per press. DoDragDrop blocks until
    /// the drop ends.
    /// </summary>
    private void listBoxControlFunctions_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
      if (dragItem != null && !haveDoneDragDrop) {
        haveDoneDragDrop = true;
        this.listBoxControlFunctions.DoDragDrop(dragItem, DragDropEffects.Copy);
      }
      // The hint is hidden while a button is held, when the pointer is off an item, or when the
      // method has no DescriptionAttribute.
      bool hideHints = true;
      if (e.Button == MouseButtons.None) {
        int n = listBoxControlFunctions.IndexFromPoint(e.Location);
        if (n != -1) {
          var item = listBoxControlFunctions.Items[n];
          var miitem = item as MethodInfo;

          if (miitem != null) {
            // The attribute lookup includes inherited ones. The signature is shown with friendly
            // type names, such as "f( [T] x, [T] y )".
            var description = miitem.GetCustomAttributes(typeof(DescriptionAttribute), true).FirstOrDefault() as DescriptionAttribute;
            if (description != null) {
              var function = new StringBuilder();
              function.AppendFormat("{0}( ", miitem.Name);
              var parameters = miitem.GetParameters();
              var i = 0;
              foreach (var parameter in parameters) {
                // Each parameter is shown with its NodeSet friendly type name rather than the raw
                // CLR type.
                var type = NodeSet.GetFriendlyNameForType(parameter.ParameterType);
                function.AppendFormat("[{0}] {1}", type, parameter.Name);
                if (i + 1 < parameters.Length) {
                  function.AppendFormat(", ");
                }
                ++i;
              }

              function.AppendFormat(" )");
              // The description is the hint body, and the built signature is its title. The hint
              // is placed at the pointer, converted to screen coordinates.
              this.toolTipControllerFunctionHelp.ShowHint(description.Description, function.ToString(), this.listBoxControlFunctions.PointToScreen(e.Location));
              hideHints = false;
            }
          }
        }
      }
      if (hideHints) {
        this.toolTipControllerFunctionHelp.HideHint();
      }
    }

    /// <summary>
    /// Copy is accepted only for drags started from this control's lists. Any other drag keeps the
    /// effect None and is refused.
    /// </summary>
    private void nodeEditorDragPanel_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
      if (dragItem != null) {
        e.Effect = DragDropEffects.Copy;
      }
    }

    /// <summary>
    /// Table entries are already nodes and are added as they are. Other items go through
    /// TryCreateNodeFor, and if it yields no node nothing is added. dragItem is cleared in every
    /// case.
    /// </summary>
    private void nodeEditorDragPanel_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
      if (dragItem != null) {
        Node newNode = null;
        if (dragItem is Node) {
          newNode = dragItem as Node;
        } else {
          // The return value is ignored; only the out node decides below whether anything is
          // added.
          this.Nodes.TryCreateNodeFor(dragItem, out newNode);
        }

        if (newNode != null) {
          // The node joins the model first and gets its rectangle afterwards.
          this.Nodes.Nodes.Add(newNode);
          // The drop point is converted to client coordinates, and the node is centred on it using
          // integer halves. Example: a 120x60 node dropped at (400,300) gets the rectangle
          // (340,270,120,60).
          Point relativeLocation = DragPanel.PointToClient(new Point(e.X, e.Y));
          DragPanel.SetNodeDimensions(newNode, new Rectangle(relativeLocation.X - NodeDisplayInfo.NodeSize.Width / 2, relativeLocation.Y - NodeDisplayInfo.NodeSize.Height / 2, NodeDisplayInfo.NodeSize.Width, NodeDisplayInfo.NodeSize.Height));
          // Redraws the canvas so the new node appears at once.
          DragPanel.Invalidate();
        }
      }
      dragItem = null;
    }

    /// <summary>
    /// Midpoint found with integer halves. Example: the rectangle (10,20,101,50) gives (60,45).
    /// </summary>
    private static Point CenterPoint(Rectangle rect) {
      return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
    }

    /// <summary>
    /// Clearing dragItem here stops a later move without a press from starting a drag.
    /// </summary>
    private void listBoxControl1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
      dragItem = null;
    }

    /// <summary>
    /// The channel node is added only if the dialog returns OK and the channel resolves. No
    /// dimensions are set for it here.
    /// </summary>
    private void simpleButtonChannelNodes_Click(object sender, EventArgs e) {
      // The using block disposes the dialog on every path, including Cancel.
      using (var sc = new FormSingleChannelSelect()) {
        sc.Mode = ChannelMode.Read;
        sc.Text = "Select channel to insert";
        ChannelInfo selectedChannel;
        if (sc.ShowDialog(this) == DialogResult.OK) {
          if (ChannelManager.TryGetChannelInfo(sc.SelectedChannel, out selectedChannel)) {
            // Builds the same node type the table list creates, named by the resolved channel's
            // Name.
            var node = new VariableReferenceNode(null, selectedChannel.Name, this.Nodes.Context);
            this.Nodes.Nodes.Add(node);
            DragPanel.Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// Swaps the function list's contents for the cached table values. These items are not
    /// MethodInfo, so they keep their default text and show no hint.
    /// </summary>
    private void simpleButtonTableNodes_Click(object sender, EventArgs e) {
      this.listBoxControlFunctions.Items.Clear();
      this.listBoxControlFunctions.Items.AddRange(this._cachedTables.Values.ToArray());
    }

    /// <summary>
    /// The preferred size is raised to the panel's MinimumSize, so the scroll area is never smaller
    /// than the canvas. Example: width 500 with minimum 833 gives 833. The upper clamp is checked
    /// only when the value is not below the minimum, and only if this control's MaximumSize is
    /// nonzero.
    /// </summary>
    private void nodeEditorDragPanel_PreferredSizeChanged(object sender, System.EventArgs e) {
      Size prefSize = this.DragPanel.PreferredSize;
      if (prefSize.Width < this.DragPanel.MinimumSize.Width) {
        prefSize = new Size(this.DragPanel.MinimumSize.Width, prefSize.Height);
      } else if (this.MaximumSize.Width != 0) {
        if (prefSize.Width > this.DragPanel.MaximumSize.Width) {
          prefSize = new Size(this.DragPanel.MaximumSize.Width, prefSize.Height);
        }
      }
      if (prefSize.Height < this.DragPanel.MinimumSize.Height) {
        prefSize = new Size(prefSize.Width, this.DragPanel.MinimumSize.Height);
      } else if (this.MaximumSize.Height != 0) {
        if (prefSize.Height > this.DragPanel.MaximumSize.Height) {
          prefSize = new Size(prefSize.Width, this.DragPanel.MaximumSize.Height);
        }
      }
      // xtraScrollableControl1 hosts the docked DragPanel, and this minimum size drives its
      // scrollbars. The designer starts it at 833x605, the same as the panel's MinimumSize.
      this.xtraScrollableControl1.AutoScrollMinSize = prefSize;
    }

    /// <summary>
    /// NodeDrag and OutputDrag both land here. The viewport scrolls by exactly how far the dragged
    /// area sticks out, so its edge ends flush with the view. Example: viewport 100..900 wide and
    /// DragArea.Right 950 gives h = 150.
    /// </summary>
    private void nodeEditorDragPanel_NodeDrag(object sender, ItemDraggedEventArgs e) {
      // visibleArea is the viewport in canvas coordinates: the scroll offsets plus the client
      // size.
      int h = this.xtraScrollableControl1.HorizontalScroll.Value;
      int v = this.xtraScrollableControl1.VerticalScroll.Value;
      Rectangle visibleArea = Rectangle.FromLTRB(
        h,
        v,
        h + this.xtraScrollableControl1.ClientRectangle.Width,
        v + this.xtraScrollableControl1.ClientRectangle.Height
      );
      // Right is tested before left, so an area wider than the viewport keeps its right edge
      // visible.
      if (e.DragArea.Right > visibleArea.Right) {
        h += e.DragArea.Right - visibleArea.Right;
      } else if (e.DragArea.Left < visibleArea.Left) {
        h += e.DragArea.Left - visibleArea.Left;
      }
      this.xtraScrollableControl1.HorizontalScroll.Value = h;

      // Vertical works like horizontal. Example: v = 200 with client height 500 gives 200..700,
      // and DragArea.Top 150 makes v = 150.
      if (e.DragArea.Bottom > visibleArea.Bottom) {
        v += e.DragArea.Bottom - visibleArea.Bottom;
      } else if (e.DragArea.Top < visibleArea.Top) {
        v += e.DragArea.Top - visibleArea.Top;
      }
      this.xtraScrollableControl1.VerticalScroll.Value = v;
    }

    /// <summary>
    /// RetrieveFields rebuilds the rows for the newly selected object.
    /// </summary>
    private void nodeEditorDragPanel_SelectedNodeChanged(object sender, System.EventArgs e) {
      this.propertyGridControlNode.SelectedObject = this.DragPanel.SelectedNode;
      this.propertyGridControlNode.RetrieveFields();
    }

    private void listBoxControlTables_CustomItemDisplayText(object sender, DevExpress.XtraEditors.CustomItemDisplayTextEventArgs e) {
      // Without a datasource, each item shows its raw id.
      if (this.TableDatasource != null) {
        e.DisplayText = this.TableDatasource.GetTableDisplayName(e.Value as string);
      }
    }

    /// <summary>
    /// A table press builds the node right away, so the drop adds it without a factory. This needs
    /// TableDatasource and Nodes to be set whenever an item is hit.
    /// </summary>
    private void listBoxControlTables_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
      dragItem = null;
      haveDoneDragDrop = false;
      string displayName = null;
      int n = this.listBoxControlTables.IndexFromPoint(e.Location);
      if (n != -1) {
        // A non-string item casts to null, so no drag starts.
        displayName = this.listBoxControlTables.Items[n] as string;
      }
      if (displayName != null) {
        // displayName actually holds the table id from the list. The node is named with the
        // display name the datasource returns for that id.
        this.dragItem = new VariableReferenceNode(null, this.TableDatasource.GetTableDisplayName(displayName), this.Nodes.Context);
      }
    }

    private void listBoxControlTables_MouseMove(object sender, MouseEventArgs e) {
      // Same one-drag-per-press pattern as the function list. Tables show no hint.
      if (dragItem != null && !haveDoneDragDrop) {
        haveDoneDragDrop = true;
        this.listBoxControlTables.DoDragDrop(dragItem, DragDropEffects.Copy);
      }
    }

    private void listBoxControlTables_MouseUp(object sender, MouseEventArgs e) {
      // Stops a later move without a press from starting a drag.
      dragItem = null;
    }

    private void listBoxControlFunctions_MouseLeave(object sender, EventArgs e) {
      // Without this, a hint could stay on screen after the pointer leaves the list.
      this.toolTipControllerFunctionHelp.HideHint();
    }

    protected override void Dispose(bool disposing) {
      // components is disposed only when it is set. InitializeComponent here never assigns it, so
      // the child controls go through base.Dispose.
      if (disposing && this.components != null) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and wires every handler in this class. It must run before Nodes or
    /// TableDatasource is set, because both touch DragPanel and the lists. Each BeginInit and
    /// SuspendLayout is matched by an EndInit and ResumeLayout at the end. NodeDrag and OutputDrag
    /// share one handler. DragPanel is docked to fill the scrollable area with a minimum of 833x605
    /// and a maximum of 4000x4000, and AllowDrop on the panel enables the DragEnter and DragDrop
    /// handlers.
    /// </summary>
    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(NodeEditorControl));
      this.DragPanel = new NodeEditorDragPanel();
      this.panelControlMain = new PanelControl();
      this.xtraTabControl1 = new XtraTabControl();
      this.xtraTabPageAddNode = new XtraTabPage();
      this.listBoxControlFunctions = new ListBoxControl();
      this.labelControl1 = new LabelControl();
      this.xtraTabPageAddFunction = new XtraTabPage();
      this.listBoxControlTables = new ListBoxControl();
      this.labelControl2 = new LabelControl();
      this.xtraTabPageEditNode = new XtraTabPage();
      this.propertyGridControlNode = new PropertyGridControl();
      this.panelControl1 = new PanelControl();
      this.simpleButtonInsertChannel = new SimpleButton();
      this.xtraScrollableControl1 = new XtraScrollableControl();
      this.toolTipControllerFunctionHelp = new ToolTipController();
      ((ISupportInitialize)this.panelControlMain).BeginInit();
      this.panelControlMain.SuspendLayout();
      ((ISupportInitialize)this.xtraTabControl1).BeginInit();
      this.xtraTabControl1.SuspendLayout();
      this.xtraTabPageAddNode.SuspendLayout();
      ((ISupportInitialize)this.listBoxControlFunctions).BeginInit();
      this.xtraTabPageAddFunction.SuspendLayout();
      ((ISupportInitialize)this.listBoxControlTables).BeginInit();
      this.xtraTabPageEditNode.SuspendLayout();
      ((ISupportInitialize)this.propertyGridControlNode).BeginInit();
      ((ISupportInitialize)this.panelControl1).BeginInit();
      this.panelControl1.SuspendLayout();
      this.xtraScrollableControl1.SuspendLayout();
      this.SuspendLayout();
      //
      // DragPanel
      //
      this.DragPanel.AllowDrop = true;
      this.DragPanel.BorderStyle = BorderStyle.FixedSingle;
      this.DragPanel.Dock = DockStyle.Fill;
      this.DragPanel.Location = new Point(0, 0);
      this.DragPanel.MaximumSize = new Size(4000, 4000);
      this.DragPanel.MinimumSize = new Size(833, 605);
      this.DragPanel.Name = "DragPanel";
      this.DragPanel.Nodes = null;
      this.DragPanel.SelectedNode = null;
      this.DragPanel.Size = new Size(833, 605);
      this.DragPanel.TabIndex = 0;
      this.DragPanel.SelectedNodeChanged += new EventHandler(this.nodeEditorDragPanel_SelectedNodeChanged);
      this.DragPanel.PreferredSizeChanged += new EventHandler(this.nodeEditorDragPanel_PreferredSizeChanged);
      this.DragPanel.NodeDrag += new ItemDraggedEventHandler(this.nodeEditorDragPanel_NodeDrag);
      this.DragPanel.OutputDrag += new ItemDraggedEventHandler(this.nodeEditorDragPanel_NodeDrag);
      this.DragPanel.DragDrop += new DragEventHandler(this.nodeEditorDragPanel_DragDrop);
      this.DragPanel.DragEnter += new DragEventHandler(this.nodeEditorDragPanel_DragEnter);
      //
      // panelControlMain
      //
      this.panelControlMain.Controls.Add(this.xtraTabControl1);
      this.panelControlMain.Controls.Add(this.panelControl1);
      this.panelControlMain.Dock = DockStyle.Right;
      this.panelControlMain.Location = new Point(833, 0);
      this.panelControlMain.Name = "panelControlMain";
      this.panelControlMain.Size = new Size(267, 605);
      this.panelControlMain.TabIndex = 1;
      //
      // xtraTabControl1
      //
      this.xtraTabControl1.Dock = DockStyle.Fill;
      this.xtraTabControl1.HeaderOrientation = TabOrientation.Horizontal;
      this.xtraTabControl1.Location = new Point(2, 59);
      this.xtraTabControl1.Name = "xtraTabControl1";
      this.xtraTabControl1.SelectedTabPage = this.xtraTabPageAddNode;
      this.xtraTabControl1.Size = new Size(263, 544);
      this.xtraTabControl1.TabIndex = 0;
      this.xtraTabControl1.TabPages.AddRange(new XtraTabPage[] {
        this.xtraTabPageAddNode,
        this.xtraTabPageAddFunction,
        this.xtraTabPageEditNode});
      //
      // xtraTabPageAddNode
      //
      this.xtraTabPageAddNode.Appearance.Header.Image = (Image)resources.GetObject("xtraTabPageAddNode.Appearance.Header.Image");
      this.xtraTabPageAddNode.Appearance.Header.Options.UseImage = true;
      this.xtraTabPageAddNode.Controls.Add(this.listBoxControlFunctions);
      this.xtraTabPageAddNode.Controls.Add(this.labelControl1);
      this.xtraTabPageAddNode.Name = "xtraTabPageAddNode";
      this.xtraTabPageAddNode.Size = new Size(257, 516);
      this.xtraTabPageAddNode.Text = "Add Function";
      //
      // listBoxControlFunctions
      //
      this.listBoxControlFunctions.Cursor = Cursors.Default;
      this.listBoxControlFunctions.Dock = DockStyle.Fill;
      this.listBoxControlFunctions.Location = new Point(0, 46);
      this.listBoxControlFunctions.Name = "listBoxControlFunctions";
      this.listBoxControlFunctions.Size = new Size(257, 470);
      this.listBoxControlFunctions.SortOrder = SortOrder.Ascending;
      this.listBoxControlFunctions.TabIndex = 0;
      this.listBoxControlFunctions.CustomItemDisplayText += new CustomItemDisplayTextEventHandler(this.listBoxControlFunctions_CustomItemDisplayText);
      this.listBoxControlFunctions.MouseDown += new MouseEventHandler(this.listBoxControlFunctions_MouseDown);
      this.listBoxControlFunctions.MouseLeave += new EventHandler(this.listBoxControlFunctions_MouseLeave);
      this.listBoxControlFunctions.MouseMove += new MouseEventHandler(this.listBoxControlFunctions_MouseMove);
      this.listBoxControlFunctions.MouseUp += new MouseEventHandler(this.listBoxControl1_MouseUp);
      //
      // labelControl1
      //
      this.labelControl1.Appearance.Font = new Font("Tahoma", 10F, FontStyle.Bold);
      this.labelControl1.Appearance.Options.UseFont = true;
      this.labelControl1.Appearance.Options.UseTextOptions = true;
      this.labelControl1.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
      this.labelControl1.Appearance.TextOptions.VAlignment = VertAlignment.Center;
      this.labelControl1.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
      this.labelControl1.AutoSizeMode = LabelAutoSizeMode.None;
      this.labelControl1.Dock = DockStyle.Top;
      this.labelControl1.Location = new Point(0, 0);
      this.labelControl1.Name = "labelControl1";
      this.labelControl1.Padding = new Padding(0, 10, 0, 20);
      this.labelControl1.Size = new Size(257, 46);
      this.labelControl1.TabIndex = 1;
      this.labelControl1.Text = "Drag and drop items to create nodes";
      //
      // xtraTabPageAddFunction
      //
      this.xtraTabPageAddFunction.Controls.Add(this.listBoxControlTables);
      this.xtraTabPageAddFunction.Controls.Add(this.labelControl2);
      this.xtraTabPageAddFunction.Name = "xtraTabPageAddFunction";
      this.xtraTabPageAddFunction.Size = new Size(257, 516);
      this.xtraTabPageAddFunction.Text = "Add Table";
      //
      // listBoxControlTables
      //
      this.listBoxControlTables.Cursor = Cursors.Default;
      this.listBoxControlTables.Dock = DockStyle.Fill;
      this.listBoxControlTables.Location = new Point(0, 46);
      this.listBoxControlTables.Name = "listBoxControlTables";
      this.listBoxControlTables.Size = new Size(257, 470);
      this.listBoxControlTables.SortOrder = SortOrder.Ascending;
      this.listBoxControlTables.TabIndex = 2;
      this.listBoxControlTables.CustomItemDisplayText += new CustomItemDisplayTextEventHandler(this.listBoxControlTables_CustomItemDisplayText);
      this.listBoxControlTables.MouseDown += new MouseEventHandler(this.listBoxControlTables_MouseDown);
      this.listBoxControlTables.MouseMove += new MouseEventHandler(this.listBoxControlTables_MouseMove);
      this.listBoxControlTables.MouseUp += new MouseEventHandler(this.listBoxControlTables_MouseUp);
      //
      // labelControl2
      //
      this.labelControl2.Appearance.Font = new Font("Tahoma", 10F, FontStyle.Bold);
      this.labelControl2.Appearance.Options.UseFont = true;
      this.labelControl2.Appearance.Options.UseTextOptions = true;
      this.labelControl2.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
      this.labelControl2.Appearance.TextOptions.VAlignment = VertAlignment.Center;
      this.labelControl2.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
      this.labelControl2.AutoSizeMode = LabelAutoSizeMode.None;
      this.labelControl2.Dock = DockStyle.Top;
      this.labelControl2.Location = new Point(0, 0);
      this.labelControl2.Name = "labelControl2";
      this.labelControl2.Padding = new Padding(0, 10, 0, 20);
      this.labelControl2.Size = new Size(257, 46);
      this.labelControl2.TabIndex = 3;
      this.labelControl2.Text = "Drag and drop items to create nodes";
      //
      // xtraTabPageEditNode
      //
      this.xtraTabPageEditNode.Controls.Add(this.propertyGridControlNode);
      this.xtraTabPageEditNode.Name = "xtraTabPageEditNode";
      this.xtraTabPageEditNode.Size = new Size(257, 516);
      this.xtraTabPageEditNode.Text = "Node Properties";
      //
      // propertyGridControlNode
      //
      this.propertyGridControlNode.Dock = DockStyle.Fill;
      this.propertyGridControlNode.Location = new Point(0, 0);
      this.propertyGridControlNode.Name = "propertyGridControlNode";
      this.propertyGridControlNode.Size = new Size(257, 516);
      this.propertyGridControlNode.TabIndex = 0;
      //
      // panelControl1
      //
      this.panelControl1.Controls.Add(this.simpleButtonInsertChannel);
      this.panelControl1.Dock = DockStyle.Top;
      this.panelControl1.Location = new Point(2, 2);
      this.panelControl1.Name = "panelControl1";
      this.panelControl1.Size = new Size(263, 57);
      this.panelControl1.TabIndex = 4;
      //
      // simpleButtonInsertChannel
      //
      this.simpleButtonInsertChannel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.simpleButtonInsertChannel.Image = (Image)resources.GetObject("simpleButtonInsertChannel.Image");
      this.simpleButtonInsertChannel.Location = new Point(19, 11);
      this.simpleButtonInsertChannel.Name = "simpleButtonInsertChannel";
      this.simpleButtonInsertChannel.Size = new Size(225, 35);
      this.simpleButtonInsertChannel.TabIndex = 3;
      this.simpleButtonInsertChannel.Text = "Add Channel";
      this.simpleButtonInsertChannel.Click += new EventHandler(this.simpleButtonChannelNodes_Click);
      //
      // xtraScrollableControl1
      //
      this.xtraScrollableControl1.AlwaysScrollActiveControlIntoView = false;
      this.xtraScrollableControl1.AutoScrollMinSize = new Size(833, 605);
      this.xtraScrollableControl1.Controls.Add(this.DragPanel);
      this.xtraScrollableControl1.Dock = DockStyle.Fill;
      this.xtraScrollableControl1.Location = new Point(0, 0);
      this.xtraScrollableControl1.Name = "xtraScrollableControl1";
      this.xtraScrollableControl1.Size = new Size(833, 605);
      this.xtraScrollableControl1.TabIndex = 2;
      //
      // toolTipControllerFunctionHelp
      //
      this.toolTipControllerFunctionHelp.AutoPopDelay = 50000000;
      this.toolTipControllerFunctionHelp.ReshowDelay = 5000000;
      //
      // NodeEditorControl
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.xtraScrollableControl1);
      this.Controls.Add(this.panelControlMain);
      this.Name = "NodeEditorControl";
      this.Size = new Size(1100, 605);
      ((ISupportInitialize)this.panelControlMain).EndInit();
      this.panelControlMain.ResumeLayout(false);
      ((ISupportInitialize)this.xtraTabControl1).EndInit();
      this.xtraTabControl1.ResumeLayout(false);
      this.xtraTabPageAddNode.ResumeLayout(false);
      ((ISupportInitialize)this.listBoxControlFunctions).EndInit();
      this.xtraTabPageAddFunction.ResumeLayout(false);
      ((ISupportInitialize)this.listBoxControlTables).EndInit();
      this.xtraTabPageEditNode.ResumeLayout(false);
      ((ISupportInitialize)this.propertyGridControlNode).EndInit();
      ((ISupportInitialize)this.panelControl1).EndInit();
      this.panelControl1.ResumeLayout(false);
      this.xtraScrollableControl1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
