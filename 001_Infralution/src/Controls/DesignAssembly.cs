namespace Infralution.Controls
{
    /// <summary>
    /// Defines the name to use in the InitializeComponent method for referring to the design
    /// time assembly.
    /// </summary>
    ///
    /// <remarks>
    /// Normally this will be Infralution.Controls.Design, however if you rename the assembly
    /// you will need to rename this as well.
    /// </remarks>
    public static class DesignAssembly
    {
        ///-----------------------------------------------------------------------------------
        /// <summary>
        /// Gets the name of the design assembly
        /// </summary>
        ///-----------------------------------------------------------------------------------
        public const string Name = "Infralution.Controls.Design, Version=4.8.3.0, Culture=neutral, PublicKeyToken=3e7e8e3744a5c13f";
    }
}
