namespace Infralution.Controls
{
    /// <summary>
    /// The delegate for the text search event
    /// </summary>
    public delegate void TextSearchHandler(object sender, TextSearchEventArgs e);
}
