/*
 * Shows location-tracking data as a tree placed in the top panel of a horizontal split container.
 * RefreshUI may be called from any thread: it marshals to the UI thread with Invoke.
 * RefreshUIInternal then records the selection by position, clears and refills the six categories,
 * and reselects the nearest node that still exists. The data comes from the drawing layer's
 * ZalnoFen objects and from the main form's device table, last scan and location results.
 * Selecting a node reports its type and index to the main form through LocationTrackingSetUI.
 */
using System;
using System.Web;
using System.Drawing;
using System.Windows.Forms;
using BrariVio.Framework;
using BrariVio.DisplayPannel;
using BrariVio.LocationTracking;

namespace BrariVio
{
    /// <summary>
    /// Side pane holding a tree under one "LOCATION TRACKING" root; its child order (ZalnoFen,
    /// SSID, Access Point, client, rogue AP, tracked station) is what GetNodeType and
    /// RefreshUIInternal index by position.
    /// </summary>
    public class LocationLeftPane : UserControl
    {
        #region Class properties
        private TreeViewCustom treeViewLocation;
        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1ContextMenu c1ContextMenu1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Node is a category directly under the root, and the last six values name the category a
        /// leaf belongs to. Null means nothing is selected or the node lies deeper than a leaf.
        /// </summary>
        public enum NodeType
        {
            Null,
            Root,
            Node,
            ZalnoFen,
            SSID,
            AccessPoint,
            Client,
            RogueAP,
            TrackedStation
        };

        /// <summary>
        /// Position of the selected node among the ZalnoFen leaves, or -1 when nothing or anything
        /// else is selected.
        /// </summary>
        public int SelectedZalnoFenIndex
        {
            get
            {
                if (treeViewLocation.SelectedNode != null && treeViewLocation.SelectedNode.Parent == this.treeViewLocation.Nodes[0].Nodes[0])
                    return treeViewLocation.SelectedNode.Index;
                else
                    return -1;
            }
        }
        #endregion

        public LocationLeftPane()
        {
            InitializeComponent();
            // InitializeComponent runs first because SetupPanel adds the tree into
            // splitContainer1, which it creates.
            SetupPanel();
        }
        private void SetupPanel()
        {
            // Now we set up the TreeView.
            this.treeViewLocation = new TreeViewCustom();
            this.treeViewLocation.DisplayMode = TreeViewCustom.DisplayType.NoIcon;
            this.treeViewLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewLocation.Location = new System.Drawing.Point(0, 0);
            this.treeViewLocation.Name = "treeViewLocation";
            this.treeViewLocation.Size = new System.Drawing.Size(190, 360);
            this.treeViewLocation.TabIndex = 0;
            this.treeViewLocation.HideSelection = false;
            this.treeViewLocation.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeViewLocation_NodeMouseClick);
            this.treeViewLocation.AfterSelect += new TreeViewEventHandler(treeViewLocation_AfterSelect);
            // for later, if there's a root and some children
            this.treeViewLocation.Nodes.Add("LOCATION TRACKING");
            // With null nothing is built, so the root has no categories until the first refresh
            // with a drawing layer.
            this.RefreshUI(null);

            // set up the splitter panel
            this.splitContainer1.Panel1.Controls.Add(this.treeViewLocation);
            return;
        }

        /// <summary>
        /// Classifies the selection by comparing its parent with the root and then with each
        /// category node in turn. The category checks are only reached for leaves, and a leaf can
        /// only exist once the six categories have been added.
        /// </summary>
        private NodeType GetNodeType()
        {
            TreeNode root = treeViewLocation.Nodes[0];

            TreeNode node = treeViewLocation.SelectedNode;

            if (node == null)
                return NodeType.Null;

            if (node.Parent == null)
                return NodeType.Root;

            if (node.Parent == root)
                return NodeType.Node;

            if (node.Parent == root.Nodes[0])
                return NodeType.ZalnoFen;

            if (node.Parent == root.Nodes[1])
                return NodeType.SSID;

            if (node.Parent == root.Nodes[2])
                return NodeType.AccessPoint;

            if (node.Parent == root.Nodes[3])
                return NodeType.Client;

            if (node.Parent == root.Nodes[4])
                return NodeType.RogueAP;

            if (node.Parent == root.Nodes[5])
                return NodeType.TrackedStation;

            return NodeType.Null;
        }

