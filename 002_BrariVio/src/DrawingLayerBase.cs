/*
 * Holds a layer's drawing objects with a pixels-per-unit scale and display units, and stores them
 * in a file with BinaryFormatter. save writes the scale value first and then each object in list
 * order to the given name plus FileExtension. load reads the scale back first and then
 * deserializes objects until the stream ends, so both methods must keep that order. The display
 * units are not part of the file. Failures are written to the console and rethrown to the caller.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization; 
using System.Runtime.Serialization.Formatters.Binary;
using BrariVio.Properties;

namespace BrariVio
{  // base drawing layer
    [Serializable()]
    public class DrawingLayerBase
    {
        /// <summary>
        /// save and load cast every element to DrawingObject, so only DrawingObject instances
        /// belong here.
        /// </summary>
        public ArrayList m_objects;
        private string fileExtension;
        private double dimensionPpm;
        private MeasureLine.DisplayUnits units;

        public string FileExtension
        {
            get { return fileExtension; }
            set { fileExtension = value; }
        }

        public double dimension_ppm
        {
            get { return dimensionPpm; }
            set { dimensionPpm = value; }
        }

        public MeasureLine.DisplayUnits displayUnits
        {
            get { return units; }
            set { units = value; }
        }
        public DrawingLayerBase()
        {
            m_objects = new ArrayList();
        }
        /// <summary>
        /// FileMode.Create overwrites any existing file of the same name.
        /// </summary>
        public virtual void save(String file)
        {
            // serialize and save to disk
            string fn = file + FileExtension;
            IFormatter formatter = new BinaryFormatter();
            try
            {
                using (System.IO.FileStream s = new System.IO.FileStream(fn, FileMode.Create))
                {
                    formatter.Serialize(s, dimension_ppm);
                    foreach (DrawingObject d in m_objects)
                        formatter.Serialize(s, d);
                }
            } 
            catch(Exception ex) {
                System.Console.WriteLine(Resources.unh_file_type + FileExtension);
                System.Console.WriteLine(ex.Message);
                throw;
            }
        }

        public virtual void load(String file)
        {
            // load from disk and deserialize
            string fn = file + FileExtension;
            IFormatter formatter = new BinaryFormatter();
            // Types read from the file are resolved through ProjectFileBinder.
            formatter.Binder = new ProjectFileBinder();
            // The list is cleared before the file is opened. A load that fails leaves it empty or
            // only partly filled.
            m_objects.Clear(); // clear objects

            try
            {
                using (System.IO.FileStream s = new System.IO.FileStream(fn, FileMode.Open))
                {
                    dimension_ppm = (double)formatter.Deserialize(s);
                    // Objects are read until the position reaches the stream length. A file
                    // holding only the scale value yields an empty list.
                    while (s.Length != s.Position)
                    {
                        m_objects.Add((DrawingObject)formatter.Deserialize(s)); // put in list
                    }
                }
            }
            catch
            {
                System.Console.WriteLine(Resources.unhFileObj);
                throw;
            }
        }
    }
}
