/*
 * Presents a map as an editable grid and keeps grid and model values in step. MapaViewModel builds
 * one MapaLinhaViewModel per map row and one column per load found in the first row, and each row
 * builds one MapaItemViewModel per column. Each cell listens to its model object and hands every
 * change back to MapaViewModel.OnValorAlterado, which checks the value, then restores it or
 * accepts it and raises MatrixCellChanged. Visible rows and columns are recomputed whenever the
 * injection settings or the rev limiter raise a property change. The four commands write only to
 * selected cells in visible rows and columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ALMETO.Core;
using Almeto.Mvvm;
using EFI_PRO.Common;
using EFI_PRO.Model;
using Estruturas;
using Microsoft.Practices.Prism.ViewModel;

namespace EFI_PRO.Mapa
{
    /// <summary>
    /// A tabela editável de um <see cref="IMapa{TData,TCarga,TLinha}"/>: uma linha por linha do mapa e uma coluna por
    /// carga. Cada célula escreve no valor do modelo; um valor fora dos limites é recusado (a célula volta ao último
    /// valor aceito) enquanto a verificação está ligada. Linhas e colunas de RPM acima da rotação máxima, e de MAP acima
    /// da pressão máxima do turbo, ficam ocultas.
    /// </summary>
    internal class MapaViewModel<TData, TCarga, TLinha> : NotificationObject, IMatrix
        where TData : ModelBase
        where TCarga : ModelBase, new()
        where TLinha : ModelBase, new()
    {
        #region Fields
        /// <summary>
        /// Source of every row and column; it is replaced only through the Mapa setter, which
        /// rebuilds all view models from it.
        /// </summary>
        private IMapa<TData, TCarga, TLinha> _mapa;
        /// <summary>
        /// The two "todas" lists hold every column and row built from the map, hidden or not;
        /// _colunas and _linhas hold the visible subset in the same order, as rebuilt by
        /// AtualizarVisiveis.
        /// </summary>
        private List<MapaCargaViewModel<TCarga>> _todasColunas = new List<MapaCargaViewModel<TCarga>>();
        private List<MapaLinhaViewModel<TData, TCarga, TLinha>> _todasLinhas = new List<MapaLinhaViewModel<TData, TCarga, TLinha>>();
        private IList<MapaCargaViewModel<TCarga>> _colunas = new List<MapaCargaViewModel<TCarga>>();
        private IList<MapaLinhaViewModel<TData, TCarga, TLinha>> _linhas = new List<MapaLinhaViewModel<TData, TCarga, TLinha>>();
        private bool _showColumnHeadersUnits;
        /// <summary>
        /// Null means no cut-off check on RPM; it is attached and detached through
        /// SetLimitadorRotacao.
        /// </summary>
        private LimitadorRotacao _limitadorRotacao;
        #endregion

        #region Constructors
        public MapaViewModel(IMapa<TData, TCarga, TLinha> mapa)
        {
            // Checking is on from construction, so an out-of-bounds value is restored from the
            // first edit.
            VerificarValores = true;
            // The step is the command parameter when it is a decimal, otherwise the cell's own
            // Step. A cell at 10 with Step 0.5 goes to 10.5, or to 12 with parameter 2M; an int or
            // string parameter is not a decimal and falls back to Step.
            IncrementCommand = new DelegateCommand<object>(p => AlterarSelecionados(n => n.Value + Passo(n, p)));
            DecrementCommand = new DelegateCommand<object>(p => AlterarSelecionados(n => n.Value - Passo(n, p)));
            // Each selected cell goes to its own bounds, so cells with different limits end at
            // different values.
            MaximizeCommand = new DelegateCommand(() => AlterarSelecionados(n => n.Operavel.Maximo));
            MinimizeCommand = new DelegateCommand(() => AlterarSelecionados(n => n.Operavel.Minimo));
            // Assigned through the setter, which builds all rows, columns and cells and applies
            // visibility.
            Mapa = mapa;
        }
        #endregion

        /// <summary>
        /// Raised only after a cell value is accepted, carrying row, column and cell; a rejected or
        /// unchanged value raises nothing.
        /// </summary>
        public event EventHandler<MatrixCellChangedEventArgs> MatrixCellChanged;

        #region Properties
        public IMapa<TData, TCarga, TLinha> Mapa
        {
            get { return _mapa; }
            set
            {
                // The old cells unsubscribe from their model objects first; otherwise changes to
                // the previous map would still reach OnValorAlterado through cells no longer
                // shown.
                foreach (var celula in _todasLinhas.SelectMany(n => n.Celulas))
                    celula.Desligar();

                _mapa = value;
                var linhas = value.AsGenericEnumerable().ToList();
                // Columns come from the loads of the first row only, so every row is expected to
                // hold those loads; a map with no rows gives no columns and no rows.
                _todasColunas = linhas.Take(1).SelectMany(n => n.AsGenericEnumerable())
                    .Select(n => new MapaCargaViewModel<TCarga>(n.Carga)).ToList();
                // Every row receives the same column list and builds its cells by looking up each
                // column's load in its own map row.
                _todasLinhas = linhas.Select(n => new MapaLinhaViewModel<TData, TCarga, TLinha>(this, n, _todasColunas)).ToList();
                // Visibility is computed for the new rows before the notifications go out, so
                // listeners read the filtered lists.
                AtualizarVisiveis();
                RaisePropertyChanged(() => Mapa);
                RaisePropertyChanged(() => IsSimplificadoLinhas);
                RaisePropertyChanged(() => HasSelectedValues);
            }
        }

        /// <summary>
        /// As colunas visíveis, na ordem das cargas do mapa.
        /// </summary>
        public IList<MapaCargaViewModel<TCarga>> Colunas
        {
            get { return _colunas; }
        }

        /// <summary>
        /// As linhas visíveis, na ordem do mapa.
        /// </summary>
        public IList<MapaLinhaViewModel<TData, TCarga, TLinha>> Linhas
        {
            get { return _linhas; }
        }

        /// <summary>
        /// Verdadeiro quando o mapa tem uma única linha (mapa simplificado).
        /// </summary>
        public bool IsSimplificadoLinhas
        {
            // With exactly one row, AtualizarVisiveis keeps that row visible whatever its RPM or
            // MAP.
            get { return _todasLinhas.Count == 1; }
        }

        public bool ShowColumnHeadersUnits
        {
            get { return _showColumnHeadersUnits; }
            set
            {
                if (_showColumnHeadersUnits == value)
                    return;
                _showColumnHeadersUnits = value;
                RaisePropertyChanged(() => ShowColumnHeadersUnits);
            }
        }

        public IEnumerable<MapaItemViewModel<TData, TCarga, TLinha>> SelectedCells
        {
            // Evaluated lazily over visible rows by visible columns, so a cell still selected in a
            // hidden row or column is neither counted nor changed by the commands. Each row lookup
            // is a linear search over that row's cells.
            get { return Linhas.SelectMany(l => Colunas.Select(c => l[c])).Where(n => n.IsSelected); }
        }

        public bool HasSelectedValues
        {
            // Re-enumerates the visible cells on every read.
            get { return SelectedCells.Any(); }
        }

        public DelegateCommand<object> IncrementCommand { get; private set; }

        public DelegateCommand<object> DecrementCommand { get; private set; }

        public DelegateCommand MaximizeCommand { get; private set; }

        public DelegateCommand MinimizeCommand { get; private set; }

        internal bool IsSemiSequencial
        {
            // False while no injection settings are set.
            get { return Configuracoes != null && Configuracoes.ModoInjecao == ModoInjecao.SemiSequencial; }
        }

        protected ConfiguracoesInjecao Configuracoes { get; private set; }

        /// <summary>
        /// Liga ou desliga a recusa dos valores que <see cref="PermiteValor"/> não aceita.
        /// </summary>
        protected bool VerificarValores { get; set; }
        #endregion

        #region Methods
        public void ClearSelection()
        {
            // Covers hidden cells too; each cell that actually changes calls OnSelecaoAlterada,
            // which re-raises HasSelectedValues.
            foreach (var celula in _todasLinhas.SelectMany(n => n.Celulas))
                celula.IsSelected = false;
        }

        public void SetConfiguracoesInjecao(ConfiguracoesInjecao configuracoes)
        {
            // Detaching from the previous settings before attaching to the new ones keeps a single
            // subscription. Any property change on the settings, not only the limits, reruns the
            // filter. Null turns off the RPM and MAP limits taken from these settings.
            if (Configuracoes != null)
                Configuracoes.PropertyChanged -= OnLimitesChanged;
            Configuracoes = configuracoes;
            if (Configuracoes != null)
                Configuracoes.PropertyChanged += OnLimitesChanged;
            AtualizarVisiveis();
        }

        public void SetLimitadorRotacao(LimitadorRotacao limitador)
        {
            // Same subscription swap as for the injection settings; null drops the cut-off check.
            if (_limitadorRotacao != null)
                _limitadorRotacao.PropertyChanged -= OnLimitesChanged;
            _limitadorRotacao = limitador;
            if (_limitadorRotacao != null)
                _limitadorRotacao.PropertyChanged += OnLimitesChanged;
            AtualizarVisiveis();
        }

        /// <summary>
        /// Toma os valores atuais das células como os valores aos quais um valor recusado volta.
        /// </summary>
        public void MarkRestorePoint()
        {
            // Covers hidden cells too. Setting UltimoValor as well makes a later notification at
            // the same value a no-op.
            foreach (var celula in _todasLinhas.SelectMany(n => n.Celulas))
                celula.ValorRestauracao = celula.UltimoValor = celula.Value;
        }

        object IMatrix.this[object row, object column]
        {
            // The casts throw InvalidCastException on other types, and a column that is not in the
            // row makes First throw InvalidOperationException.
            get { return ((MapaLinhaViewModel<TData, TCarga, TLinha>)row)[(MapaCargaViewModel<TCarga>)column]; }
        }

        /// <summary>
        /// Chamado quando o modelo de uma célula muda: recusa o valor fora dos limites enquanto a verificação
        /// está ligada, ou o aceita e avisa a tabela.
        /// </summary>
        internal void OnValorAlterado(MapaItemViewModel<TData, TCarga, TLinha> celula)
        {
            decimal valor = celula.Value;
            // Every property change of the model arrives here, so comparing with UltimoValor
            // filters out the ones that leave the value as it was.
            if (valor == celula.UltimoValor)
                return;
            if (VerificarValores)
            {
                if (!PermiteValor(celula, valor))
                {
                    // Written straight to the model, past the CanChangeValue check in Value. With
                    // bounds 0 to 20 and restore point 10, a write of 25 fails PermiteValor and
                    // the model goes back to 10. If the model raises that change, the next call
                    // sees 10 equal to UltimoValor and stops, so the rejected write produces no
                    // Value notification and no MatrixCellChanged.
                    celula.Operavel.Value = celula.ValorRestauracao;
                    return;
                }
                // Only checked values move the restore point; with checking off it stays at the
                // last checked or marked value.
                celula.ValorRestauracao = valor;
            }
            // Updated before notifying, so a handler that reads the cell sees the accepted value
            // as current.
            celula.UltimoValor = valor;
            celula.OnValueChanged();
            var handler = MatrixCellChanged;
            if (handler != null)
                handler(this, new MatrixCellChangedEventArgs(celula.LinhaViewModel, celula.Coluna, celula));
        }

        internal void OnSelecaoAlterada()
        {
            RaisePropertyChanged(() => HasSelectedValues);
        }

        protected virtual bool PermiteValor(MapaItemViewModel<TData, TCarga, TLinha> celula, decimal valor)
        {
            // Both bounds are inclusive: with 0 to 20, 20 passes and 20.01 does not. Subclasses
            // may override this to narrow the check.
            return valor >= celula.Operavel.Minimo && valor <= celula.Operavel.Maximo;
        }

        protected virtual bool IsColunaVisivel(MapaCargaViewModel<TCarga> coluna)
        {
            // Judges a column by its load model object; virtual so subclasses can hide more
            // columns.
            return DentroDosLimites(coluna.ModelObject);
        }

        /// <summary>
        /// Uma RPM até a rotação máxima e o corte do limitador, uma MAP até a pressão máxima do turbo; os demais
        /// valores estão sempre dentro.
        /// </summary>
        protected bool DentroDosLimites(object valor)
        {
            // An RPM must pass both the settings' maximum and the limiter's cut-off, each only
            // when it is set. With 7500 and 6000, 6500 is hidden. A MAP is checked only against
            // the settings, and any other object, null included, counts as inside.
            var rpm = valor as RPM;
            if (rpm != null)
                return (Configuracoes == null || rpm.Rotacoes <= Configuracoes.RotacaoMaxima)
                    && (_limitadorRotacao == null || rpm.Rotacoes <= _limitadorRotacao.RotacaoCorte);
            var map = valor as MAP;
            return map == null || Configuracoes == null || map.Pressao <= Configuracoes.PressaoMaximaTurbo;
        }

        private void OnLimitesChanged(object sender, PropertyChangedEventArgs e)
        {
            AtualizarVisiveis();
        }

        private void AtualizarVisiveis()
        {
            // Rows are filtered on their own model object, except that a one-row map always keeps
            // its row.
            var linhas = _todasLinhas.Where(n => IsSimplificadoLinhas || DentroDosLimites(n.Linha.ModelObject)).ToList();
            // Notifications go out only when the visible list differs in members or order, so
            // setting changes that do not move the limits leave the bound lists untouched.
            if (!linhas.SequenceEqual(_linhas))
            {
                _linhas = linhas;
                RaisePropertyChanged(() => Linhas);
            }
            var colunas = _todasColunas.Where(IsColunaVisivel).ToList();
            if (!colunas.SequenceEqual(_colunas))
            {
                _colunas = colunas;
                RaisePropertyChanged(() => Colunas);
            }
        }

        private void AlterarSelecionados(Func<MapaItemViewModel<TData, TCarga, TLinha>, decimal> novoValor)
        {
            // A snapshot is taken first because each write can run OnValorAlterado and its
            // handlers before the next cell is reached. Cells with CanChangeValue off ignore the
            // write.
            foreach (var celula in SelectedCells.ToList())
                celula.Value = novoValor(celula);
        }

        private static decimal Passo(MapaItemViewModel<TData, TCarga, TLinha> celula, object parametro)
        {
            return parametro is decimal ? (decimal)parametro : celula.Operavel.Step;
        }
        #endregion
    }

    /// <summary>
    /// Uma linha da tabela: as células da linha do mapa, uma por coluna.
    /// </summary>
    internal class MapaLinhaViewModel<TData, TCarga, TLinha>
        where TData : ModelBase
        where TCarga : ModelBase, new()
        where TLinha : ModelBase, new()
    {
        public MapaLinhaViewModel(MapaViewModel<TData, TCarga, TLinha> mapa, IMapaLinhaItem<TData, TCarga, TLinha> linha,
            IEnumerable<MapaCargaViewModel<TCarga>> colunas)
        {
            // The row's own model is wrapped in the same view model type used for the columns.
            Linha = new MapaCargaViewModel<TLinha>(linha.Linha);
            // Creates one cell per column in column order. Each cell shares the column instance
            // and gets its model from the row's indexer on that column's load.
            Celulas = colunas.Select(n => new MapaItemViewModel<TData, TCarga, TLinha>(mapa, this, n, linha[n.ModelObject])).ToList();
        }

        public MapaCargaViewModel<TLinha> Linha { get; private set; }

        public MapaItemViewModel<TData, TCarga, TLinha> this[MapaCargaViewModel<TCarga> coluna]
        {
            // Linear search; First throws InvalidOperationException when the column is not one of
            // this row's.
            get { return Celulas.First(n => n.Coluna == coluna); }
        }

        /// <summary>
        /// Todas as células da linha, na ordem das colunas.
        /// </summary>
        internal IList<MapaItemViewModel<TData, TCarga, TLinha>> Celulas { get; private set; }
    }

    /// <summary>
    /// Uma célula da tabela: o valor do mapa na linha e na carga dela. Toda mudança do modelo passa pela tabela,
    /// que a aceita ou recusa.
    /// </summary>
    internal class MapaItemViewModel<TData, TCarga, TLinha> : ModelViewModel<TData>
        where TData : ModelBase
        where TCarga : ModelBase, new()
        where TLinha : ModelBase, new()
    {
        #region Fields
        /// <summary>
        /// The owning table, which receives every model change and selection change of this cell.
        /// </summary>
        private readonly MapaViewModel<TData, TCarga, TLinha> _mapa;
        private bool _isSelected;
        /// <summary>
        /// Starts true. While it is false the grid cannot write Value, but the table can still
        /// restore a rejected value.
        /// </summary>
        private bool _canChangeValue = true;
        #endregion

        public MapaItemViewModel(MapaViewModel<TData, TCarga, TLinha> mapa, MapaLinhaViewModel<TData, TCarga, TLinha> linha,
            MapaCargaViewModel<TCarga> coluna, TData modelObject)
            : base(modelObject)
        {
            _mapa = mapa;
            LinhaViewModel = linha;
            Coluna = coluna;
            // Both start at the loaded value, so the first change is compared with that value and,
            // if rejected, restored to it.
            ValorRestauracao = UltimoValor = Value;
            // The subscription lasts until Desligar, which the table calls when its map is
            // replaced.
            modelObject.PropertyChanged += OnModelObjectPropertyChanged;
        }

        #region Properties
        public TLinha Linha
        {
            get { return LinhaViewModel.Linha.ModelObject; }
        }

        public TCarga Carga
        {
            get { return Coluna.ModelObject; }
        }

        /// <summary>
        /// O valor do modelo; a tela só o altera enquanto <see cref="CanChangeValue"/>.
        /// </summary>
        public decimal Value
        {
            get { return Operavel.Value; }
            set
            {
                if (CanChangeValue)
                    Operavel.Value = value;
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
                // Tells the table after the cell's own notification, so HasSelectedValues is
                // re-raised.
                _mapa.OnSelecaoAlterada();
            }
        }

        public bool CanChangeValue
        {
            get { return _canChangeValue; }
            set
            {
                if (_canChangeValue == value)
                    return;
                _canChangeValue = value;
                RaisePropertyChanged(() => CanChangeValue);
            }
        }

        public bool IsSemiSequencial
        {
            get { return _mapa.IsSemiSequencial; }
        }

        internal MapaLinhaViewModel<TData, TCarga, TLinha> LinhaViewModel { get; private set; }

        internal MapaCargaViewModel<TCarga> Coluna { get; private set; }

        internal IOperable Operavel
        {
            // The cast throws InvalidCastException when the model does not implement IOperable.
            get { return (IOperable)ModelObject; }
        }

        /// <summary>
        /// The last value the table accepted or marked; notifications at this value are ignored.
        /// </summary>
        internal decimal UltimoValor { get; set; }

        /// <summary>
        /// The value a rejected write goes back to; it moves with each accepted checked value and
        /// with MarkRestorePoint.
        /// </summary>
        internal decimal ValorRestauracao { get; set; }
        #endregion

        #region Methods
        internal void OnValueChanged()
        {
            // The table calls this only after acceptance, so the grid never refreshes to a value
            // that is about to be restored.
            RaisePropertyChanged(() => Value);
        }

        internal void Desligar()
        {
            ModelObject.PropertyChanged -= OnModelObjectPropertyChanged;
        }

        private void OnModelObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _mapa.OnValorAlterado(this);
        }
        #endregion
    }
}
