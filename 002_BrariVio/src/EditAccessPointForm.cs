using System.Windows.Forms;

namespace BrariVio
{
    public class EditAccessPointForm : Form
    {
        public void SetAccessPoint(AccessPoint ap, RTHeatMap.ZalnoFenDS zalnoFenDB, APLayer apLayer) { }
    }
}
