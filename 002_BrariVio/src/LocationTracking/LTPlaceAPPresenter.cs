using System.Collections.Generic;
using System.Windows.Forms;

namespace BrariVio.LocationTracking
{
    public class LTPlaceAPPresenter : PresenterBase
    {
        public bool IsPlaceAPSet;
        public Dictionary<string, AP> PlacedAPDictionary = new Dictionary<string, AP>();

        public void DisplayPanel_MouseDown(object sender, MouseEventArgs e) { }
    }
}
