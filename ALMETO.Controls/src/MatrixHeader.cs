/*
 * Gives the row and column headers of the matrix their own default style, looked up by this type
 * rather than by ContentControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMETO.Controls
{
    public class MatrixHeader : ContentControl
    {   
       static MatrixHeader()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MatrixHeader), new FrameworkPropertyMetadata(typeof(MatrixHeader)));
        }        
    }
}
