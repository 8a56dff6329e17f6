using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;

namespace Infralution.Controls
{
    /// <summary>
    /// The delegate for the ValidateTextError event
    /// </summary>
    public delegate void ValidateTextErrorHandler(object sender, ValidateTextErrorEventArgs e);
}
