using System;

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
}