        /// <summary>
        /// Delegate to support single thread for drawing - Passing the drawing layer as parameter
        /// because for some reason the other thread does not update this control as expected. If 
        /// we pass it as a parameter, we avoid problems with multi thread synchronization
        /// </summary>
        /// <param name="lt_drawing">The location tracking drawing layer.</param>
        public delegate void RefreshUICallBack(DrawingLayer lt_drawing);

        public void RefreshUI(DrawingLayer lt_drawing)
        {
            //If this UserControl is to be called from a different thread which is the case,
            //use the Delegate Invokation in C#
            if (this.InvokeRequired)
            {
                // Invoke waits for the UI thread to run the call, so the calling thread blocks
                // until the tree has been rebuilt.
                this.Invoke(new RefreshUICallBack(RefreshUI), new object[] { lt_drawing });
                return;
            }

            //<-- Else this is the UI thread, good to go -->
            if (lt_drawing != null) 
                RefreshUIInternal(lt_drawing);
        }
        private void RefreshUIInternal(DrawingLayer a_lt_drawing)
        {
            // Type and indices are captured before the categories are cleared, because clearing
            // removes the selected node itself.
            NodeType nNodeType = this.GetNodeType();
            // keep our position in the tree
            TreeNode oldNode = this.treeViewLocation.SelectedNode;
            int nodeIndex = 0;
            int leafIndex = 0;
            switch (nNodeType)
            {
                case NodeType.Node:
                    nodeIndex = oldNode.Index;
                    break;
                case NodeType.Null:
                case NodeType.Root:
                    break;
                default:
                    // For a leaf, nodeIndex is its category and leafIndex its position inside it;
                    // e.g. the third SSID gives 1 and 2.
                    nodeIndex = oldNode.Parent.Index;
                    leafIndex = oldNode.Index;
                    break;
            }
            // outer tree structure to maintain position in the tree when refresh the tree
            TreeNode root = this.treeViewLocation.Nodes[0];
            root.Nodes.Clear();
            root.Nodes.Add("ZALNOFEN LOCATION TRACKING");
            root.Nodes.Add("SSID");
            root.Nodes.Add("Access Point");
            root.Nodes.Add("Mobile/Mesh Client");
            root.Nodes.Add("Rogue AP");
            root.Nodes.Add("Tracked Station");
            root.ExpandAll();
            // populate the nodes
            foreach (ZalnoFen zalnoFen in a_lt_drawing.m_objects)
            {
                root.Nodes[0].Nodes.Add(zalnoFen.Name);
                if (zalnoFen.APList != null)
                    foreach (AP theAP in zalnoFen.APList)
                        root.Nodes[1].Nodes.Add(theAP.SSID);
            }
            FillCategories(root, a_lt_drawing);
            // Expanded again so the children just added show open.
            root.ExpandAll();
            // Reselection falls back step by step: first the same category and leaf position, then
            // that category's last leaf, then the last category. For example, if the third of
            // three SSIDs was selected and only two remain, the second is chosen. An empty
            // category has no last node, which leaves nothing selected. Setting SelectedNode
            // raises AfterSelect, so the main form hears of the restored selection.
            switch (nNodeType)
            {
                case NodeType.Node:
                    if (nodeIndex <= this.treeViewLocation.Nodes[0].Nodes.Count-1)
                        this.treeViewLocation.SelectedNode = this.treeViewLocation.Nodes[0].Nodes[nodeIndex];
                    else
                        this.treeViewLocation.SelectedNode = this.treeViewLocation.Nodes[0].LastNode;
                    break;
                case NodeType.Null:
                case NodeType.Root:
                    break;
                default:
                    if (nodeIndex <= this.treeViewLocation.Nodes[0].Nodes.Count-1 && leafIndex <= this.treeViewLocation.Nodes[0].Nodes[nodeIndex].Nodes.Count-1)
                        this.treeViewLocation.SelectedNode = this.treeViewLocation.Nodes[0].Nodes[nodeIndex].Nodes[leafIndex];
                    else if (nodeIndex <= this.treeViewLocation.Nodes[0].Nodes.Count-1)
                        this.treeViewLocation.SelectedNode = this.treeViewLocation.Nodes[0].Nodes[nodeIndex].LastNode;
                    else
                        this.treeViewLocation.SelectedNode = this.treeViewLocation.Nodes[0].LastNode;
                    break;
            }
        }

