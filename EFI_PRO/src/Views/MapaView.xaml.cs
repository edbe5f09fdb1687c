using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ALMETO.Core;
using EFI_PRO.Mapa;
using EFI_PRO.Mapa.Graph;
using Estruturas;
using Microsoft.Research.DynamicDataDisplay;

namespace EFI_PRO.Views
{
    /// <summary>
    /// Um mapa: a sua tabela (linhas e colunas visíveis do mapa) e, quando os valores e as cargas são operáveis (as escalas não são), o gráfico da
    /// linha selecionada, na faixa das cargas e dos valores do mapa.
    /// </summary>
    public partial class MapaView : UserControl
    {
        private INotifyPropertyChanged _mapa;

        public MapaView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_mapa != null)
                PropertyChangedEventManager.RemoveHandler(_mapa, OnMapaPropertyChanged, string.Empty);
            _mapa = e.NewValue as INotifyPropertyChanged;
            if (_mapa != null)
                PropertyChangedEventManager.AddHandler(_mapa, OnMapaPropertyChanged, string.Empty);
            Reconstruir();

            Grafico.Children.Clear();
            var tipo = e.NewValue?.GetType();
            while (tipo != null && !(tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(MapaViewModel<,,>)))
                tipo = tipo.BaseType;

            var argumentos = tipo?.GetGenericArguments();
            var operavel = argumentos != null && argumentos.Take(2).All(typeof(IOperable).IsAssignableFrom);
            Grafico.Visibility = operavel ? Visibility.Visible : Visibility.Collapsed;
            if (operavel)
            {
                typeof(MapaView).GetMethod(nameof(AdicionarGrafico), BindingFlags.NonPublic | BindingFlags.Instance)
                    .MakeGenericMethod(argumentos).Invoke(this, new[] { e.NewValue });
            }
        }

        private void OnMapaPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Linhas" || e.PropertyName == "Colunas")
                Reconstruir();
        }

        /// <summary>
        /// A tabela se esvazia e se refaz depois que o mapa termina de mudar, quando as suas linhas e colunas já são
        /// as do mesmo mapa: o mapa avisa as linhas novas antes de trocar as colunas.
        /// </summary>
        private void Reconstruir()
        {
            Matriz.MatrixSource = null;
            Matriz.Rows = null;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var mapa = DataContext as IMatrix;
                if (mapa == null)
                    return;
                Matriz.MatrixSource = mapa;
                Matriz.Columns = (IEnumerable)mapa.GetType().GetProperty("Colunas").GetValue(mapa, null);
                Matriz.Rows = (IEnumerable)mapa.GetType().GetProperty("Linhas").GetValue(mapa, null);
            }));
        }

        private void AdicionarGrafico<TData, TCarga, TLinha>(MapaViewModel<TData, TCarga, TLinha> mapa)
            where TData : ModelBase, IOperable, new()
            where TCarga : ModelBase, IOperable, new()
            where TLinha : ModelBase, new()
        {
            var cargas = mapa.Colunas.Select(n => (double)n.ModelObject.Value).DefaultIfEmpty(0).ToList();
            var valor = new TData();
            Grafico.Viewport.Visible = new DataRect(cargas.Min(), (double)valor.Minimo,
                Math.Max(cargas.Max() - cargas.Min(), 1), Math.Max((double)(valor.Maximo - valor.Minimo), 1));
            Grafico.Children.Add(new MapaPlotterElement<TData, TCarga, TLinha>(mapa));
        }
    }
}
