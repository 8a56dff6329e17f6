/*
 * Saves and loads project design files. On save, the binary project data is written into
 * Session.Instance.directoryToZip, and every file there is zipped to the chosen .fpd path. On
 * open, LoadProjectFile picks a loader from the number returned by GetFileFormatVersion: a single
 * floor plan, a raw binary data file, or a zip that is extracted into the same session directory
 * before its data file is read. The reader expects the stream in the writer's order: version 1,
 * floorCache, floorsDB, projectOptions, then the gateway list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Ionic.Zip;
using BrariVio.Framework;
using BrariVio.LocationTracking;
using BrariVio.RTHeatMap;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        public delegate void RTUpdateWiFiDeviceCallBack(ZalnoFenDS.wtp_devicesRow device);
        public delegate void RTDoUpdateCallBack();
        private delegate void WlanApListHandler(List<WlanAP> aplist);
        private delegate void MessageHandler(string m);
        private delegate void BitmapHandler(Bitmap b);

#region MainForm Event Handles
        // ask for a file name and save the project to it
        void SaveProjectAs(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Brarivio Design files (*.fpd)|*.fpd";
            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // The folder is created first so that GetFiles cannot fail on a missing directory;
                // every file in it except .zip files is then deleted.
                string folder = Path.Combine(Path.GetTempPath(), "tmp_fpd");
                Directory.CreateDirectory(folder);
                foreach(string f in Directory.GetFiles(folder))
                {
                    if (Path.GetExtension(f) != ".zip")
                    {
                        File.Delete(f);
                    }
                }
                // The archive is always written with the .fpd extension, e.g. choosing
                // C:\p\site.abc gives projectName "site" and saves C:\p\site.fpd.
                projectName = Path.GetFileNameWithoutExtension(dlg.FileName);
                projectDirectory = Path.GetDirectoryName(dlg.FileName);
                SaveProjectArchive(Path.Combine(projectDirectory, projectName + ".fpd"));
                this.Text = baseTitle + " - " + projectName;
                Session.Instance.ProjectChanged = false; // unchange the project status
            }
        }

        // write the project data file that goes into the zip file
        private void SaveProjectData(string name)
        {
            IFormatter binFormatter = new BinaryFormatter();
            using (Stream bw = new FileStream(name, FileMode.Create))
            {
                // The Serialize calls set the file layout, and LoadProjectBinary must read the
                // items back in exactly this order; the leading 1 is the version it checks.
                // FileMode.Create overwrites any existing file.
                binFormatter.Serialize(bw, 1);  //Write the Version first
                binFormatter.Serialize(bw, floorCache);
                binFormatter.Serialize(bw, floorsDB);
                binFormatter.Serialize(bw, projectOptions);
                // write gate way information 
                ArrayList fgts = new ArrayList();
                // Gateway rows are copied into ZalnoFen objects in an ArrayList, which is the type
                // LoadProjectBinary casts to and iterates.
                foreach (ZalnoFenDS.zalnofensRow row in zalnoFenDB.zalnofens)
                {
                    fgts.Add(new ZalnoFen(row.name, row.ip_addr, row.user, row.password));
                }
                binFormatter.Serialize(bw, fgts);
            }
        }

        // save the project data and pack the working folder into the archive
        private void SaveProjectArchive(string filePath)
        {
            string fileName = Path.GetFileName(filePath);
            string dir = Session.Instance.directoryToZip;

            // writ to design to the file
            SaveProjectData(Path.Combine(dir, fileName));

            // add other file to the zip file
            string zipFile = Path.Combine(Path.GetTempPath(), fileName);
            using (ZipFile zip = new ZipFile())
            {
                foreach (string entry in Directory.GetFiles(dir))
                {
                    // Each file is stored at the archive root with no folder path, so extraction
                    // puts it directly in the session directory; subdirectories are not included
                    // because GetFiles lists only top-level files.
                    zip.AddFile(entry, "");
                }
                zip.Save(filePath);
            }
        }

        // ask for a design file and open it
        private void OpenProject()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Brarivio Design files (*.fpd;*.fp)|*.fpd;*.fp|File (*.f1p)|*.f1p";
            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                ClearProject();
                LoadProjectFile(dlg.FileName);
            }
        }
#endregion

#region function

        /// <summary>
        /// load the design file
        /// </summary>
        /// <param name="filename"></param>
        private void LoadProjectFile(string filename)
        {
            // Any exception from a loader, including an unknown format number, is shown in a
            // message box, and the title, units and ribbon updates below are then skipped.
            try
            {
                // set the file type to open datafile
                fileFormat = GetFileFormatVersion(filename);

                switch (fileFormat)
                {
                    case 0: // just a floor plan file
                        LoadFloorFile(filename);
                        break;
                    case 1: // project data file
                        LoadProjectBinary(filename);
                        break;

                    case 2: // the fpd zip file
                        LoadZipProjFile(filename);
                        break;

                    default:
                        throw new Exception("Invalid file type file type = " + fileFormat);
                }
       
                // the project name is same to the file name
                projectName = Path.GetFileNameWithoutExtension(filename);
                projectDirectory = Path.GetDirectoryName(filename);
                this.Text = baseTitle + @" - " + projectName;
                dimensionDecorator.Dimension_PPM = floorplan_drawing.dimension_ppm;
                symbolsTab.Selected = true;
                Session.Instance.ProjectChanged = false;
                statusLabel.Text = "Floors";
                SetRibbonEnabled(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,"Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }      
        }

        /// <summary>
        /// Load single floor
        /// </summary>
        /// <param name="name"></param>
        private void LoadFloorFile(string name)
        {
            ProjectLoadFloor(name, "floor 1");
        }

        /// <summary>
        /// read the binary project data file
        /// </summary>
        /// <param name="filePath"></param>
        private void LoadProjectBinary(string filePath)
        {
            IFormatter binFormatter = new BinaryFormatter();
            // Type lookup during deserialization goes through ProjectFileBinder.
            binFormatter.Binder = new ProjectFileBinder();
            using (Stream bdr = new FileStream(filePath, FileMode.Open))
            {
                int version = (int)binFormatter.Deserialize(bdr);
                // Only version 1, the value SaveProjectData writes, is accepted; the exception
                // reaches the handler in LoadProjectFile.
                if (version != 1){
                    throw(new Exception("The file has an old format version " + version));}

                floorCache = (ArrayList)binFormatter.Deserialize(bdr);
                floorsDB = (ArrayList)binFormatter.Deserialize(bdr);
                string s = "";
                foreach (ProjectFloor floor in floorsDB)
                {
                    // Each floor's Validate gets the text collected so far, and its result is
                    // appended. A non-empty total lists missing or corrupt background images in a
                    // message, but loading still continues.
                    s += floor.Validate(s);
                    floorControl.NewFloor(floor.name);
                }
                if (s != "")
                {
                    MessageBox.Show("File load error\r\n\r\nlist of missing/corrupt back-ground images\r\n" + s, "missing file", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                try
                {
                    // If options can't be read, the error goes only to the console and
                    // projectOptions keeps the value it held before this call.
                    projectOptions = (ProjectOptions)binFormatter.Deserialize(bdr);
                }
                catch (Exception err)
                {
                    Console.WriteLine("error when load design data file,it maybe not a fatal error.\r\n{0}", err.Message);
                }

                if (projectOptions.DrawingUnits == DrawingUnitMode.ENGLISH_UNITS)
                {
                    // The unit handlers are called directly with null arguments so that the loaded
                    // unit mode is applied.
                    OnEnglishUnitsClick(null, null);
                }
                else
                {
                    OnMetricUnitsClick(null, null);
                }
                // gateway information reading
                ArrayList fgts;
                try
                {
                    // The list is read before the tables are cleared, so a failed read leaves the
                    // current gateway and device rows in place. AcceptChanges drops the cleared
                    // rows so that they are not kept as pending deletions.
                    fgts = (ArrayList)binFormatter.Deserialize(bdr);
                    zalnoFenDB.wtp_devices.Clear();// clear all data
                    zalnoFenDB.zalnofens.Clear();
                    zalnoFenDB.AcceptChanges();
                    foreach (ZalnoFen fgt in fgts)
                    {
                        zalnoFenDB.zalnofens.AddzalnofensRow(fgt.Name, fgt.IPAddress, fgt.UserName, fgt.Password);
                    }
                }
                catch (Exception w)
                {
                    Console.WriteLine("error when loading gateway information  {0}", w.Message);
                }
            }
        }


        private void LoadZipProjFile(string filePath)
        {
            string tmpdir = Session.Instance.directoryToZip;
            try
            {
                // Extraction errors are only logged, and loading goes on with whatever is already
                // in the session directory.
                using (ZipFile zip = ZipFile.Read(filePath))
                {
                    zip.ExtractAll(tmpdir);
                }
            }
            catch (Exception e)
            {
                Logger.Debug(e.Message);
            }

            string projectDataFile = Path.Combine(tmpdir, Path.GetFileName(filePath));
            // in case the design files or the zip file name has special character
            if (!File.Exists(projectDataFile))
            {
                // The fallback takes the first *.fp* match; if none exists, the index throws and
                // LoadProjectFile reports the error.
                projectDataFile = Directory.GetFiles(tmpdir, "*.fp*")[0];    //  pick the first one
            }
            LoadProjectBinary(projectDataFile);
        }

#endregion

        private void FocusDisplayPanel(object sender, EventArgs e)
        {
            displayPannel.Focus();
        }

    }
}
