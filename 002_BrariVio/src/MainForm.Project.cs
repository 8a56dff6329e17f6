/*
 * Handles floorplan editing and the project lifecycle on the main ribbon form. Ribbon toggles pick
 * an edit mode. A mouse press on the floorplan panel then starts a wall or a scale line. On
 * release the wall is kept or dropped, and a scale line becomes the pixels-per-unit scale stored
 * on the current floor's layer. Projects hold a list of floors in floorsDB, and SetActiveFloor
 * points both the form's and the panel's layer fields at one floor before rebuilding every view
 * from them. New, Open, Close and Exit first pass through ConfirmSaveChanges, which relies on the
 * shared Session.Instance.ProjectChanged flag that the edits here set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BrariVio.Framework;
using C1.Win.C1Ribbon;

using C1.Win.C1Input;
using C1.Win.C1Command;
using BrariVio.misc;
using System.Net;

using System.Runtime;
using BrariVio.DisplayPannel;
using System.Diagnostics;
using C1.Win.C1Chart;
using System.Xml.Serialization;
using Ionic.Zip;
using Tamir.SharpSsh.jsch;

namespace BrariVio
{	
	public partial class MainForm : C1RibbonForm
    {
        /// <summary>
        /// Handles the Show Grid Line <see cref="RibbonToggleButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void OnGridToggleClick(object sender, EventArgs e)
        {
            // A pressed toggle means the grid is hidden, and the caption names what the next click
            // will do. Invalidate(true) also repaints the panel's child controls.
            if (gridToggle.Pressed == true)
            {
                displayPannel.show_grid = false;
                gridToggle.Text = "Show Grid Line";
            }
            else
            {
                displayPannel.show_grid = true;
                gridToggle.Text = "Hide Grid Line";
            }

            displayPannel.Invalidate(true);
        }

        /// <summary>
        /// Handles the Clear All <see cref="RibbonButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        void OnClearFloorplanClick(object sender, EventArgs e)
        {
            // Only a Yes answer clears the objects. The project is then marked changed, so closing
            // it will prompt to save.
            if (MessageBox.Show("Do you really want to clear all drawn floorplan objects?", "Floorplan Objects", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                displayPannel.ClearFloorplanObjects();
                FloorplanChanged();
                Session.Instance.ProjectChanged = true;
            }
        }

        /// <summary>
        /// Handles the Undo <see cref="RibbonButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        void OnUndoClick(object sender, EventArgs e)
        {
            displayPannel.UndoLastFloorplanObject();
            FloorplanChanged();
            Session.Instance.ProjectChanged = true;
        }

        /// <summary>
        /// Handles the cursor mode <see cref="RibbonToggleButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void ActivateCursorMode(object sender, EventArgs e)
        {
            // The four mode toggles act as one radio group, because each mode handler unpresses
            // the other three. Cursor mode turns the panel's cursor display off and wall mode
            // turns it on. The dimension and move modes leave it as it was.
            obstructionToggle.Pressed = false;
            dimensionToggle.Pressed = false;
            moveToggle.Pressed = false;
            displayPannel.show_cursor = false;
            displayPannel.Invalidate();
        }

        /// <summary>
        /// Handles the Set Cursor <see cref="RibbonToggleButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void OnObstructionModeSelected(object sender, EventArgs e)
        {
            // Wall mode: the mouse-down handler starts walls only while obstructionToggle is
            // pressed.
            cursorToggle.Pressed = false;
            dimensionToggle.Pressed = false;
            moveToggle.Pressed = false;
            displayPannel.show_cursor = true;
            displayPannel.Invalidate();
        }

        /// <summary>
        /// Handles the Set Scale <see cref="RibbonToggleButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void OnDimensionModeSelected(object sender, EventArgs e)
        {
            // This only unpresses the other modes. Mouse down then starts a scale line because
            // dimensionToggle is pressed.
            obstructionToggle.Pressed = false;
            cursorToggle.Pressed = false;
            moveToggle.Pressed = false;
        }

        /// <summary>
        /// Handles the Move <see cref="RibbonToggleButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void OnMoveModeSelected(object sender, EventArgs e)
        {
            // This unpresses the other modes. With neither the wall toggle nor the scale toggle
            // pressed, the mouse handlers here create no object.
            obstructionToggle.Pressed = false;
            cursorToggle.Pressed = false;
            dimensionToggle.Pressed = false;
        }

        /// <summary>
        /// Handles the English/Imperial Units <see cref="RibbonButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        void OnEnglishUnitsClick(object sender, EventArgs e)
        {
            // Three copies of the unit choice are kept in step: the shared MeasureLine setting,
            // the current floor's layer and the ruler decorator. The layers of other floors are
            // not touched here.
            unitsSplitButton.Text = englishButton.Text;
            unitsSplitButton.SmallImage = englishButton.SmallImage;
            MeasureLine.display_units = MeasureLine.DisplayUnits.English;
            floorplan_drawing.displayUnits = MeasureLine.DisplayUnits.English;
            dimensionDecorator.EnumDisplayUnits = MeasureLine.display_units;

            // projectOptions.DrawingUnits also decides whether the scale dialog in
            // FloorplanMouseUpHandler shows feet or meters, and which range message it gives.
            projectOptions.DrawingUnits = DrawingUnitMode.ENGLISH_UNITS;
            Session.Instance.ProjectChanged = true;
        }

        /// <summary>
        /// Handles the Metric Units <see cref="RibbonButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        void OnMetricUnitsClick(object sender, EventArgs e)
        {
            unitsSplitButton.Text = metricButton.Text;
            unitsSplitButton.SmallImage = metricButton.SmallImage;
            MeasureLine.display_units = MeasureLine.DisplayUnits.Metric;
            floorplan_drawing.displayUnits = MeasureLine.DisplayUnits.Metric;
            dimensionDecorator.EnumDisplayUnits = MeasureLine.display_units;

            projectOptions.DrawingUnits = DrawingUnitMode.METRIC_UNITS;
            Session.Instance.ProjectChanged = true;
        }

        /// <summary>
        /// Handles the Units <see cref="RibbonSplitButton"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        void OnUnitsToggleClick(object sender, EventArgs e)
        {
            // The split button's caption holds the state. If it shows the metric caption, the
            // click switches to English; otherwise it switches to metric.
            if (unitsSplitButton.Text == metricButton.Text)
            {
                OnEnglishUnitsClick(sender, e);
                return;
            }
            else
            {
                OnMetricUnitsClick(sender, e);
            }
        }

        /// <summary>
        /// Handles the <see cref="System.Windows.Forms.Control.MouseMove"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        void FloorplanMouseMoveHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
        }

        /// <summary>
        /// Handles the <see cref="System.Windows.Forms.Control.MouseUp"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        void FloorplanMouseUpHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
            // A right click never ends a drawing. It hit-tests for a wall and, when one is found,
            // opens the wall context menu for it, returning before isDrawing is reset.
            if (e.Button == MouseButtons.Right)
            {
                selectedObstruction = (Obstruction) displayPannel.GetObstructionHitObject(e.X, e.Y);
                if (selectedObstruction != null)
                {
                    // The checks are refreshed before the menu opens, because the one menu serves
                    // every wall and would otherwise still show the previous wall's material.
                    UpdateMaterialMenuChecks(null);
                    wallContextMenu.ShowContextMenu(displayPannel, new Point(e.X, e.Y));
                }

                return;
            }
            
            if (obstructionToggle.Pressed == true)
            {
                if (currentObject is Obstruction)
                {
                    Obstruction ob = (Obstruction)currentObject;
                    // A press and release at the same point gives a zero-length wall, for example
                    // start (120,80) and end (120,80). It is removed by undoing the last object on
                    // the floor layer instead of being kept.
                    if (ob.StartPoint.X == ob.EndPoint.X && ob.StartPoint.Y == ob.EndPoint.Y)
                    {
                        floorplan_drawing.UndoLast();
                    }
                    else
                    {
                        FloorplanChanged();
                    }
                }
            }
            else if (dimensionToggle.Pressed == true)
            {
                // currentObject must be the DimensionLine created on mouse down. The dialog is
                // prefilled with the real length the current scale gives this line.
                SetScalePopup setScaleForm = new SetScalePopup();
                DimensionLine dimensionLine = (DimensionLine)currentObject;

                setScaleForm.UnitMode = projectOptions.DrawingUnits;
                // A zero-length line, as from a click without dragging, skips the dialog entirely.
                if (dimensionLine.length != 0)
                {
                    // With no scale set yet, the box starts at 0 instead of dividing by zero.
                    if (floorplan_drawing.dimension_ppm == 0)
                    {
                        setScaleForm.scaleBox.Value=0;
                    }
                    else
                    {
                        if (projectOptions.DrawingUnits == DrawingUnitMode.ENGLISH_UNITS)
                        {
                            // length / dimension_ppm gives the length in meters, and 3.2808399
                            // feet per meter converts it. Example: a line of length 400 at ppm 20
                            // gives 20, shown as about 65.6.
                            setScaleForm.scaleBox.Value = (dimensionLine.length / floorplan_drawing.dimension_ppm) * 3.2808399;
                        }
                        else
                        {
                            setScaleForm.scaleBox.Value = (dimensionLine.length / floorplan_drawing.dimension_ppm);
                        }
                    }

                    // Cancel, or an entry of 0, leaves the scale unchanged. 0 is refused because
                    // it is the divisor below.
                    if (setScaleForm.ShowDialog() == DialogResult.OK && (double)setScaleForm.scaleBox.Value != 0)
                    {
                        // Example: a line of length 500 entered as 25 gives 20, inside the
                        // accepted range. Entered as 5000 it gives 0.1, also accepted, while 10000
                        // gives 0.05 and is refused.
                        double scale = (dimensionLine.length / (double)setScaleForm.scaleBox.Value);
                        if (scale < 0.06213 || scale > 163) // 0.1-500 m or 1-1000 feet
                        {
                            if (projectOptions.DrawingUnits == DrawingUnitMode.ENGLISH_UNITS)
                            {
                                MessageBox.Show("We only support scale between 1-1000 feets", "Set scale failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                MessageBox.Show("We only support scale between 0.1-500 meters", "Set scale failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            // The accepted scale is stored on the floor layer and copied to the
                            // ruler decorator, so the two agree.
                            floorplan_drawing.dimension_ppm = (dimensionLine.length / (double)setScaleForm.scaleBox.Value);
                            FloorplanChanged();
                            statusLabel.Text = "Scale Line Recorded";
                            dimensionDecorator.Dimension_PPM = floorplan_drawing.dimension_ppm;
                        }
                    }
                }

                // Whatever was answered, the scale line itself is removed from the floorplan and
                // the form drops back to cursor mode. Each scale setting therefore needs a fresh
                // press of the scale toggle.
                setScaleForm.Dispose();
                displayPannel.update_cursor(e.X, e.Y);
                displayPannel.UndoLastFloorplanObject();

                cursorToggle.Pressed = true;
                // ActivateCursorMode ignores its arguments. It is called directly to unpress the
                // other modes and hide the cursor.
                ActivateCursorMode(null, null);
               
            }
            
            // This is reached on every release that is not a right click, since only the
            // right-click branch returns earlier.
            isDrawing = false;
    }
        /// <summary>
        /// Handles the <see cref="System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        void FloorplanMouseDownHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X,e.Y);
            // Right presses start nothing; the right release opens the wall menu instead.
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            if(obstructionToggle.Pressed == true)
            {
                // isDrawing stays true until the next release that is not a right click.
                isDrawing = true;
                // The wall starts with both ends at the press point and is stretched while the
                // mouse moves. Its material is the index currently selected in materialComboBox.
                currentObject = new Obstruction(e.X, e.Y, e.X, e.Y, materialComboBox.SelectedIndex, 4);
                displayPannel.AddObject(currentObject);
                Session.Instance.ProjectChanged = true;
            }
            else if(dimensionToggle.Pressed == true)
            {
                isDrawing = true;
                // A scale line starts like a wall, as a zero-length line at the press point, and
                // is turned into a scale on mouse up.
                currentObject = new DimensionLine(e.X, e.Y, e.X, e.Y);
                displayPannel.AddObject(currentObject);
                Session.Instance.ProjectChanged = true;
            }
        }

       
        void FloorplanDoubleClickHandler(object sender, MouseEventArgs e)
        {
            
        }
        #region main externl menu

        #region wall

        void OnDeleteWallClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // selectedObstruction is the wall last found by the right-click hit test. It is
            // removed from the current floor's object list directly, not through the undo path.
            floorplan_drawing.m_objects.Remove(selectedObstruction);
            FloorplanChanged();
            displayPannel.Invalidate();

            Session.Instance.ProjectChanged = true;
        }

        void OnMaterialSelected(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // CallerLink.Index is the item's position in the submenu. BuildMaterialMenu adds the
            // items in materialComboBox order, so that position is the same material index used
            // when drawing.
            selectedObstruction.material = e.CallerLink.Index;
            FloorplanChanged();
            displayPannel.Invalidate();
            Session.Instance.ProjectChanged = true;
        }
        #endregion        

        #region context menu
        private C1.Win.C1Command.C1CommandMenu BuildMaterialMenu()
        {
            C1.Win.C1Command.C1CommandMenu submenu = new C1.Win.C1Command.C1CommandMenu();
            submenu.Text = "Material";
            // The submenu must keep the same order and count as materialComboBox. The material
            // index is used directly as a link position.
            foreach (RibbonButton rb in materialComboBox.Items)
            {
                C1.Win.C1Command.C1Command command = new C1.Win.C1Command.C1Command();
                // Each command takes the combo box entry's caption and shares one click handler.
                // OnMaterialSelected tells the commands apart by their link position.
                command.Text = rb.Text;
                command.Click += new C1.Win.C1Command.ClickEventHandler(OnMaterialSelected);
                submenu.CommandLinks.Add(new C1CommandLink(command));
            }

            return submenu;
        }

        void UpdateMaterialMenuChecks(string size)
        {
            // The material submenu is expected as the second link of the wall menu. If that link
            // holds another command type, the method does nothing.
            C1CommandMenu submenu = wallContextMenu.CommandLinks[1].Command as C1CommandMenu;
            if (submenu == null)
            {
                return;
            }
            if (selectedObstruction == null)
            {
                return;
            }

            // material is used as the link position, so it must be below the submenu's link count.
            int ix = selectedObstruction.material;

            // All checks are cleared first, so exactly one material ends up checked.
            foreach (C1CommandLink link in submenu.CommandLinks)
            {
                link.Command.Checked = false;
            }
            submenu.CommandLinks[ix].Command.Checked = true;

        }

        #endregion
        void showRuler_Click(object sender, EventArgs e)
        {
            // Without a scale the ruler cannot be drawn. The toggle is forced back to unpressed,
            // and the user is told how to set a scale.
            if(0 == floorplan_drawing.dimension_ppm)
            {
                statusLabel.Text = "The scale line is not defined.";
                System.Windows.Forms.MessageBox.Show("You must specify the drawing scale by adding floorplan objects first.\n1.Left click on the \"Set Scale\" button to specify the scale line.\n2.In floorplan window,left click on one end of the scale line and left click again on the other end of the scale line.",
                   "Scale Line", MessageBoxButtons.OK, MessageBoxIcon.Information);
                rulerToggle.Text = "Show Ruler";
                rulerToggle.Pressed = false;
                return;
            }
            // The decorator's scale is refreshed on every click, so it picks up any scale set
            // since the ruler was last shown.
            dimensionDecorator.Dimension_PPM = floorplan_drawing.dimension_ppm;

            if (rulerToggle.Pressed == true )
            {
                dimensionDecorator.ShowRuler(true);
                rulerToggle.Text = "Hide Ruler";
            }
            else
            {
                dimensionDecorator.ShowRuler(false);
                rulerToggle.Text = "Show Ruler";
            }
        
        }




        private void removeFloorButton_Click(object sender, EventArgs e)
        {
            floorControl.DeleteFloor();            
        }

        private void OnAddFloorClick(object sender, EventArgs e)
        {            
            floorControl.AddFloor();
        }

        void OnFloorManagerClick(object sender, EventArgs e)
        {
            BrariVio.misc.FloorManagerForm floorManagerForm = new BrariVio.misc.FloorManagerForm();
            // The manager dialog opens only when the project has at least one floor.
            if (floorsDB.Count != 0)
            {
                floorManagerForm.ShowDialog(this);            
            }
        }
        #endregion

        private void OpenFile(string strFileName)
        {
            // A missing file is reported and nothing is started.
            if (!File.Exists(strFileName))
            {
                MessageBox.Show("Internet Explorer Not Found: " + Path.GetFullPath(strFileName));
                return;
            }
            using (Process exec_process = new Process())
            {
                exec_process.StartInfo.RedirectStandardOutput = false;
                exec_process.StartInfo.FileName = strFileName;
                // UseShellExecute lets the operating system open a document such as a PDF with its
                // associated program. Disposing the Process object afterwards does not end that
                // program.
                exec_process.StartInfo.UseShellExecute = true;
                exec_process.Start();
            }
        }

        #region file funcitng
        private bool ConfirmSaveChanges()
        {
            // Returns true when the caller may go on and discard the current project. An unchanged
            // project needs no prompt.
            if (!Session.Instance.ProjectChanged)
            {
                return true;
            }

            // An empty project, with no name, no floors and no images, is also let through without
            // asking.
            if (projectName =="" && floorsDB.Count == 0 && displayPannel.FloorplanImage == null && displayPannel.PropagationAPImage == null)
            {
                return true;
            }

            switch (System.Windows.Forms.MessageBox.Show("Current project has changed, do you want to save it?",
                    "Close Project", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    // saveProjectButton is passed only as an event source. SaveProject does not read its
                    // sender.
                    SaveProject(saveProjectButton, new EventArgs());
                    // SaveProject clears ProjectChanged only when the archive is written. A
                    // cancelled or failed save therefore makes this return false, and the caller
                    // stops.
                    return !Session.Instance.ProjectChanged;
                case DialogResult.No:
                    // Discarding clears the flag, so later checks do not ask again.
                    Session.Instance.ProjectChanged = false;
                    return true;
                case DialogResult.Cancel:
                    return false;
                default:
                    break;
            }

            // Any other dialog result counts as a cancel.
            return false;
        }

        private void ClearProject()
        {
            // Resets the name and folder, the floors, the floor, AP, zone and survey-path layers,
            // the images and the scale. It then disables every ribbon tab except File until a
            // project is created or opened.
            projectName = "";
            projectDirectory = "";
            floorsDB.Clear();
            floorControl.ClearAllFloors();
            floorControl.KeepSplitView();
            floorplan_drawing.m_objects.Clear();
            ap_drawing.Clear();
            zone_drawing.m_objects.Clear();
            surveypath_drawing.m_objects.Clear();
            displayPannel.FloorplanImage = null;
            displayPannel.PropagationAPImage = null;
            displayPannel.PropagationSVImage = null;
            floorplan_drawing.dimension_ppm = 0;
            dimensionDecorator.Dimension_PPM = 0;
            Session.Instance.CreateProjectTempDirectory();

            this.Text = baseTitle;
            statusLabel.Text = "Project changed, not saved yet!";
            SetRibbonEnabled(false);
            // Scanning is stopped by calling the stop handler directly with null arguments.
            OnScanStopped(null, null);

        }

        private void SetRibbonEnabled(bool enabled)
        {
            #region enable tabs
            // Only tabs inside contextual tab groups are touched. The File tab stays enabled, so a
            // project can still be created or opened.
            foreach (C1.Win.C1Ribbon.RibbonContextualTabGroup rtg in ribbon.ContextualTabGroups)
            {
                foreach (C1.Win.C1Ribbon.RibbonTab rt in rtg.Tabs)
                {
                    if (rt.Text == "File")
                    {
                        rt.Enabled = true;
                    }
                    else
                    {
                        rt.Enabled = enabled;
                    }
                }
            }
            #endregion
            // The save and export buttons follow the same flag.
            saveProjectButton.Enabled = enabled;
            saveProjectAsButton.Enabled = enabled;
            exportButton.Enabled = enabled;
        }

        private int GetFileFormatVersion(String filename)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder limits what the formatter will bind to the int type.
            formatter.Binder = new VersionNumberBinder();
            // A zip archive is the newer project format and is reported as version 2 without
            // reading further.
            if (ZipFile.IsZipFile(filename))
            {
                return 2;  //fp version 2
            }

            // early format
            try
            {
                using (Stream stream = new FileStream(filename, FileMode.Open))
                {
                    {
                        // The older format starts with a serialized int holding its version
                        // number, and that value is returned.
                        return (int)formatter.Deserialize(stream);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                // Any failure to open or read the file, including a header that is not an int,
                // gives version 0.
                return 0;
            }
        }

        private sealed class VersionNumberBinder : SerializationBinder
        {
            /// <summary>
            /// Only System.Int32 is bound. Any other type name in the stream throws, and
            /// GetFileFormatVersion turns that into version 0.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(int).FullName)
                {
                    return typeof(int);
                }

                throw new SerializationException("Unexpected type in project file header: " + typeName);
            }
        }

        private void CreatePropagationMatrix()
        {
           
            // The matrix is sized from the floorplan image, so the current floor must have an
            // image before this runs. It keeps references to the current floor's layers, so it has
            // to be rebuilt whenever the active floor changes.
            matrix = new PropagationMatrix(displayPannel.FloorplanImage.Size.Width, displayPannel.FloorplanImage.Size.Height);
            matrix.gradient = propagationConfigForm.gradientEditor;
            matrix.drawing_layer = floorplan_drawing;
            matrix.zone_layer = zone_drawing;
            matrix.ap_layer = ap_drawing;
            matrix.propmap_type = PropagationMatrix.PropMapDispaly.SNR;
            // freq_to_calculate is set on the type rather than on this matrix, and it is reset to
            // 5500 on every rebuild.
            PropagationMatrix.freq_to_calculate = 5500;
            FloorplanChanged();

            UpdateAllCoverage();
        }

        public void ProjectNewFloor()
        {
            ProjectFloor projectFloor = new ProjectFloor();

            // The new floor is appended to the end of floorsDB and then announced to floorControl
            // by its name.
            projectFloor.New();
            floorsDB.Add(projectFloor);
            Session.Instance.ProjectChanged = true;
            floorControl.NewFloor(projectFloor.name);
        }

        public void ProjectLoadFloor(String FileHeader, String floor)
        {
            ProjectFloor projectFloor = new ProjectFloor();
            // This works like ProjectNewFloor, except that the floor is filled by the older format
            // loader.
            projectFloor.Load_v0(FileHeader, floor);
            floorsDB.Add(projectFloor);
            Session.Instance.ProjectChanged = true;
            floorControl.NewFloor(projectFloor.name);
        }

        public void ProjectDeleteFloor(int id)
        {
            // Only floorsDB changes here; floorControl is not updated by this method.
            floorsDB.RemoveAt(id);
            Session.Instance.ProjectChanged = true;
        }

        public void RenameFloor(int id, String NewName)
        {
            // An id of -1 means no floor is selected and is ignored.
            if (id == -1)
                return;
            if (floorsDB.Count > 0)
            {
                ProjectFloor projectFloor = (ProjectFloor)floorsDB[id];
                projectFloor.name = NewName;
                floorControl.RenameFloor(id, NewName);
                Session.Instance.ProjectChanged = true;
            }
        }

        public void MoveFloorUp(int id)
        {
            // A floor moves up by removing it and inserting it again. For example, id 2 in [A,B,C]
            // gives [A,C,B]. id must be at least 1.
            ProjectFloor projectFloor = (ProjectFloor)floorsDB[id];
            floorsDB.RemoveAt(id);
            floorsDB.Insert(id - 1, projectFloor);
            Session.Instance.ProjectChanged = true;
        }

        public void MoveFloorDown(int id)
        {
            // For example, id 0 in [A,B,C] gives [B,A,C]. id must be below Count - 1.
            ProjectFloor projectFloor = (ProjectFloor)floorsDB[id];
            floorsDB.RemoveAt(id);
            floorsDB.Insert(id + 1, projectFloor);
            Session.Instance.ProjectChanged = true;

        }

        public void SetActiveFloor(int id)
        {
            if (id == -1)
            return;

            if (floorsDB.Count > 0)
            {
                // The form and the panel keep separate references to the layers, so each layer
                // below is set on both and they end up sharing the same objects for this floor.
                ProjectFloor projectFloor = (ProjectFloor)floorsDB[id];
                drawQueue.Clear();
                displayPannel.FloorplanImage = projectFloor.fp_image;
                displayPannel.PropagationSVImage = null;
                // The survey image and visualizer belong to the previous floor and are dropped.
                surveyVisualizer = null;

                floorplan_drawing = projectFloor.fp_layer;
                ap_drawing = projectFloor.ap_layer;
                zone_drawing = projectFloor.zone_layer;
                // A missing survey-path or lt layer is created empty and stored on the floor, so
                // both fields are non-null after the switch.
                if (projectFloor.survepath_layer == null)
                {
                    projectFloor.survepath_layer = new DrawingLayer();
                }

                surveypath_drawing = projectFloor.survepath_layer;
                if (projectFloor.lt_layer == null)
                {
                    projectFloor.lt_layer = new DrawingLayer();
                }

                lt_drawing = projectFloor.lt_layer;
                displayPannel.floorplan_drawing = projectFloor.fp_layer;
                displayPannel.ap_drawing = projectFloor.ap_layer;
                displayPannel.zone_drawing = projectFloor.zone_layer;
                displayPannel.surveypath_drawing = projectFloor.survepath_layer;
                displayPannel.lt_drawing = projectFloor.lt_layer;

                // These refreshes and imports run after the layer switch. They are called with
                // null event arguments, as if their controls had fired.
                rt_clear_ap_state();
                FillSurveySsidList(null, null);
                // A floor without a scale is still activated, only with a warning.
                if (floorplan_drawing.dimension_ppm == 0)
                {
                    statusLabel.Text = "Floor \"" + projectFloor.name + "\" does not define scale line yet";
                    System.Windows.Forms.MessageBox.Show("You must specify the drawing scale.\n1.Left click on the \"Set Scale\" button to specify the scale line.\n2.In floorplan window,left click on one end of the scale line and left click again on the other end of the scale line.",
                        "Scale Line", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    statusLabel.Text = "Update Current Pannel To Floor \"" + projectFloor.name + "\"";
                }

                import_ipgroup(null,null);
                import_ipgroup2(null,null);
                import_TLSfile(null, null);
                import_creditialfile(null, null);
                import_stafile(null, null);
                import_AOS_cluster_file(null, null);
                rt_SyncToCurrentAP(null, null);
                refresh_survey_layer(null, null);
                refresh_zone_layer(null, null);
                OnTxPowerToggled(null, null);
                OnClientsToggled(null, null);
                OnChannelToggled(null, null);

                if (siteSurveyTab.Selected == true)
                {
                    ClearSurveyGrid();
                }
            
                // The propagation matrix is rebuilt after the layer fields change, because it
                // captures the layer references set above.
                CreatePropagationMatrix();
                RefreshAllViews();
              
                displayPannel.Invalidate(true);
            }
        }

        void OnNewProjectClick(object sender, EventArgs e)
        {
            if (ConfirmSaveChanges())
            {
                ClearProject();
                try
                {
                    ProjectNewFloor();
                    // ProjectNewFloor marks the project changed, so the flag is cleared
                    // afterwards. The ribbon that ClearProject disabled is enabled again.
                    Session.Instance.ProjectChanged = false;
                    SetRibbonEnabled(true);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "New Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        void OnOpenProjectClick(object sender, EventArgs e)
        {
            if (ConfirmSaveChanges())
            {
                OpenProject();
            }
        }

        void OnCloseProjectClick(object sender, EventArgs e)
        {
            // This is the same emptiness test as in ConfirmSaveChanges, used here to tell the user
            // there is nothing to close.
            if (projectName == "" && floorsDB.Count == 0 && displayPannel.FloorplanImage == null && displayPannel.PropagationAPImage == null)
            {
                MessageBox.Show("Current project is already empty", "Close Project", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (ConfirmSaveChanges())
            {          
                ClearProject();
            }
        }

        void OnExitClick(object sender, EventArgs e)
        {
            if (ConfirmSaveChanges())
            {
                // The form closes only when the user did not cancel and any chosen save succeeded.
                this.Close();
            }
        }

        void OnUserGuideClick(object sender, EventArgs e)
        {
            try
            {
                // Guides are looked up in a doc folder next to the executable. OpenFile reports a
                // missing file, and this catch shows any other failure.
                OpenFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "doc", "Instant_WiFi_Survey_User_Guide.pdf"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Software Manual", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        void OnAdminGuideClick(object sender, EventArgs e)
        {
            try
            {
                OpenFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "doc", "Instant_WiFi_Survey_Admin_Guide.pdf"));

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Online Survey Manual", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
           
        }

        void OnQuickStartGuideClick(object sender, EventArgs e)
        {
            try
            {
                OpenFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "doc", "Quick_Start_Guide.pdf"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Quick Start Guide", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnWebsiteClick(object sender, EventArgs e)
        {
            try
            {
                // The help page opens through the shell, normally in the default browser. A
                // failure to start it is shown, not thrown.
                Process.Start("https://live.forticreate.com/forticreate.helpdesk");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Website", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnLicenseInfoClick(object sender, EventArgs e)
        {
            // The dialog is built from the session's license configuration.
            LicenseInfoDlg dlg = new LicenseInfoDlg(Session.Instance.licConfig);
            dlg.ShowDialog();
        }
        void SaveProject(object sender, EventArgs e)
        {
            // A project without a name asks for a path first. The chosen file's name without its
            // extension becomes the project name, and its folder becomes the project directory.
            if (projectName == "")
            {
                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "BrariVio Project Files (*.fp)|*.fp";
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    projectName = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                    projectDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
                }
                else
                {
                    // Cancelling leaves ProjectChanged set, which ConfirmSaveChanges reads as a
                    // failed save.
                    System.Windows.Forms.MessageBox.Show("Project did not save", "Save Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
            }

            try
            {
                //remove temp file
                string TempDataDir = System.IO.Path.Combine(Path.GetTempPath(),"fpsurvey");
                // Every file in the temp folder except .fp files is deleted before archiving.
                Directory.CreateDirectory(TempDataDir);
                foreach (string localfile in Directory.GetFiles(TempDataDir))
                {
                    if (Path.GetExtension(localfile) != ".fp") 
                       File.Delete(localfile);
                }

                // The archive is written as the project directory plus the project name with a .fp
                // extension. The title, the status and the changed flag are updated only after it
                // succeeds, so an exception leaves the project marked unsaved.
                SaveProjectArchive(Path.Combine(projectDirectory, projectName + ".fp"));
                this.Text = baseTitle + " : " + projectName;
                statusLabel.Text = "Saved!";
                Session.Instance.ProjectChanged = false;

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Save Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}
