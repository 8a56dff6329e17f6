using System;
using System.Windows.Forms;

namespace Infralution.Controls
{
    /// <summary>
    /// The event data for the GetItemText event
    /// </summary>
    public class GetItemTextEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The event data for the MruMenuItemClicked event
    /// </summary>
    public class MruMenuItemClickedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The event data for the text search event
    /// </summary>
    public class TextSearchEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The event data for the ValidateTextError event
    /// </summary>
    public class ValidateTextErrorEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The form that shows the progress of a background worker
    /// </summary>
    public class BackgroundWorkerProgressForm : Form
    {
    }
}
