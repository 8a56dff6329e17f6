namespace Infralution.Controls
{
    /// <summary>
    /// The delegate for the ValidateTextError event
    /// </summary>
    public delegate void ValidateTextErrorHandler(object sender, ValidateTextErrorEventArgs e);
}
