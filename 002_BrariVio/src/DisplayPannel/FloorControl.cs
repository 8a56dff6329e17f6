using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BrariVio.Framework;

namespace BrariVio.DisplayPannel
{
    /// <summary>
    /// Left side of the main window: the floor list on top (one node per entry of
    /// MainForm.floorsDB, same order) and the pane of the current tab below it.
    /// </summary>
    public class FloorControl : UserControl
    {
        private const int FloorListHeight = 150;
        private SplitContainer splitContainer;
        private TreeViewCustom floorTree;
        private ContextMenuStrip floorMenu;
        private Control paneControl;
        // set while nodes change in code, so that AfterSelect does not switch floors
        private bool updating;
        // set when NewFloor finds several floors without a node (a project being loaded)
        private bool bulkLoad;
        // the floor under the mouse when the menu opened (else the selected one): the menu acts on it
        private TreeNode menuNode;

        public FloorControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.splitContainer = new SplitContainer();
            this.floorTree = new TreeViewCustom();
            this.floorMenu = new ContextMenuStrip();
            this.floorMenu.Items.Add("Add Floor", null, delegate { AddFloor(); });
            this.floorMenu.Items.Add("Rename Floor", null, delegate { if (menuNode != null) menuNode.BeginEdit(); });
            this.floorMenu.Items.Add("Delete Floor", null, delegate { DeleteFloor(menuNode); });
            this.floorMenu.Opening += delegate { menuNode = floorTree.GetNodeAt(floorTree.PointToClient(Cursor.Position)) ?? floorTree.SelectedNode; };
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Size = new Size(231, 574);
            this.splitContainer.SplitterDistance = FloorListHeight;
            this.splitContainer.Panel1.Controls.Add(this.floorTree);
            this.floorTree.DisplayMode = TreeViewCustom.DisplayType.NoIcon;
            this.floorTree.Dock = DockStyle.Fill;
            this.floorTree.HideSelection = false;
            this.floorTree.ShowLines = false;
            this.floorTree.ShowRootLines = false;
            this.floorTree.Name = "floorTree";
            this.floorTree.LabelEdit = true;
            this.floorTree.ContextMenuStrip = this.floorMenu;
            this.floorTree.AfterLabelEdit += new NodeLabelEditEventHandler(this.floorTree_AfterLabelEdit);
            this.floorTree.AfterSelect += new TreeViewEventHandler(this.floorTree_AfterSelect);
            this.Controls.Add(this.splitContainer);
            this.Name = "FloorControl";
            this.Size = new Size(231, 574);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public void SwapControl(UserControl control)
        {
            if (paneControl == control)
                return;
            splitContainer.Panel2.Controls.Clear();
            paneControl = control;
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                splitContainer.Panel2.Controls.Add(control);
            }
        }

        public TreeViewCustom GetTreeView()
        {
            return floorTree;
        }

        /// <summary>
        /// Shows the next floor of floorsDB that has no node yet; an empty name gives it the name
        /// "Floor n". When no floor is waiting, a new floor is created (MainForm.ProjectNewFloor).
        /// The new floor becomes the active one; after a load, the first floor does.
        /// </summary>
        public void NewFloor(string name)
        {
            ArrayList floors = Session.Instance.MainForm.floorsDB;
            int index = floorTree.Nodes.Count;
            if (index >= floors.Count)
            {
                AddFloor();
                return;
            }
            if (floors.Count - index > 1)
                bulkLoad = true;

            if (string.IsNullOrEmpty(name))
                name = "Floor " + (index + 1);
            ProjectFloor floor = (ProjectFloor)floors[index];
            floor.name = name;
            TreeNode node = new TreeNode(name);
            node.Tag = floor;
            updating = true;
            floorTree.Nodes.Add(node);
            updating = false;

            if (floorTree.Nodes.Count == floors.Count)
            {
                SelectFloor(bulkLoad ? 0 : index);
                bulkLoad = false;
            }
        }

        public void AddFloor()
        {
            try
            {
                Session.Instance.MainForm.ProjectNewFloor();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "New Floor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void DeleteFloor()
        {
            DeleteFloor(floorTree.SelectedNode);
        }

        /// <summary>
        /// Deletes the floor of the node; when it was the selected floor, the one now at its place
        /// becomes active. The last floor of a project is kept.
        /// </summary>
        public void DeleteFloor(TreeNode node)
        {
            if (node == null)
                return;
            MainForm mainForm = Session.Instance.MainForm;
            if (mainForm.floorsDB.Count <= 1)
            {
                MessageBox.Show("A project needs at least one floor.", "Delete Floor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            int index = node.Index;
            bool selected = node == floorTree.SelectedNode;
            mainForm.ProjectDeleteFloor(index);
            updating = true;
            floorTree.Nodes.RemoveAt(index);
            updating = false;
            if (selected)
                SelectFloor(Math.Min(index, floorTree.Nodes.Count - 1));
        }

        public void ClearAllFloors()
        {
            updating = true;
            floorTree.Nodes.Clear();
            updating = false;
            bulkLoad = false;
        }

        public void KeepSplitView()
        {
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = false;
            int max = splitContainer.Height - splitContainer.SplitterWidth - splitContainer.Panel2MinSize;
            if (max > splitContainer.Panel1MinSize)
                splitContainer.SplitterDistance = Math.Min(FloorListHeight, max);
        }

        public void RenameFloor(int id, string name)
        {
            if (id >= 0 && id < floorTree.Nodes.Count)
                floorTree.Nodes[id].Text = name;
        }

        /// <summary>
        /// Rebuilds the list from floorsDB after floors were moved or renamed elsewhere; the
        /// active floor stays selected and is not switched.
        /// </summary>
        public void RefreshList()
        {
            ArrayList floors = Session.Instance.MainForm.floorsDB;
            object active = floorTree.SelectedNode == null ? null : floorTree.SelectedNode.Tag;
            updating = true;
            floorTree.BeginUpdate();
            floorTree.Nodes.Clear();
            foreach (ProjectFloor floor in floors)
            {
                TreeNode node = new TreeNode(floor.name);
                node.Tag = floor;
                floorTree.Nodes.Add(node);
                if (floor == active)
                    floorTree.SelectedNode = node;
            }
            floorTree.EndUpdate();
            updating = false;
        }

        private void SelectFloor(int index)
        {
            if (index < 0)
                return;
            updating = true;
            floorTree.SelectedNode = floorTree.Nodes[index];
            updating = false;
            Session.Instance.MainForm.SetActiveFloor(index);
        }

        private void floorTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Label))
                e.CancelEdit = true;
            else
                Session.Instance.MainForm.RenameFloor(e.Node.Index, e.Label);
        }

        private void floorTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!updating && e.Node != null)
                Session.Instance.MainForm.SetActiveFloor(e.Node.Index);
        }
    }
}
