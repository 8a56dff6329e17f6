namespace BrariVio
{
    /// <summary>
    /// This interface makes explicit the publically observable surface
    /// of form Forms that represent Views in the MVP pattern.
    /// The object that implements a View needs to know the following:
    ///  0. do I even have a pPresenter?
    ///  1. there IS a pPresenter to be created, but not assigned yet
    ///  2. there IS a pPresenter to be created and there IS one already
    ///     assigned.
    /// 
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Views expose their presenter through this property, so a view may have none yet or
        /// already have one assigned.
        /// </summary>
        PresenterBase Presenter { get; set; }
    }
}
