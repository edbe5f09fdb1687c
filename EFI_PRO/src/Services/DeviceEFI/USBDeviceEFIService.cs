/*
 * Wraps a device connection stream in a USB service that reads and writes map images, reads and
 * erases dataloggers, and keeps live gauge readings. Each map and datalogger operation comes both
 * as a blocking call and as a thread-pool task. Reads go through a buffered view of a synchronized
 * stream, and writes go straight to that synchronized stream, so both sides share one lock on the
 * connection. The constructor takes the active map, device model and module version from the
 * parameters, which it reads from the module unless the caller passes them. The Trace property
 * starts or stops a trace timer as it changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using EFI_PRO.Graph;
using EFI_PRO.Model;
using EFI_PRO.Services.Helpers;
using Microsoft.Practices.Prism.ViewModel;
using Semver;
using StreamExtensions;

namespace EFI_PRO.Services.DeviceEFI
{
    internal partial class USBDeviceEFIService : NotificationObject, IDeviceEFIService, IDisposable {
        private const int PropertyChangedSendSleep = 50;

        private readonly Stream _deviceConnectionStream;
        private readonly ExtendedBinaryWriter _writer;
        private readonly ExtendedBinaryReader _reader;
        private readonly TrackAddressBinaryReader _memoryReader;

        private readonly IList<ALMETO.Core.PropertyObserverBase> _observers;
        private readonly Dictionary<string, byte[]> _delayedTempoRealRequests;

        private bool _isSenhaOk;
        private Parameters _parameters;

        public USBDeviceEFIService(Stream deviceConnectionStream, Parameters? parameters = null) {
            _deviceConnectionStream = deviceConnectionStream;
            _deviceConnectionStream.Flush();

            // The reader and the writer both sit on this synchronized wrapper, so a read and a
            // write from different threads are serialized on the same stream.
            var synchronizedStream = Stream.Synchronized(_deviceConnectionStream);
            // Only reads are buffered, up to 5000 bytes at a time; writes reach the device without
            // waiting for a buffer to fill.
            var bufferedStream = new BufferedStream(synchronizedStream, 5000);
            _writer = new ExtendedBinaryWriter(synchronizedStream);
            _reader = new ExtendedBinaryReader(bufferedStream);
            // Starts over an empty memory stream, unlike the reader and writer, which are bound to
            // the device.
            _memoryReader = new TrackAddressBinaryReader(new MemoryStream());

            _observers = new List<ALMETO.Core.PropertyObserverBase>();
            _delayedTempoRealRequests = new Dictionary<string, byte[]>();

            // Medidores is created before the timer starts and before the parameters are read, so
            // code run from here on never finds it null.
            Medidores = new Medidores();

            IniciarTimer();

            // When the caller passes parameters, GetParameters is not called at all.
            _parameters = parameters ?? GetParameters();

            MapaAtivo = _parameters.MapaAtual;
            // The raw ushort model number is cast straight to AlmetoDevice; an unknown number
            // becomes an enum value with no name rather than an error.
            ModeloEquipamento = (AlmetoDevice)_parameters.ModeloEquipamento;
            VersaoModulo = _parameters.VersaoModulo;
            Senha = new byte[4];
        }

        // =====================================
        // Public methods
        // =====================================

        public EFI GetMapaEFI(byte mapa, byte[] senha) {
            // The blocking form runs the worker on the calling thread with no progress; the other
            // synchronous methods below follow the same pattern.
            return GetMapaEFIWorker(mapa, senha, null);
        }

        public Task<EFI> GetMapaEFIAsync(byte mapa, byte[] senha, IProgress<int> progress) {
            // Runs the same worker on the thread pool; an exception from the worker comes back
            // through the returned task.
            return Task.Run(() => GetMapaEFIWorker(mapa, senha, progress));
        }

        public void SetMapaEFI(EFI mapaEFI, byte mapa, byte[] senha) {
            SetMapaEFIWorker(mapaEFI, mapa, senha, null);
        }

        public Task SetMapaEFIAsync(EFI mapaEFI, byte mapa, byte[] senha, IProgress<int> progress) {
            return Task.Run(() => SetMapaEFIWorker(mapaEFI, mapa, senha, progress));
        }

        public IList<DataloggerEfi> GetDataloggers()
        {
            return GetDataloggersWorker(null);
        }

        public Task<IList<DataloggerEfi>> GetDataloggersAsync(IProgress<GetDataloggersProgressInfo> progress)
        {
            return Task.Run(() => GetDataloggersWorker(progress));
        }

        public bool EraseDataloggers()
        {
            return EraseDataloggersWorker(null);
        }

        public Task<bool> EraseDataloggersAsync(IProgress<int> progress)
        {
            return Task.Run(() => EraseDataloggersWorker(progress));
        }

        // ============================
        // ===== Tempo real support:
        // ============================

        public Medidores Medidores { get; private set; }

        #region unsorted

        bool _trace;
        byte _mapaAtivo;
        SemVersion _versaoModulo;
        AlmetoDevice _modeloEquipamento;

        private readonly object _syncObj = new object(); // Objeto de sinalizaão, para controle de concorrência

        System.Windows.Threading.DispatcherTimer _traceTimer;

        public bool Trace {
            get { return _trace; }
            set {
                // Setting the same value again does nothing and raises no notification.
                if (_trace == value)
                    return;
                _trace = value;
                // Turning trace on always enables the timer. Turning it off disables the timer
                // only if DisableTraceTimerIfUnused finds it unused.
                if (_trace)
                    EnableTraceTimer();
                else
                    DisableTraceTimerIfUnused();
                RaisePropertyChanged(() => Trace);
            }
        }

        readonly List<DataloggerInTraceEntry> _dataloggersInTrace = new List<DataloggerInTraceEntry>();

        System.Diagnostics.Stopwatch _watch;

        // ==============================================

        protected const string WriteCommandFormat = "WR{0}{1}";
        protected const string ReadMedidoresCommand = "RI"; // Assim pode ser alterado de forma centralizada ao sabor de conveniências técnicas futuras, por exemplo se versões anteriores a alguma versão forem descontinuadas, ou alguma versão posterior a alguma versão mudar de comando
        protected const string ReadParametersCommand = "LI"; // Como acima
        public const string DatStartId = "DATA";
        public const double PackTimeStep = 0.1;

        #endregion
    }
}
