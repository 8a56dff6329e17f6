namespace Infralution.Licensing.Forms {

    /// <summary>
    /// Represents the License request text encoding
    /// </summary>
    internal enum TextEncoding {
        Hex,
        Base32
    }
}