        // Access points (same order as the SSIDs), their polled client counts, scanned APs no
        // controller reports, and the devices located this session.
        private void FillCategories(TreeNode root, DrawingLayer a_lt_drawing)
        {
            // With no main form only the Access Point category is filled, since clients, rogue APs
            // and tracked stations all need its data.
            MainForm main = Session.Instance.MainForm;
            foreach (ZalnoFen zalnoFen in a_lt_drawing.m_objects)
            {
                if (zalnoFen.APList == null)
                    continue;
                foreach (AP theAP in zalnoFen.APList)
                {
                    root.Nodes[2].Nodes.Add(theAP.MacAddress + (theAP.IsPlaced ? " (placed)" : ""));
                    if (main == null)
                        continue;
                    // Each device row whose wtp_id equals the AP's MAC exactly and has any clients
                    // adds a leaf; radio counts of 3 and 2 give "<SSID>: 5 clients".
                    foreach (RTHeatMap.ZalnoFenDS.wtp_devicesRow d in main.zalnoFenDB.wtp_devices)
                        if (d.wtp_id == theAP.MacAddress && d.radio1_clients + d.radio2_clients > 0)
                            root.Nodes[3].Nodes.Add(theAP.SSID + ": " + (d.radio1_clients + d.radio2_clients) + " clients");
                }
            }
            if (main == null)
                return;
            // A scanned AP counts as known when its SSID matches any AP's SSID, or its BSSID
            // matches any MAC ignoring case; only the rest are listed as rogue.
            foreach (WlanAP w in main.LocationCalibration.LastScan)
            {
                bool known = false;
                foreach (ZalnoFen zalnoFen in a_lt_drawing.m_objects)
                    if (zalnoFen.APList != null)
                        foreach (AP theAP in zalnoFen.APList)
                            known |= w.ssid == theAP.SSID || string.Equals(w.bssid, theAP.MacAddress, StringComparison.OrdinalIgnoreCase);
                if (!known)
                    root.Nodes[4].Nodes.Add(w.ssid + " (" + w.bssid + ")");
            }
            // Without a positive scale, ppm falls back to 1, and positions then show raw pixel
            // coordinates. For example, spot (250, 100) at 50 ppm shows "5.0 m, 2.0 m".
            double ppm = main.LocationResults.dimension_ppm > 0 ? main.LocationResults.dimension_ppm : 1;
            for (int i = 0; i < main.LocationResults.Located.Count; i++)
            {
                Point spot = main.LocationResults.Located[i].Spot;
                root.Nodes[5].Nodes.Add(string.Format("Device {0}: {1:0.0} m, {2:0.0} m", i + 1, spot.X / ppm, spot.Y / ppm));
            }
        }

        private void treeViewLocation_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

        }

        /// <summary>
        /// The index is the node's position within its own parent, so its meaning depends on the
        /// type passed with it; this also runs when RefreshUIInternal restores a selection.
        /// </summary>
        private void treeViewLocation_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Session.Instance.MainForm.LocationTrackingSetUI(GetNodeType(), e.Node.Index);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup of the C1 context-menu holder and the horizontal split container;
        /// the tree is created later in SetupPanel, not here.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.c1ContextMenu1 = new C1.Win.C1Command.C1ContextMenu();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1ContextMenu1);
            this.c1CommandHolder1.Owner = this;
            // 
            // c1ContextMenu1
            // 
            this.c1ContextMenu1.Name = "c1ContextMenu1";
            this.c1ContextMenu1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Size = new System.Drawing.Size(207, 405);
            this.splitContainer1.SplitterDistance = 285;
            this.splitContainer1.TabIndex = 0;
            // 
            // LocationLeftPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "LocationLeftPane";
            this.Size = new System.Drawing.Size(207, 405);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
