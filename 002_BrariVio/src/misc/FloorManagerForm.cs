/*
 * Lists the project's floors and lets the user reorder or rename them through the main form. Each
 * change is made by a main-form method, after which the list box is rebuilt from the shared floor
 * list and the selection is restored by index. Selection changes decide which buttons are enabled,
 * and closing refreshes the main form's floor control.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BrariVio.Framework;

namespace BrariVio.misc
{
    public partial class FloorManagerForm : Form
    {
        /// <summary>
        /// Refers to the same ArrayList object that floorsDB held at construction.
        /// </summary>
        private ArrayList floors;
        
        public FloorManagerForm ()
        {
            InitializeComponent();
            floors = Session.Instance.MainForm.floorsDB;
            refresh();
        }

        /// <summary>
        /// With the default of -1, the first floor is selected when any exist; an empty list leaves
        /// nothing selected.
        /// </summary>
        private void refresh(int selected = -1)
        {
            lbFloors.Items.Clear();
            foreach (ProjectFloor floor in floors)
            {
                lbFloors.Items.Add(floor.name);
            }

            lbFloors.SelectedIndex = selected;

            if (lbFloors.Items.Count > 0 && lbFloors.SelectedIndex == -1)
            {
                lbFloors.SelectedIndex = 0;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Session.Instance.MainForm.FloorControl.RefreshList();
            this.Close();
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            int index = lbFloors.SelectedIndex;
            Session.Instance.MainForm.MoveFloorUp(index);
            refresh(index);
            // Moves the selection to the floor's new position, for example from 2 to 1.
            lbFloors.SelectedIndex = index - 1;
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            int index = lbFloors.SelectedIndex;
            Session.Instance.MainForm.MoveFloorDown(index);
            refresh(index);
            lbFloors.SelectedIndex = index + 1;
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            int index = lbFloors.SelectedIndex;
            SingleItemForm renameForm = new SingleItemForm();
            // The current name fills the prompt, and cancelling changes nothing.
            renameForm.SetText("New name", "Please type the new name for the floor", ((ProjectFloor)floors[index]).name);
            if (renameForm.ShowDialog() == DialogResult.OK)
            {
                Session.Instance.MainForm.RenameFloor(index, renameForm.GetAnswer());
                refresh(index);
            }
        }

        private void lbFloors_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnMoveUp.Enabled = true;
            btnMoveDown.Enabled = true;
            btnRename.Enabled = true;

            if (lbFloors.SelectedIndex == 0)
            {
                btnMoveUp.Enabled = false;
            }

            // With a single floor, up and down are both disabled, since index 0 is also the last
            // index.
            if (lbFloors.SelectedIndex == floors.Count - 1)
            {
                btnMoveDown.Enabled = false;
            }

            // With no selection every action is off, because rename would index the list.
            if (lbFloors.SelectedIndex == -1)
            {
                btnMoveUp.Enabled = false;
                btnMoveDown.Enabled = false;
                btnRename.Enabled = false;
                return;
            }
        }
    }
}
