/*
 * Gives the corner header of the matrix its own default style, looked up by this type rather than
 * by ContentControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMETO.Controls
{
    public class MatrixEmptyHeader : ContentControl
    {   
       static MatrixEmptyHeader()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MatrixEmptyHeader), new FrameworkPropertyMetadata(typeof(MatrixEmptyHeader)));
        }
    }
}
