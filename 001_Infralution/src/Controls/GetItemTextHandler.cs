namespace Infralution.Controls
{
    /// <summary>
    /// The delegate for the GetItemText event
    /// </summary>
    public delegate void GetItemTextHandler(object sender, GetItemTextEventArgs e);
}
