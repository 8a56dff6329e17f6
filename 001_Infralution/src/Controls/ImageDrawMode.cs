namespace Infralution.Controls
{
    /// <summary>
    /// Defines the way that the image is drawn in an <see cref="ImageComboBox"/>
    /// </summary>
    public enum ImageDrawMode
    {
        /// <summary>
        /// The image is tiled in the space given.  This will typically cause the image
        /// to wrap if it is larger than the size of the item.
        /// </summary>
        Tile,

        /// <summary>
        /// The image is resized to exactly fit the size of the item. This will typically
        /// cause the image to be non-propoprotional.
        /// </summary>
        Stretch,

        /// <summary>
        /// Image is resize to fill the item space, however only the smallest dimension
        /// is used to calculate the image sizing to ensure that no image stretching is
        /// performed.
        /// </summary>
        StretchSymmetric
    }
}
