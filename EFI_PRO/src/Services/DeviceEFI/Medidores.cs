/*
 * Observable holder of the module's live readings; every setter passes its backing field by
 * reference to PropertyNotifier.SetAndRaiseIfNecessary. USBDeviceEFIService.LerMedidores refills
 * it on each poll through EFIProtocol.DeserializeMedidores, copies MapaAtivo out, and compares
 * Alarmes before and after to raise AlarmOn. GravarTrace serializes the current values into
 * datalogger samples.
 */
using Almeto.Mvvm;

namespace EFI_PRO.Services.DeviceEFI
{
    /// <summary>
    /// As leituras dos medidores do módulo: rotação, cargas, temperaturas (°C), sonda (lambda),
    /// bateria (V), injeção (ms), ignição (graus), sensores externos (valor bruto), velocidade (km/h),
    /// o mapa ativo e os alarmes ligados (o bit n é o <see cref="AlarmType"/> n).
    /// </summary>
    internal class Medidores : PropertyNotificationObject
    {
        private ushort _rpm;
        private decimal _tps;
        private decimal _map;
        private decimal _temperaturaMotor;
        private decimal _temperaturaAr;
        private decimal _sonda;
        private decimal _bateria;
        private decimal _tempoInjecao;
        private decimal _pontoIgnicao;
        private decimal _externo1;
        private decimal _externo2;
        private decimal _externo3;
        private decimal _velocidade;
        /// <summary>
        /// Mirrors the map number reported by the module; after each poll the service copies it
        /// into its own MapaAtivo.
        /// </summary>
        private byte _mapaAtivo;
        /// <summary>
        /// One byte holds eight flags, so only AlarmType values 0 to 7 fit. For example, 0b00000101
        /// means alarms 0 and 2 are on. If the previous poll read 0b00000001, only alarm 2 raises
        /// AlarmOn, because LerMedidores fires on bits that go from 0 to 1 and never on bits that
        /// stay on or turn off.
        /// </summary>
        private byte _alarmes;

        /// <summary>
        /// Filled from LerMedidores, which runs as a System.Threading.Timer callback on a
        /// thread-pool thread rather than the UI thread.
        /// </summary>
        public ushort Rpm
        {
            get { return _rpm; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _rpm, value); }
        }

        public decimal Tps
        {
            get { return _tps; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _tps, value); }
        }

        public decimal Map
        {
            get { return _map; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _map, value); }
        }

        public decimal TemperaturaMotor
        {
            get { return _temperaturaMotor; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _temperaturaMotor, value); }
        }

        public decimal TemperaturaAr
        {
            get { return _temperaturaAr; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _temperaturaAr, value); }
        }

        public decimal Sonda
        {
            get { return _sonda; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _sonda, value); }
        }

        public decimal Bateria
        {
            get { return _bateria; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _bateria, value); }
        }

        public decimal TempoInjecao
        {
            get { return _tempoInjecao; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _tempoInjecao, value); }
        }

        public decimal PontoIgnicao
        {
            get { return _pontoIgnicao; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _pontoIgnicao, value); }
        }

        public decimal Externo1
        {
            get { return _externo1; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _externo1, value); }
        }

        public decimal Externo2
        {
            get { return _externo2; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _externo2, value); }
        }

        public decimal Externo3
        {
            get { return _externo3; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _externo3, value); }
        }

        public decimal Velocidade
        {
            get { return _velocidade; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _velocidade, value); }
        }

        public byte MapaAtivo
        {
            get { return _mapaAtivo; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaAtivo, value); }
        }

        public byte Alarmes
        {
            get { return _alarmes; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _alarmes, value); }
        }
    }
}
