// Replacement for WAF's System.Waf.Applications.IView and ViewModel<TView> (the WAF package is not
// served here): a view-model takes its view and becomes the view's DataContext.
using System.Waf.Foundation;

namespace System.Waf.Applications
{
    /// <summary>
    /// A view that a view-model is bound to.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Gets or sets the data context of the view.
        /// </summary>
        object DataContext { get; set; }
    }

    /// <summary>
    /// Base class of the view-models of a view.
    /// </summary>
    /// <typeparam name="TView">The type of the view.</typeparam>
    public abstract class ViewModel<TView> : Model where TView : IView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModel{TView}"/> class and sets the view's DataContext to it.
        /// </summary>
        protected ViewModel(TView view)
        {
            View = view;
            view.DataContext = this;
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        public TView View { get; }
    }
}
