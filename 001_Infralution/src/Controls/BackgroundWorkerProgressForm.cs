using System.Windows.Forms;
using System.ComponentModel;

namespace Infralution.Controls
{
    /// <summary>
    /// The form that shows the progress of a background worker
    /// </summary>
    public class BackgroundWorkerProgressForm : Form
    {
    }

    /// <summary>
    /// The delegate for the ProgressWorkCompleted event
    /// </summary>
    /// <param name="progressForm">The progress form</param>
    /// <param name="e">The event data</param>
    public delegate void ProgressWorkCompletedEventHandler( BackgroundWorkerProgressForm progressForm, RunWorkerCompletedEventArgs e );

    /// <summary>
    /// The delegate for the ProgressDoWork event
    /// </summary>
    /// <param name="progressForm">The progress form</param>
    /// <param name="e">The event data</param>
    public delegate void ProgressDoWorkEventHandler( BackgroundWorkerProgressForm progressForm, DoWorkEventArgs e );
}
