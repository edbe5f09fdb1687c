// Stand-in for the Xceed.Wpf.Toolkit library, written here from its callers in this repository,
// not the real one.
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    public class DecimalUpDown : UpDownBase<decimal>
    {
    }

    public class IntegerUpDown : UpDownBase<int>
    {
    }
}
