using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrariVio.Framework;

namespace BrariVio.LocationTracking
{
    /// <summary>
    /// Places the access point picked in the location pane where the plan is clicked; the placed
    /// ones, keyed by MAC address (wtp id), are the reference points for locating.
    /// </summary>
    public class LTPlaceAPPresenter : PresenterBase
    {
        public bool IsPlaceAPSet;
        public Dictionary<string, AP> PlacedAPDictionary = new Dictionary<string, AP>();
        private ZalnoFen pendingZalnoFen;
        private int pendingIndex;

        public void SelectAP(ZalnoFen zalnoFen, int index)
        {
            pendingZalnoFen = zalnoFen;
            pendingIndex = index;
            IsPlaceAPSet = zalnoFen != null;
        }

        public void DisplayPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (!IsPlaceAPSet || pendingZalnoFen == null || displayPanel == null)
                return;
            Point p = PlanPoint(displayPanel, e.Location);
            AP ap = pendingZalnoFen.APList[pendingIndex];
            ap.IsPlaced = true;
            ap.location.X = p.X;
            ap.location.Y = p.Y;
            pendingZalnoFen.APList[pendingIndex] = ap;
            IsPlaceAPSet = false;
            CollectPlaced(displayPanel.lt_drawing, PlacedAPDictionary);
            Session.Instance.ProjectChanged = true;
            if (Session.Instance.MainForm != null)
                Session.Instance.MainForm.LocationLeftPane.RefreshUI(displayPanel.lt_drawing);
            displayPanel.Invalidate();
        }

        // Client point of the display to plan pixels (zoom and scroll undone).
        public static Point PlanPoint(DisplayBox box, Point client)
        {
            return new Point((int)((client.X - box.AutoScrollPosition.X) / box.Zoom), (int)((client.Y - box.AutoScrollPosition.Y) / box.Zoom));
        }

        // Refills the dictionary with the placed access points of the layer's controllers.
        public static void CollectPlaced(DrawingLayer lt, Dictionary<string, AP> placed)
        {
            placed.Clear();
            if (lt == null)
                return;
            foreach (ZalnoFen zalnoFen in lt.m_objects)
            {
                if (zalnoFen.APList == null)
                    continue;
                foreach (AP ap in zalnoFen.APList)
                {
                    if (ap.IsPlaced)
                        placed[ap.MacAddress] = ap;
                }
            }
        }
    }
}
