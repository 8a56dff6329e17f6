/*
 * A split pane that lists the access points of the main form's AP layer as children of one fixed
 * root tree node, with a key/value list below describing the selected one. RefreshUI rebuilds the
 * child nodes from a layer and, when given an index, fills the list from that AP and from hardware
 * data for its device. Selecting a node highlights the matching AP, recolours the nodes and
 * repaints the display panel. A right-click menu edits, deletes or opens antenna settings for the
 * selected AP. Child node indexes are taken to match positions in the layer's Objects list, so
 * every handler looks up its AP by SelectedNode.Index.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1List;
using BrariVio.DisplayPannel;
using BrariVio.Framework;
using BrariVio.Properties;

namespace BrariVio
{
    public class PlannerLeftPane : UserControl
    {
        private TreeViewCustom treeView;
        private C1List c1List;
        private System.ComponentModel.IContainer components;
        private C1CommandHolder c1CommandHolder;
        private C1ContextMenu c1ContextMenu;
        private C1CommandLink c1CommandLink;
        private C1Command cmdMenuEdit;
        private C1CommandLink c1CommandLink2;
        private C1Command cmdMenuAntenna;
        private C1CommandLink c1CommandLink3;
        private C1Command cmdMenuDelete;
        private SplitContainer splitContainer;

        public PlannerLeftPane()
        {
            this.InitializeComponent();
            this.InitTreeView();
        }

        /// <summary>
        /// Must run after InitializeComponent, because it adds the tree and the list into
        /// splitContainer panels created there.
        /// </summary>
        private void InitTreeView()
        {
            this.treeView = new TreeViewCustom();
            this.treeView.DisplayMode = TreeViewCustom.DisplayType.AccessPoint;
            this.treeView.Dock = DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "ap_list";
            this.treeView.Size = new System.Drawing.Size(190, 360);
            this.treeView.TabIndex = 0;
            this.treeView.HideSelection = false;
            this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.tree_nodeMouseClick);
            this.treeView.AfterSelect += new TreeViewEventHandler(this.tree_nodeSelected);
            // The single root node is created only here. RefreshNodes replaces just its children
            // and its text, so Nodes[0] stays present.
            TreeNode node = new TreeNode();
            node.Name = "Node0";
            node.Text = "中继器";
            this.treeView.Nodes.Add(node);
            this.treeView.Nodes[0].ExpandAll();
            this.c1List = new C1List();
            this.c1List.Dock = DockStyle.Fill;
            this.c1List.Caption = "Access Point Info";
            // In AddItem mode with ':' as the separator, a string such as Name:AP1 is split into
            // the Key and Value columns.
            this.c1List.DataMode = DataModeEnum.AddItem;
            this.c1List.AddItemSeparator = ':';
            this.c1List.AddItemCols = 0;
            this.c1List.AllowColMove = false;
            this.c1List.AllowRowSizing = RowSizingEnum.AllRows;
            this.c1List.AllowSort = false;
            this.c1List.AlternatingRows = false;
            this.c1List.CaptionHeight = 17;
            this.c1List.CellTips = CellTipEnum.NoCellTips;
            this.c1List.CellTipsWidth = 0;
            this.c1List.ColumnCaptionHeight = 17;
            this.c1List.ColumnFooterHeight = 17;
            this.c1List.ColumnWidth = -1;
            this.c1List.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.c1List.DefColWidth = 0;
            this.c1List.IntegralHeight = false;
            this.c1List.ItemHeight = 15;
            this.c1List.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.c1List.RowDivider.Style = LineStyleEnum.None;
            this.c1List.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.splitContainer.Panel1.Controls.Add(this.treeView);
            this.splitContainer.Panel2.Controls.Add(this.c1List);
        }

        /// <summary>
        /// index is a position among the root's children, and an out-of-range index throws.
        /// Changing SelectedNode raises AfterSelect, which runs tree_nodeSelected.
        /// </summary>
        public void SetSelectionIndex(int index)
        {
            this.treeView.SelectedNode = this.treeView.Nodes[0].Nodes[index];
        }

        /// <summary>
        /// Passing a layer rebuilds the nodes first. The default index of -1 only clears the info
        /// list. With an index, the AP is read from the main form's layer rather than from
        /// ap_drawing, which may be null.
        /// </summary>
        public void RefreshUI(BrariVio.APLayer ap_drawing, int index = -1)
        {
            if (ap_drawing != null)
                this.RefreshNodes(ap_drawing);
            if (index != -1)
            {
                // If this node is not already selected, this raises AfterSelect, and
                // tree_nodeSelected then calls back here with null and the same index.
                this.treeView.SelectedNode = this.treeView.Nodes[0].Nodes[index];
                AccessPoint accessPoint = Session.Instance.MainForm.ap_drawing.Objects[index];
                this.c1List.ClearItems();
                this.c1List.AddItemTitles("Key:Value");
                this.c1List.AddItem("Name:" + accessPoint.name);
                this.c1List.AddItem("AP Model:" + accessPoint.device_name_text);
                // The radio tuner rows for the AP's device are queried again on every refresh to
                // find the radio it uses.
                HardwareDataSetTableAdapters.radio_tunersTableAdapter radioTunersTableAdapter = new HardwareDataSetTableAdapters.radio_tunersTableAdapter();
                HardwareDataSet hardwareDataSet = new HardwareDataSet();
                radioTunersTableAdapter.FillByDevice(hardwareDataSet.radio_tuners, accessPoint.device_id);
                foreach (HardwareDataSet.radio_tunersRow radioTunersRow in hardwareDataSet.radio_tuners)
                {
                    // The frequency is divided by 1000 for display, so a stored 2400 shows as
                    // 2.4GHz.
                    string radioText = "Radio " + radioTunersRow.radio.ToString() + "  Frequency " + (radioTunersRow.frequency / 1000.0).ToString() + "GHz";
                    // Only a tuner matching both the AP's radio_id and its tuner_id is listed. If
                    // none match, no Selected Radio row appears.
                    if (radioTunersRow.radio == accessPoint.radio_id && radioTunersRow.tuner_id == accessPoint.tuner_id)
                    {
                        this.c1List.AddItem("Selected Radio:" + radioText);
                    }
                }
                this.c1List.AddItem("Orientation:" + (accessPoint.orientation == AccessPoint.Orientation.Horizontal ? "Horizontal" : "Vertical"));
                this.c1List.AddItem("Show Coverage:" + accessPoint.enabled.ToString());
            }
            else
                this.c1List.ClearItems();
        }

        /// <summary>
        /// Adds one child per AP in list order, so node index equals list index. An AP flagged
        /// Highlighted becomes the selected node, and if several are flagged the last one wins.
        /// </summary>
        private void RefreshNodes(BrariVio.APLayer ap_drawing)
        {
            TreeNode rootNode = this.treeView.Nodes[0];
            // Removing the selected node selects another one, whose index may not exist in the new layer.
            this.treeView.AfterSelect -= new TreeViewEventHandler(this.tree_nodeSelected);
            rootNode.Nodes.Clear();
            // Events are reattached before the loop, so selecting a highlighted AP's node below
            // does run tree_nodeSelected.
            this.treeView.AfterSelect += new TreeViewEventHandler(this.tree_nodeSelected);
            foreach (AccessPoint accessPoint in ap_drawing.Objects)
            {
                TreeNode apNode = new TreeNode(accessPoint.name);
                apNode.Tag = "AP";
                rootNode.Nodes.Add(apNode);
                if (accessPoint.Highlighted)
                    this.treeView.SelectedNode = apNode;
            }
            string str = "中继器";
            // The root caption shows the count only when there is at least one AP. For example,
            // three APs put 3 in parentheses after the label.
            if (ap_drawing.Objects.Count > 0)
                str = string.Format("中继器 ({0})", ap_drawing.Objects.Count.ToString());
            rootNode.Text = str;
            this.treeView.Nodes[0].ExpandAll();
        }

        /// <summary>
        /// Any click selects the node first, so the menu commands act on the clicked node. The menu
        /// opens only on a right click on a child node, never on the root.
        /// </summary>
        private void tree_nodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this.treeView.SelectedNode = e.Node;
            if (e.Node.Parent == null || e.Button != MouseButtons.Right)
                return;
            this.c1ContextMenu.ShowContextMenu(this, new System.Drawing.Point(e.X, e.Y));
        }

        /// <summary>
        /// For a child node, the info list is filled and only the AP at the same index is
        /// highlighted. Selecting the root clears the list and every highlight. Node colours and
        /// icons are then updated and the display panel repainted.
        /// </summary>
        private void tree_nodeSelected(object sender, TreeViewEventArgs e)
        {
            MainForm mainForm = Session.Instance.MainForm;
            if (e.Node.Parent != null)
            {
                this.RefreshUI(null, e.Node.Index);
                ArrayList apDevices = mainForm.ap_drawing.get_ap_devices();
                for (int index = 0; index < apDevices.Count; ++index)
                    ((AccessPoint) apDevices[index]).Highlighted = index == e.Node.Index;
            }
            else
            {
                this.RefreshUI(null, -1);
                foreach (AccessPoint accessPoint in mainForm.ap_drawing.get_ap_devices())
                    accessPoint.Highlighted = false;
            }
            // The selected child gets image index 1 and the others 0. Setting both ImageIndex and
            // SelectedImageIndex keeps the icon from switching when selection changes.
            foreach (TreeNode node in this.treeView.Nodes[0].Nodes)
            {
                if (node.IsSelected)
                {
                    node.ForeColor = Color.LightSeaGreen;
                    node.ImageIndex = 1;
                    node.SelectedImageIndex = 1;
                }
                else
                {
                    node.ForeColor = System.Drawing.Color.Black;
                    node.ImageIndex = 0;
                    node.SelectedImageIndex = 0;
                }
            }
            mainForm.displayPannel.Invalidate();
        }

        /// <summary>
        /// Works on a new AccessPoint built from the original and stores it back at the same index
        /// only on OK. It then runs the main form's updates, coverage and repaint, rebuilds the
        /// pane with that index reselected, and marks the project changed.
        /// </summary>
        private void editClick(object sender, ClickEventArgs e)
        {
            // The menu only opens after a right click on a child node, which selects that node, so
            // this index refers to an AP position.
            int index = this.treeView.SelectedNode.Index;
            MainForm mainForm = Session.Instance.MainForm;
            AccessPoint originalAp = Session.Instance.MainForm.ap_drawing.Objects[index];
            EditAccessPointForm accessPointForm = new EditAccessPointForm();
            AccessPoint editedAp = new AccessPoint(originalAp);
            accessPointForm.SetAccessPoint(editedAp, mainForm.zalnoFenDB, mainForm.ap_drawing);
            DialogResult result = accessPointForm.ShowDialog();
            // The dialog result is already captured, so the form can be disposed before it is
            // checked.
            accessPointForm.Dispose();
            if (result != DialogResult.OK)
                return;
            editedAp.UpdateTextNames();
            mainForm.ap_drawing.Objects[index] = editedAp;
            mainForm.RTDoUpdate();
            // The edited AP, not the original, is the one passed to UpdateCoverage.
            mainForm.UpdateCoverage(editedAp);
            mainForm.displayPannel.Invalidate();
            this.RefreshUI(mainForm.ap_drawing, index);
            Session.Instance.ProjectChanged = true;
        }

        /// <summary>
        /// Removes the selected AP from the layer and passes it to UpdateCoverage. The nodes are
        /// then rebuilt without an index, which clears the info list.
        /// </summary>
        private void deleteClick(object sender, ClickEventArgs e)
        {
            int index = this.treeView.SelectedNode.Index;
            MainForm mainForm = Session.Instance.MainForm;
            AccessPoint ap = Session.Instance.MainForm.ap_drawing.Objects[index];
            mainForm.ap_drawing.Objects.Remove(ap);
            mainForm.UpdateCoverage(ap);
            mainForm.displayPannel.Invalidate();
            this.RefreshUI(mainForm.ap_drawing);
            Session.Instance.ProjectChanged = true;
        }

        /// <summary>
        /// Opens the antenna dialog with only the selected AP's device id. Nothing is written back
        /// to the AP or to the project here.
        /// </summary>
        private void antennaClick(object sender, ClickEventArgs e)
        {
            AccessPoint accessPoint = Session.Instance.MainForm.ap_drawing.Objects[this.treeView.SelectedNode.Index];
            AntennaForm antennaForm = new AntennaForm();
            antennaForm.device_id = accessPoint.device_id;
            antennaForm.ShowDialog();
            antennaForm.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the context menu, with edit as the default item followed by antenna and delete by
        /// SortOrder, and a horizontally split container. The tree and the list are added later by
        /// InitTreeView.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1CommandHolder = new C1CommandHolder();
            this.c1ContextMenu = new C1ContextMenu();
            this.c1CommandLink = new C1CommandLink();
            this.cmdMenuEdit = new C1Command();
            this.c1CommandLink2 = new C1CommandLink();
            this.cmdMenuAntenna = new C1Command();
            this.c1CommandLink3 = new C1CommandLink();
            this.cmdMenuDelete = new C1Command();
            this.splitContainer = new SplitContainer();
            ((ISupportInitialize) this.c1CommandHolder).BeginInit();
            ((ISupportInitialize) this.splitContainer).BeginInit();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            this.c1CommandHolder.Commands.Add(this.c1ContextMenu);
            this.c1CommandHolder.Commands.Add(this.cmdMenuEdit);
            this.c1CommandHolder.Commands.Add(this.cmdMenuAntenna);
            this.c1CommandHolder.Commands.Add(this.cmdMenuDelete);
            this.c1CommandHolder.Owner = this;
            this.c1ContextMenu.CommandLinks.AddRange(new C1CommandLink[3]
      {
        this.c1CommandLink,
        this.c1CommandLink2,
        this.c1CommandLink3
      });
            this.c1ContextMenu.Name = "apContextMenu";
            this.c1ContextMenu.VisualStyleBase = VisualStyle.Office2010Blue;
            this.c1CommandLink.Command = this.cmdMenuEdit;
            this.c1CommandLink.DefaultItem = true;
            this.cmdMenuEdit.Name = "cmdMenuEdit";
            this.cmdMenuEdit.Text = "属性";
            this.cmdMenuEdit.Click += new ClickEventHandler(this.editClick);
            this.c1CommandLink2.Command = this.cmdMenuAntenna;
            this.c1CommandLink2.SortOrder = 1;
            this.cmdMenuAntenna.Name = "cmdMenuAntenna";
            this.cmdMenuAntenna.Text = "设置指向";
            this.cmdMenuAntenna.Click += new ClickEventHandler(this.antennaClick);
            this.c1CommandLink3.Command = this.cmdMenuDelete;
            this.c1CommandLink3.SortOrder = 2;
            this.cmdMenuDelete.Name = "cmdMenuDelete";
            this.cmdMenuDelete.Text = "删除";
            this.cmdMenuDelete.Click += new ClickEventHandler(this.deleteClick);
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Size = new System.Drawing.Size(207, 405);
            this.splitContainer.SplitterDistance = 285;
            this.splitContainer.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Margin = new Padding(2);
            this.Name = "PlannerLeftPane";
            this.Size = new System.Drawing.Size(207, 405);
            ((ISupportInitialize) this.c1CommandHolder).EndInit();
            ((ISupportInitialize) this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
