namespace Infralution.Controls
{
    /// <summary>
    /// The delegate for the MruMenuItemClicked event
    /// </summary>
    public delegate void MruMenuItemClickedHandler(object sender, MruMenuItemClickedEventArgs e);
}
