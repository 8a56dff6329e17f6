/*
 * Holds three views, set through the constructor or properties, and ComposeView casts two of them
 * into protected fields that subclasses use.
 */
using System.Windows.Forms;

namespace BrariVio
{
    public abstract class PresenterBase
    {
        protected DisplayBox displayPanel;

        protected TreeView floorbarTV;

        public IView viewpartRibbon { get; set; }
        public IView viewpartFloorControl { get; set; }
        public IView viewpartDisplayPanel { get; set; }

        public PresenterBase()
        {
        }

        public PresenterBase(IView ribbon, IView floorbar, IView dispPanel)
        {
            viewpartRibbon = ribbon;
            viewpartFloorControl = floorbar;
            viewpartDisplayPanel = dispPanel;
        }

        /// <summary>
        /// Call after the view properties are set; with "as", a null or differently typed view
        /// leaves its field null instead of throwing, and the ribbon view is never cast.
        /// </summary>
        public void ComposeView()
        {
            displayPanel = viewpartDisplayPanel as DisplayBox;
            floorbarTV = viewpartFloorControl as TreeView;
        }
    }
}
