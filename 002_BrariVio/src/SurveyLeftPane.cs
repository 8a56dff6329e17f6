/*
 * A panel that shows survey paths as a tree above a filterable grid and turns user actions into
 * calls on the session's main form. PopulateSurveyTree rebuilds the tree from a drawing layer, one
 * child of the single root per path and one grandchild per point. Before rebuilding, it records
 * the selection as indices and then restores it. Changing the tree selection makes the main form
 * analyse one path or all of them, while a grid selection locates access points by name. The
 * context menus delete or rename paths through the main form's path list and the scanner cache,
 * then call RefreshUI to rebuild the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Command;
using BrariVio.DisplayPannel;
using BrariVio.Framework;
using C1.Win.C1FlexGrid;
using System.Linq;

namespace BrariVio
{
    public partial class SurveyLeftPane : UserControl
    {
        #region 类型定义
        /// <summary>
        /// The type follows the node's depth: Null means nothing is selected, Root is the single
        /// top node, SurveyPath is a child of the root and SurveyPoint is a grandchild.
        /// SelectedNodeType works out which one applies.
        /// </summary>
        public enum NodeType { Null, Root, SurveyPath, SurveyPoint };
        #endregion

        #region 成员变量

        C1ContextMenu renameMenu;
        C1Command renameCommand;
        /// <summary>
        /// Holds the node that was selected after the last AfterSelect. Comparing its parent with
        /// the new selection's parent lets the code skip a new query when moving between points of
        /// the same path.
        /// </summary>
        TreeNode prevSelectedNode;
        #endregion

        #region 构造函数
        public SurveyLeftPane()
        {
            InitializeComponent();

            // This must run after InitializeComponent, because it adds the root to treeView1.
            // Every other method expects that root at Nodes[0].
            GenerateTreeView();
            InitializeContextMenu();
        }



        /// <summary>
        /// 生成树
        /// </summary>
        private void GenerateTreeView()
        {
            TreeNode root = new TreeNode();
            root.Name = "root";
            root.Text = "测试路径";
            treeView1.Nodes.Add(root);
            treeView1.Nodes[0].ExpandAll();
            // Starting at the root, whose Parent is null, means the first point selected always
            // has a different parent, so its path is analysed.
            prevSelectedNode = treeView1.Nodes[0];
        }

        /// <summary>
        /// 初始化菜单
        /// </summary>
        private void InitializeContextMenu()
        {
            renameMenu = new C1ContextMenu();
            renameCommand = new C1Command();
            renameMenu.CommandLinks.Add(new C1CommandLink(renameCommand));
            this.renameMenu.Name = "contextMenu1";
            renameMenu.VisualStyleBase = VisualStyle.Office2003Olive;
            this.renameCommand.Name = "RenameSurveyPath";
            this.renameCommand.Text = "重命名";
        }
        #endregion

        /// <summary>
        /// 将测量数据显示在路径树上
        /// </summary>
        /// <param name="survey_layer">已经存储的测量路径</param>
        public void PopulateSurveyTree(DrawingLayer survey_layer)
        {
            // The selection is saved as indices because Clear below discards the node objects
            // themselves.
            NodeType orgType = SelectedNodeType;
            TreeNode orgNode = treeView1.SelectedNode;
            int orgSelectedPathIndex = 0;
            int orgSelectedPointIndex = 0;

            switch (orgType)
            {
                case NodeType.SurveyPath:
                    orgSelectedPathIndex = orgNode.Index;
                    break;
                case NodeType.Null:
                case NodeType.Root:

                    break;
                default:
                    // This default branch is SurveyPoint. For example, "点 3" under the second path
                    // gives path index 1 and point index 2.
                    orgSelectedPathIndex = orgNode.Parent.Index;
                    orgSelectedPointIndex = orgNode.Index;
                    break;
            }
                
            TreeNode rootNode = treeView1.Nodes[0];
            rootNode.Nodes.Clear();

            // Every object in the layer is cast to SurveyPathDrawObj, so the layer may hold only
            // paths. Tree order matches list order, and the delete and rename handlers rely on
            // this to use node indices as list indices.
            foreach (DrawingObject d in survey_layer.m_objects)
            {
                SurveyPathDrawObj p = (SurveyPathDrawObj)d;
                TreeNode pathNode = new TreeNode(p.name);
                // SelectedNodeType decides by depth, not by this tag.
                pathNode.Tag = "SurveyPath";
                rootNode.Nodes.Add(pathNode);

                for (int i = 0; i < p.points.Count; i++)
                {
     
                    // Labels count from 1, so the point at list index 0 is shown as "点 1".
                    pathNode.Nodes.Add(new TreeNode("点 " + (i + 1)));

                }
            }

            treeView1.Nodes[0].ExpandAll();


            // Setting SelectedNode fires AfterSelect, which runs the analysis again. If the old
            // index is now out of range, the last path is chosen instead. For example, if index 2
            // of three paths was deleted, two remain and index 1 is selected.
            switch (orgType)
            {
                case NodeType.SurveyPath:
                    if (orgSelectedPathIndex <= treeView1.Nodes[0].Nodes.Count - 1)
                    {
                        treeView1.SelectedNode = treeView1.Nodes[0].Nodes[orgSelectedPathIndex];
                    }
                    else
                    {
                        treeView1.SelectedNode = treeView1.Nodes[0].LastNode;
                    }

                    break;

                case NodeType.Null:
                case NodeType.Root:

                    break;
                default:
                    // For a point, the code tries the same path and point first, then the last
                    // point of that path, then the last path. For example, after deleting point
                    // index 4 of a five-point path, point index 3 is selected.
                    if (orgSelectedPathIndex <= treeView1.Nodes[0].Nodes.Count - 1 &&
                        orgSelectedPointIndex <= treeView1.Nodes[0].Nodes[orgSelectedPathIndex].Nodes.Count -1)
                    {
                        treeView1.SelectedNode = treeView1.Nodes[0].Nodes[orgSelectedPathIndex].Nodes[orgSelectedPointIndex];
                    }
                    else if (orgSelectedPathIndex <= treeView1.Nodes[0].Nodes.Count - 1)
                    {
                        treeView1.SelectedNode = treeView1.Nodes[0].Nodes[orgSelectedPathIndex].LastNode;

                    }
                    else
                    {

                        treeView1.SelectedNode = treeView1.Nodes[0].LastNode;
                    }
                    break;
            }
           

           
           
        }

        /// <summary>
        /// The grid shows whatever list the caller binds here.
        /// </summary>
        public void SetDataGridView(object list)
        {
            c1FlexGrid1.DataSource = list;
        }

        /// <summary>
        /// 刷新UI树和数据表格
        /// </summary>
        /// <param name="survey_layer">测量路径图层</param>
        public void RefreshUI(DrawingLayer survey_layer, bool selectLastPath = false)
        {
            //null datasource first so the record data won't be refreshed in SelChange event
            c1FlexGrid1.DataSource = null;

            PopulateSurveyTree(survey_layer);

            // selectLastPath overrides the restored selection. Otherwise, when nothing or only the
            // root is selected and at least one path exists, the first path is selected, and
            // AfterSelect then analyses it.
            if (selectLastPath)
            {
                treeView1.SelectedNode = treeView1.Nodes[0].LastNode;
            }
            else
            {
                if (treeView1.Nodes[0].Nodes.Count != 0)
                {
                    if (SelectedNodeType == NodeType.Null || SelectedNodeType == NodeType.Root)
                    {
                        treeView1.SelectedNode = treeView1.Nodes[0].FirstNode;
                    }

                }
            }

            // Passing true also repaints the tree and the grid inside this control.
            this.Invalidate(true);
            
        }

        #region 左侧测量数据界面事件

        /// <summary>
        /// 数据表格
        /// </summary>
        public void c1FlexGrid1_SelChange(object sender, EventArgs e)
        {
            List<string> names = new List<string>();
            // With no selected rows, the method returns early and LocateAccessPoints is not
            // called.
            if(c1FlexGrid1.Rows.Selected.Count == 0) return;

            names.Clear();
            
            foreach (Row row in c1FlexGrid1.Rows.Selected)
            {

                // Rows hidden by the grid's filter are skipped even when they are selected.
                if(row.Visible)
                {
                    // Column 2 holds the names. Because of "as string", a cell that is not a
                    // string adds a null entry.
                    names.Add(c1FlexGrid1[row.Index, 2] as string);
                }

            }

            Session.Instance.MainForm.LocateAccessPoints(names);
        }
        #endregion


        #region 重命名路径或点事件
        /// <summary>
        /// 删除测量路径或测量点
        /// </summary>
        private void c1CommandDelete_Click(object sender, ClickEventArgs e)
        {
            // The handler acts on the current selection. NodeMouseClick selects the clicked node
            // before it opens this menu.
            TreeNode node = treeView1.SelectedNode;
            ArrayList paths = Session.Instance.MainForm.surveypath_drawing.m_objects;

            switch (SelectedNodeType)
            {
                case NodeType.SurveyPath:
                    if (MessageBox.Show(string.Format("确定要删除测量路径[{0}]吗？", node.Text), "删除测量路径", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        RemovePath(paths, node.Index);
                    break;
                // Removing the only point of a path removes the whole path and its cached data, so
                // no empty path is left in the list.
                case NodeType.SurveyPoint:
                    // delete only one point
                    if (node.Parent.Nodes.Count == 1)
                        RemovePath(paths, node.Parent.Index);
                    else
                        ((SurveyPathDrawObj)paths[node.Parent.Index]).points.RemoveAt(node.Index);
                    break;
            }

            //the tree has been changed just now
            if (paths.Count == 0)
            {
                // With no paths left, both propagation images are cleared so the display panel
                // draws neither.
                Session.Instance.MainForm.displayPannel.PropagationAPImage = null;
                Session.Instance.MainForm.displayPannel.PropagationSVImage = null;
            }
            // The rebuild restores the selection by index, falling back to the last path or point
            // that still exists.
            RefreshUI(Session.Instance.MainForm.surveypath_drawing);

            treeView1.Invalidate();
            Session.Instance.MainForm.displayPannel.Invalidate();     
            // This marks the project as modified after the delete.
            Session.Instance.ProjectChanged = true;
        }

        // A deleted path's data file goes with it.
        private static void RemovePath(ArrayList paths, int index)
        {
            // The cached data is keyed by the path name. It is deleted before the list entry
            // because the name is read from that entry.
            Session.Instance.MainForm.scanner.cache.DeleteData(((SurveyPathDrawObj)paths[index]).name);
            paths.RemoveAt(index);
        }

        /// <summary>
        /// 重命名测量点（包括测量路径），当前只有重命名路径功能
        /// </summary>
        private void c1CommandRename_Click(object sender, ClickEventArgs e)
        {
            SingleItemForm form = new SingleItemForm();
            form.SetText("重命名", "新名字", treeView1.SelectedNode.Text);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The new name is compared exactly with every path's name, including the selected
                // one, so entering the unchanged name is rejected as a duplicate.
                foreach (SurveyPathDrawObj path in Session.Instance.MainForm.surveypath_drawing.m_objects)
                {
                    if (path.name == form.GetAnswer())
                    {
                        MessageBox.Show("已存在相同名字的测量路径，请重新输入新名字。", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // 数据库中的数据更新=>更换名称
                Session.Instance.MainForm.scanner.cache.RenameData(treeView1.SelectedNode.Text, form.GetAnswer());

                // 当前路径名称
                ((SurveyPathDrawObj)Session.Instance.MainForm.surveypath_drawing.m_objects[treeView1.SelectedNode.Index]).name = form.GetAnswer();

                // Renaming uses SelectedNode.Index as the list index. That index is valid because
                // the rename command appears only in contextMenu1, which is shown only for path
                // nodes.
                RefreshUI(Session.Instance.MainForm.surveypath_drawing);
                treeView1.Invalidate();

                Session.Instance.ProjectChanged = true;
                return;
            }
        }
        #endregion



        /// <summary>
        /// 获取左侧树当前选定节点类型
        /// </summary>
        private NodeType SelectedNodeType
        {
            get
            {
                // The type is decided only by tree depth: no parent means root, the root as parent
                // means path, and anything deeper means point.
                TreeNode rootNode = treeView1.Nodes[0];
                TreeNode selectedNode = treeView1.SelectedNode;
                if (selectedNode == null)
                {
                    return NodeType.Null;
                }
                if (selectedNode.Parent == null)
                {
                    return NodeType.Root;
                }
                else if (selectedNode.Parent == rootNode)
                {
                    return NodeType.SurveyPath;
                }
                else
                {
                    return NodeType.SurveyPoint;
                }
            }
        }

        /// <summary>
        /// 得到当前选中的测量路径索引
        /// </summary>
        public int GetCurrentPathIndex()
        {
            // Returns -1 when nothing or only the root is selected; otherwise it returns the
            // path's position in the list.
            switch (SelectedNodeType)
            {
                case NodeType.SurveyPath:
                    return treeView1.SelectedNode.Index;
                case NodeType.SurveyPoint:
                    return treeView1.SelectedNode.Parent.Index;
                default:
                    return -1;
            }
        }



        /// <summary>
        /// 左侧树的鼠标点击事件，显示相应的右键菜单
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            // Any mouse button selects the node, so a right-click also fires AfterSelect before
            // the menu opens.
            treeView1.SelectedNode = e.Node;

            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            switch (SelectedNodeType)
            {
                case NodeType.SurveyPath:
                    contextMenu1.ShowContextMenu(this, new Point(e.X, e.Y));
                    break;
                case NodeType.SurveyPoint:
                    contextMenu2.ShowContextMenu(this, new Point(e.X, e.Y));
                    break;
                default:
                    break;
            }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The waiting window stays on screen, owned by the display panel, while the analysis
            // below runs. It is hidden and disposed once the analysis ends.
            Form waitingForm = new Form();
            waitingForm.Text = "正在查询该路径所包含的测量数据...";
            waitingForm.Size = new Size(350, 50);
            waitingForm.MinimizeBox = waitingForm.MaximizeBox = false;
            waitingForm.Show(Session.Instance.MainForm.displayPannel);

            MainForm main_form = Session.Instance.MainForm;

            switch (SelectedNodeType)
            {
                case NodeType.Root:
                    // Selecting the root analyses every path together.
                    main_form.AnalyseAllSurveyPath();
                    break;
                case NodeType.SurveyPath:
                    main_form.AnalyseSurveyPath(e.Node.Index);
                    break;
                case NodeType.SurveyPoint:
                    // prevSelectedNode.Parent is the previous node's path when a point was selected; for a
                    // path it is the root, so the path is analysed anew; moving between points of
                    // one path skips the query.
                    if (treeView1.SelectedNode.Parent != prevSelectedNode.Parent)
                    {
                        main_form.AnalyseSurveyPath(e.Node.Parent.Index);
                    }
                    break;
                default:
                    // Only the Null case reaches here, so the grid is cleared and the display is
                    // repainted.
                    c1FlexGrid1.DataSource = null;
                    main_form.displayPannel.Invalidate();
                    break;
            }

            // This is updated after the analysis so the next point selection is compared with this
            // one.
            prevSelectedNode = treeView1.SelectedNode;
            waitingForm.Hide();
            waitingForm.Dispose();
        }
    }
}
