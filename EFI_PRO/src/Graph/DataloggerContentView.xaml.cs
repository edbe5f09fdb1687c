/*
 * WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace EFI_PRO.Graph
{
  public partial class DataloggerContentView: UserControl
    {
    public DataloggerContentView()
    {
      // Must run before any named XAML elements are accessed.
      InitializeComponent();
    }

    }
}
