/*
 * Draws one row of a map view model as a line in a DynamicDataDisplay plotter. Blue markers sit on
 * every point, red markers on the selected cells, and a bold label shows the row's RPM. When
 * attached, the element builds its graphs and watches the map's IsSimplificadoLinhas and
 * HasSelectedValues. It also watches each cell's Value on the drawn row, and every change re-runs
 * SetLineBindings, which picks the row and rebuilds the data sources. A mouse-up on a series
 * selects the cell nearest the click, and key bindings forward +, -, PageUp and PageDown to
 * commands on the map. Adding graphs to the plotter and removing them are both deferred through
 * the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using ALMETO.Infrastructure;
using ALMETO.Core;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;
using System.Windows.Input;

namespace EFI_PRO.Mapa.Graph
{
    /// <summary>
    /// The plotter calls OnPlotterAttached and OnPlotterDetaching through IPlotterElement. Each
    /// cell's TCarga value gives a point's X and its TData value gives the Y.
    /// </summary>
    internal class MapaPlotterElement<TData, TCarga, TLinha> : IPlotterElement
        where TData : ModelBase, IOperable, new()
        where TCarga : ModelBase, IOperable, new()
        where TLinha : ModelBase, new()
    {
        readonly MapaViewModel<TData, TCarga, TLinha> _mapa;

        /// <summary>
        /// The row now drawn, or null when nothing qualifies; only NewLine assigns it.
        /// </summary>
        MapaLinhaViewModel<TData, TCarga, TLinha> _linha;

        PropertyObserver<MapaViewModel<TData, TCarga, TLinha>> _mapaObserver;

        /// <summary>
        /// One observer per column of the drawn row; NewLine(null) empties this list and the next
        /// one.
        /// </summary>
        readonly List<PropertyObserver<TData>> _dataObservers;

        readonly List<PropertyObserver<TCarga>> _cargaObservers;

        Plotter _plotter;
        LineGraph _line;
        MarkerPointsGraph _markers;
        MarkerPointsGraph _selectedMarkers;
        ViewportHostPanel _viewportHostPanel;
        TextBlock _rpmMarker;
        /// <summary>
        /// True while a click changes the selection, so the HasSelectedValues handler does not
        /// rebuild the graphs after each single toggle; the click handler redraws once at the end.
        /// </summary>
        bool _selectingOnClick;

        public MapaPlotterElement(MapaViewModel<TData, TCarga, TLinha> mapa)
        {
            if (mapa == null) { throw new ArgumentNullException("mapa"); }
            _dataObservers = new List<PropertyObserver<TData>>();
            _cargaObservers = new List<PropertyObserver<TCarga>>();
            _mapa = mapa;
        }

        public void OnPlotterAttached(Plotter plotter)
        {
            _plotter = plotter;

            AddInputBindings();

            _line = new LineGraph { Focusable = false };
            _markers = new MarkerPointsGraph
            { Focusable = false, Marker = new CirclePointMarker() { Fill = Brushes.Blue } };
            _selectedMarkers = new MarkerPointsGraph
            { Focusable = false, Marker = new CirclePointMarker() { Fill = Brushes.Red, Size = 10 } };

            _viewportHostPanel = new ViewportHostPanel { Focusable = false };
            _rpmMarker = new TextBlock
            {
                Focusable = false,
                FontWeight = FontWeights.Bold,
                FontSize = 15,
                Margin = new Thickness(5, 0, 0, 0)
            };
            // The label's bounds are in data units: it starts at the visible left edge and top,
            // and is 100 wide and 5 high. It is placed only when the plotter is a Plotter2D.
            var plotter2d = _plotter as Plotter2D;
            if (plotter2d != null)
            {
                ViewportPanel.SetViewportBounds(
                    _rpmMarker,
                    new DataRect(
                        plotter2d.Viewport.Visible.XMin,
                        plotter2d.Viewport.Visible.YMax - 5,
                        100,
                        5));
            }
            _viewportHostPanel.Children.Add(_rpmMarker);

            _mapaObserver = new PropertyObserver<MapaViewModel<TData, TCarga, TLinha>>(_mapa);
            _mapaObserver.RegisterHandler(n => n.IsSimplificadoLinhas, n => SetLineBindings());
            // Skipped during a click, because OnSeriesMouseUp calls SetLineBindings itself when it
            // finishes.
            _mapaObserver.RegisterHandler(n => n.HasSelectedValues, n => { if (!_selectingOnClick) { SetLineBindings(); } });
            // Sets the data sources now, before the graphs are added to the plotter in the
            // deferred step below.
            SetLineBindings();

            _line.MouseUp += OnSeriesMouseUp;
            _markers.MouseUp += OnSeriesMouseUp;
            _selectedMarkers.MouseUp += OnSeriesMouseUp;

            // Queued on the current dispatcher, so the graphs join the plotter after this method
            // returns. The plotter's built-in KeyboardNavigation children are then removed.
            Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                _line.AddToPlotter(plotter);
                _markers.AddToPlotter(plotter);
                _selectedMarkers.AddToPlotter(plotter);
                _viewportHostPanel.AddToPlotter(plotter);
                Plotter.Children.RemoveAll(typeof(Microsoft.Research.DynamicDataDisplay.Navigation.KeyboardNavigation));
            });
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            // Must run before _plotter is cleared, because ClearInputBindings reaches the plotter
            // through the Plotter property.
            ClearInputBindings();
            _plotter = null;
            // The graph fields become null only when this queued work runs, which is why
            // SetLineBindings checks each of them for null.
            Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                _line.RemoveFromPlotter();
                _markers.RemoveFromPlotter();
                _selectedMarkers.RemoveFromPlotter();
                _viewportHostPanel.RemoveFromPlotter();
                _mapaObserver.ClearHandlers();
                _mapaObserver = null;
                _line.MouseUp -= OnSeriesMouseUp;
                _markers.MouseUp -= OnSeriesMouseUp;
                _selectedMarkers.MouseUp -= OnSeriesMouseUp;
                _line = null;
                _markers = null;
                _selectedMarkers = null;
                _viewportHostPanel = null;
            });
        }

        public Plotter Plotter
        {
            get { return _plotter; }
        }

        /// <summary>
        /// With null, drops every cell observer and blanks the label. With a row, adds observers
        /// without clearing first, so callers pass null beforehand, as SetLineBindings does.
        /// </summary>
        void NewLine(MapaLinhaViewModel<TData, TCarga, TLinha> linha)
        {
            if (linha == null)
            {
                foreach (var observer in _dataObservers)
                {
                    observer.ClearHandlers();
                }
                _dataObservers.Clear();
                foreach (var observer in _cargaObservers)
                {
                    observer.ClearHandlers();
                }
                _cargaObservers.Clear();
                _rpmMarker.Text = "";
            }
            else
            {
                foreach (var coluna in _mapa.Colunas)
                {
                    var item = linha[coluna];
                    var data = new PropertyObserver<TData>(item.ModelObject);
                    data.RegisterHandler(n => n.Value, n => SetLineBindings());
                    _dataObservers.Add(data);
                    var carga = new PropertyObserver<TCarga>(item.Carga);
                    carga.RegisterHandler(n => n.Value, n => SetLineBindings());
                    _cargaObservers.Add(carga);
                }
                if (!_mapa.IsSimplificadoLinhas)
                {
                    // For example, a row whose ModelObject prints as 3000 is labelled "3000 RPM".
                    _rpmMarker.Text = linha.Linha.ModelObject + " RPM";
                }
                else
                {
                    _rpmMarker.Text = "";
                }
            }
            _linha = linha;
        }

        /// <summary>
        /// Chooses the row to draw. In simplified mode the first row is always drawn. Otherwise a
        /// row is drawn only when every selected cell shares one Linha. That row is drawn as is
        /// when it is not semi-sequential, and the row before it when it is: cells in Linhas[3]
        /// draw Linhas[2]. A semi-sequential first row (i = 0), or a row that isn't found (i = -1),
        /// draws nothing.
        /// </summary>
        void SetLineBindings()
        {
            NewLine(null);
            if (_mapa.IsSimplificadoLinhas)
            {
                NewLine(_mapa.Linhas[0]);
            }
            else if (_mapa.HasSelectedValues)
            {
                var cellLinha = _mapa.SelectedCells.First().Linha;
                if (_mapa.SelectedCells.All(n => n.Linha == cellLinha))
                {
                    var semiSequencial = _mapa.SelectedCells.First().IsSemiSequencial;
                    if (!semiSequencial)
                    {
                        NewLine(_mapa.Linhas.FirstOrDefault(n => n.Linha.ModelObject == cellLinha));
                    }
                    else
                    {
                        int i = _mapa.Linhas.IndexOf(_mapa.Linhas.FirstOrDefault(n => n.Linha.ModelObject == cellLinha));
                        if (i > 0)
                        {
                            NewLine(_mapa.Linhas[i - 1]);
                        }
                    }
                }
            }

            // Drawing happens only while a row is chosen and the graphs exist, that is, between
            // attach and the deferred cleanup after detach.
            if (_linha != null && _line != null && _markers != null && _selectedMarkers != null)
            {
                var points = new List<Point>();
                var selectedPoints = new List<Point>();
                foreach (var coluna in _mapa.Colunas)
                {
                    var item = _linha[coluna];
                    // Gives one point per column, in _mapa.Colunas order. The decimal values are
                    // cast to double.
                    var point = new Point((double)item.Carga.Value, (double)item.ModelObject.Value);
                    points.Add(point);
                    if (item.IsSelected)
                    {
                        selectedPoints.Add(point);
                    }
                }
                var lineSource = new EnumerableDataSource<Point>(points);
                lineSource.SetXYMapping(n => n);
                _line.DataSource = lineSource;
                // The line and the blue markers share one source, so they always show the same
                // points.
                _markers.DataSource = lineSource;
                var markerSource = new EnumerableDataSource<Point>(selectedPoints);
                markerSource.SetXYMapping(n => n);
                _selectedMarkers.DataSource = markerSource;
            }
            else
            {
                if (_line != null)
                {
                    _line.DataSource = null;
                }
                if (_markers != null)
                {
                    _markers.DataSource = null;
                }
                if (_selectedMarkers != null)
                {
                    _selectedMarkers.DataSource = null;
                }
            }
        }

        void OnSeriesMouseUp(object sender, MouseButtonEventArgs e)
        {
            var element = sender as IInputElement;
            if (element == null || _linha == null) { return; }

            var clickPosition = e.GetPosition(element);

            // Turns the click position on the clicked series into data coordinates through the
            // viewport transform.
            var cursorPoint = clickPosition.ScreenToData(((Plotter2D)_plotter).Viewport.Transform);
            // The nearest point is chosen by X alone. The click is then rejected when its squared
            // data-space distance exceeds 1. For example, a cursor at (10.5, 20.6) and a point at
            // (10, 20) give 0.25 + 0.36 = 0.61, so the click is accepted.
            var closest = _line.DataSource.GetPoints().OrderBy(n => Math.Abs(cursorPoint.X - n.X)).First();
            if ((closest - cursorPoint).LengthSquared > 1)
            {
                return;
            }

            _selectingOnClick = true;

            var ctrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            // A click without Ctrl replaces the whole selection; with Ctrl it adds to it.
            if (!ctrlPressed)
            {
                _mapa.ClearSelection();
            }

            foreach (var coluna in _mapa.Colunas)
            {
                // Finds columns whose ModelObject.Value matches the point's X within 0.00001.
                // Without Ctrl only the first match is toggled; with Ctrl every match is toggled.
                if (Math.Abs((double)coluna.ModelObject.Value - closest.X) < 0.00001)
                {
                    var cell = _linha[coluna];
                    cell.IsSelected = !cell.IsSelected;
                    if (!ctrlPressed)
                    {
                        break;
                    }
                }
            }

            // Focus returns to the plotter so that its key bindings receive the next key presses.
            Plotter.Focus();
            _selectingOnClick = false;
            SetLineBindings();
        }

        /// <summary>
        /// Plain keys pass a null parameter. Shift variants pass 0.1m, which goes to the same map
        /// command as its CommandParameter.
        /// </summary>
        void AddInputBindings()
        {
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.Add, "IncrementCommand"));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.OemPlus, "IncrementCommand"));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.Add, "IncrementCommand", ModifierKeys.Shift, 0.1m));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.OemPlus, "IncrementCommand", ModifierKeys.Shift, 0.1m));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.Subtract, "DecrementCommand"));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.OemMinus, "DecrementCommand"));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.Subtract, "DecrementCommand", ModifierKeys.Shift, 0.1m));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.OemMinus, "DecrementCommand", ModifierKeys.Shift, 0.1m));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.Prior, "MaximizeCommand"));
            Plotter.InputBindings.Add(CreateKeyBinding
                (Key.Next, "MinimizeCommand"));
        }

        void ClearInputBindings()
        {
            foreach (InputBinding binding in Plotter.InputBindings)
            {
                // Removes each KeyBinding's Command binding to _mapa before the collection is
                // emptied.
                BindingOperations.ClearAllBindings(binding);
            }
            Plotter.InputBindings.Clear();
        }

        KeyBinding CreateKeyBinding(Key key, string command, ModifierKeys modifier = ModifierKeys.None, object parameter = null)
        {
            var binding = new KeyBinding { Key = key, Modifiers = modifier, CommandParameter = parameter };
            // The command is looked up by property name on _mapa through a data binding, not
            // assigned directly.
            BindingOperations.SetBinding(binding, InputBinding.CommandProperty, new System.Windows.Data.Binding(command) { Source = _mapa });
            return binding;
        }
    }
}
