using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrariVio.Framework;
using BrariVio.SiteSurvey;
using System.IO;
using System.Data;
using System.Drawing;

namespace BrariVio
{
    /// <summary>
    /// Provides an interface for storing the available scan data on the disk.
    /// The access points read at each sample are kept in memory and are
    /// written to the disk as a survey path dataset.
    /// </summary>
    public class ScanCache
    {
        /// <summary>
        /// The Dataset for the Survey Path.
        /// </summary>
        public SurveyPathDS ds;

        /// <summary>
        /// A Dictionary holding the access points read at each sample.  Its
        /// data gets copied into the ds object by MigrateCacheManual().
        /// When you clear the data, you shouldnt forget to clear/renew this 
        /// object
        /// </summary>
        private Dictionary<int, List<WlanAP>> dictAPs;

        /// <summary>
        /// Sample counter of this cache.
        /// </summary>
        int CurIndex = 0;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScanCache()
        {
            // ExcludeSchema leaves the schema out of serialized data; WriteXml output is not
            // affected by this setting.
            ds = new SurveyPathDS();
            dictAPs = new Dictionary<int, List<WlanAP>>();
            ds.SchemaSerializationMode = SchemaSerializationMode.ExcludeSchema;
        }


        /// <summary>
        /// Change the name of the data (xml) file on the disk.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="newName">The new name.</param>
        public void RenameData(string oldName, string newName)
        {
            // Data files are named "<survey path>.dat" inside Session.Instance.directoryToZip; the
            // same rule is used by SaveData and LoadData.
            oldName += ".dat";
            oldName = Path.Combine(Session.Instance.directoryToZip, oldName);

            newName += ".dat";
            newName = Path.Combine(Session.Instance.directoryToZip, newName);

            // A path that has no data file yet has nothing to rename. File.Move throws if the new
            // name already exists.
            if (File.Exists(oldName))
                File.Move(oldName, newName);
        }

        /// <summary>
        /// Deletes the data (xml) file of a deleted survey path, so that its name is free again.
        /// </summary>
        public void DeleteData(string surveyPathName)
        {
            File.Delete(Path.Combine(Session.Instance.directoryToZip, surveyPathName + ".dat"));
        }

        /// <summary>
        /// Writes all the serialized data as text to the disk.  Note that 
        /// ScanCache.ClearData() should be called before any subsequent scanning
        /// is done, otherwise the data could be overwritten - especially the
        /// static count variable.
        /// </summary>
        /// <param name="surveyPathName">The name of the survey path.</param>
        public void SaveData(string surveyPathName)
        {
            string fullName = surveyPathName + ".dat";
            // A failed write is only logged, so the caller is not told the data was not saved.
            try
            {
                ds.WriteXml(Path.Combine(Session.Instance.directoryToZip, fullName));
            }
            catch (Exception e)
            {
                Logger.Log("ERROR: ScanCache.SaveData() - " + e.Message);
            }
        }

        /// <summary>
        /// Reads all serialized data of the given survey paths from the disk,
        /// replacing the in-memory data.
        /// </summary>
        /// <param name="surveyPathNames">The survey paths whose data (xml) files to read.</param>
        public void LoadData(string[] surveyPathNames)
        {
            // The rows of every listed path are merged into one dataset. A file that cannot be
            // read is logged and skipped, and the other files still load.
            ds.Clear();
            foreach (string surveyPathName in surveyPathNames)
            {
                string fullName = surveyPathName + ".dat";
                try
                {
                    ds.ReadXml(Path.Combine(Session.Instance.directoryToZip, fullName));
                }
                catch (Exception e)
                {
                    Logger.Log("ERROR: ScanCache.LoadData() - " + e.Message);
                }

            }
        }

        /// <summary>
        /// Clears the in-memory data.
        /// </summary>
        public void ClearData()
        {
            ds.Clear();
            // ResetCounter also empties dictAPs, so the samples collected in memory are cleared
            // together with the dataset.
            ResetCounter();
        }
        /// <summary>
        /// A helper method to return the land mark points saved in Ap File
        /// </summary>
        public List<Point> ReadData()
        {
            //the below query retrieves only Ap, landmark point entries and also distinct entries.
            IEnumerable<SurveyPathDS.AccessPointRow> accessPoints = ds.AccessPoint.AsEnumerable().Where(x => x.Id == 0); //Note: Id is set to 0 only for landmark points
            // Rows are chosen by Id == 0 only; this query does no duplicate removal.
            return accessPoints.Select(a => new Point { X = a.LocX, Y = a.LocY }).ToList();
        }

        public void MovePoint(string surveyPathName, Point from, Point to)
        {
            // Loading replaces all in-memory data with this one path's file, so other loaded paths
            // are dropped before the save.
            this.LoadData(new string[] { surveyPathName });
            foreach (SurveyPathDS.AccessPointRow r in ds.AccessPoint.Rows)
            {
                // Every row at the old coordinates moves, so all access points recorded at one
                // spot stay together.
                if (r.LocX == from.X && r.LocY == from.Y)
                {
                    r.LocX = to.X;
                    r.LocY = to.Y;
                }
            }
            this.SaveData(surveyPathName);
        }

        /// <summary>
        /// Callback method to be used with the ScanManager event.  The object
        /// itself is ignored, and the list<WlanAP> is stashed in the local cache.
        /// </summary>
        public void AddData(object s, ScanRefreshCompleteEventArgs e)
        {
            //
            // We're stashing the list<WlanAP> into the hash by sample index
            // because we aggregate the data in ScanCache.MigrateCacheManual();
            //
            dictAPs.Add(CurIndex, e.aplist);

            CurIndex++;
        }

        public void ResetCounter()
        {
            CurIndex = 0;
            dictAPs.Clear();
        }

        /// <summary>
        /// Returns the number of sample points for the survey.
        /// </summary>
        public int GetNumSamples()
        {
            return dictAPs.Count;
        }

        /// <summary>
        /// When a 'major scan' navigation occurs, the central cache needs to be
        /// populated so it can be dumped to the disk.  This is the method to do
        /// that.  
        /// </summary>
        public void MigrateCacheManual(Point currPt)
        {
            // With no scans cached there is nothing to write, and no row is added.
            if (dictAPs.Count == 0)
            {
                return;
            }

            //
            // throw the array of WlanAP objects of every scan into the data tables
            // with the same X/Y coords for everything; the first row is the landmark (Id 0)
            //
            uint rowId = 0;
            foreach (List<WlanAP> aplist in dictAPs.Values)
            foreach (WlanAP wap in aplist)
            {
                SurveyPathDS.AccessPointRow apr = ds.AccessPoint.NewAccessPointRow();
                apr.Id = (int)rowId++;
                apr.LocX = currPt.X;
                apr.LocY = currPt.Y;
                apr.MacAddress = wap.bssid;
                apr.RSSI = wap.rssi;
                apr.CenterFrequency = (int)wap.CenterFreq;
                apr.Channel = (int)wap.Channel;
                apr.SSID = wap.ssid;
                apr.IsLandMark = apr.Id == 0;

                // Rows are only appended, so migrating at the same point twice stores duplicate
                // rows.
                ds.AccessPoint.Rows.Add(apr);
            }
        }
    }
}
