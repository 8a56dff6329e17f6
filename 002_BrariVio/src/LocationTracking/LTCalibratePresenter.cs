using System;
using System.Windows.Forms;

namespace BrariVio.LocationTracking
{
    public class LTCalibratePresenter : PresenterBase
    {
        public enum LT_OpMode { None, Calibrate }
        public LT_OpMode currLTMode = LT_OpMode.None;

        public void MouseDown(object sender, MouseEventArgs e) { }
        public void MouseMove(object sender, MouseEventArgs e) { }
        public void MouseUp(object sender, MouseEventArgs e) { }
        public void CalibrateStart(object sender, EventArgs e) { }
        public void CalibrateEnd(object sender, EventArgs e) { }
        public void LocateDevice(object sender, EventArgs e) { }
    }
}
