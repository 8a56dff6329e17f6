using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BrariVio
{
    /// <summary>
    /// The access-point layer. Objects is its only list: drawing, hit testing (get_ap_devices),
    /// undo, clear and saving all act on it. Not a DrawingLayerBase, whose m_objects would be a
    /// second list.
    /// </summary>
    [Serializable]
    public class APLayer
    {
        private readonly List<AccessPoint> objects = new List<AccessPoint>();

        // The access points drawn; null draws all (set by the results tab's device filters).
        public static Predicate<AccessPoint> Shown;

        public DrawingObject.DisplayItems show_items_flags { get; set; }
        public string FileExtension { get; set; }

        public List<AccessPoint> Objects
        {
            get { return objects; }
        }

        public APLayer()
        {
            FileExtension = ".apl";
            show_items_flags = DrawingObject.DisplayItems.OBJ_NAME | DrawingObject.DisplayItems.AP_DEVICE_TYPE;
        }

        /// <summary>
        /// A copy of the list holding the same access points.
        /// </summary>
        public ArrayList get_ap_devices()
        {
            lock (objects)
                return new ArrayList(objects);
        }

        public void AddObject(DrawingObject newObject)
        {
            lock (objects)
                objects.Add((AccessPoint)newObject);
        }

        public void UndoLast()
        {
            lock (objects)
                if (objects.Count > 0)
                    objects.RemoveAt(objects.Count - 1);
        }

        public void Clear()
        {
            lock (objects)
                objects.Clear();
        }

        public void Draw(Graphics g)
        {
            foreach (AccessPoint ap in get_ap_devices())
                if (Shown == null || Shown(ap))
                    ap.draw_shape(g, show_items_flags);
        }

        /// <summary>
        /// Reads a layer file as DrawingLayerBase writes it: the scale, then the objects.
        /// </summary>
        public void load(string file)
        {
            Clear();
            try
            {
                using (FileStream s = new FileStream(file + FileExtension, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new ProjectFileBinder();
                    formatter.Deserialize(s);
                    while (s.Length != s.Position)
                        AddObject((DrawingObject)formatter.Deserialize(s));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }
    }
}
