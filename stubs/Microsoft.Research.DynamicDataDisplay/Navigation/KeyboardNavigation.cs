// Stand-in for the DynamicDataDisplay library, written here from its callers in this repository,
// not the real one.
namespace Microsoft.Research.DynamicDataDisplay.Navigation
{
    /// <summary>
    /// The plotter element that moves the view from the keyboard. This stand-in moves nothing:
    /// the program only removes it from its plotter so that the map's own key bindings act.
    /// </summary>
    public class KeyboardNavigation : IPlotterElement
    {
        public Plotter Plotter { get; private set; }

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            Plotter = null;
        }
    }
}
