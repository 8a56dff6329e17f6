using System.Windows.Forms;
using Microsoft.Win32;

namespace Infralution.Controls
{
    /// <summary>
    /// The delegate for the MruMenuItemClicked event
    /// </summary>
    public delegate void MruMenuItemClickedHandler(object sender, MruMenuItemClickedEventArgs e);
}
