/*
 * Defines the contract for working with a connected EFI module. It covers reading and writing maps
 * and parameters, fetching and erasing dataloggers, live editing, calibration routines, screen
 * navigation and alarms. Most operations come as a blocking call plus an async variant that takes
 * an IProgress. Map reads and writes take a map index byte and a password byte array.
 * Implementations also raise property-change notifications and are disposable.
 */
namespace EFI_PRO.Services.DeviceEFI
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using ALMETO.Core;
    using ALMETO.Infrastructure.Models;
    using System;
    using Model;
    using Semver;
    using EFI_PRO.Graph;
    using EFI_PRO.Services.Helpers;

    /// <summary>
    /// Answer returned by the live-edit callback given to AtivarTempoReal; Delayed relates to the
    /// delayed-request members of the service.
    /// </summary>
    enum TempoRealRequestResponse
    {
        Granted,
        Denied,
        Delayed
    }

    /// <summary>
    /// Model codes reported by ModeloEquipamento; None is zero and every other member is a distinct
    /// value from 0xAA01 to 0xAA25.
    /// </summary>
    public enum AlmetoDevice
    {
        None = 0,
        EfiV1 = 0xAA01,
        EFIProV1 = 0xAA02,
        EfiProV2 = 0xAA21,
        EfiLightV2 = 0xAA22,
        IsdDtcV2 = 0xAA23,
        Efi600Light = 0xAA24,
        EfiFaemt = 0xAA25,
    }

    /// <summary>
    /// Argument to NavegarTela; None is the default value zero.
    /// </summary>
    enum NavigationButton
    {
        None,
        Up,
        Right,
        Down,
        Left
    }

    interface IDeviceEFIService : INotifyPropertyChanged, IDisposable
    {
        EFI GetMapaEFI(byte mapa, byte[] senha);
        Task<EFI> GetMapaEFIAsync(byte mapa, byte[] senha, IProgress<int> progress);
        void SetMapaEFI(EFI mapaEFI, byte mapa, byte[] senha);
        Task SetMapaEFIAsync(EFI mapaEFI, byte mapa, byte[] senha, IProgress<int> progress);
        IList<DataloggerEfi> GetDataloggers();
        Task<IList<DataloggerEfi>> GetDataloggersAsync(IProgress<GetDataloggersProgressInfo> progress);
        bool EraseDataloggers();
        Task<bool> EraseDataloggersAsync(IProgress<int> progress);
        Medidores Medidores { get; }
        bool Trace { get; set; }
        /// <summary>
        /// The callback receives a string and an object for each request and answers Granted,
        /// Denied or Delayed.
        /// </summary>
        void AtivarTempoReal(EFI mapaEFI, Func<string, object, TempoRealRequestResponse> tempoRealRequest);
        void DesativarTempoReal();
        byte MapaAtivo { get; }
        void SendDelayedTempoRealRequests();
        void ClearDelayedTempoRealRequests();
        bool HasDelayedTempoRealRequests();
        void SalvarAlteracoesTempoReal(byte mapa, byte[] senha);
        void CalibrarPedalBaixo();
        void CalibrarPedalAlto();
        void CalibrarBorboleta();
        void TrocarMapaAtivo(byte mapa);
        void TravarPonto(bool travar);
        Parameters GetParameters();
        Task<Parameters> GetParametersAsync(IProgress<int> progress);
        void SetParameters(Parameters parameters);
        Task SetParametersAsync(Parameters parameters, IProgress<int> progress);
        bool ToDefault(bool force = false);
        Task<bool> ToDefaultAsync(bool force = false);
        void ZerarCalibracaoMAP();
        void CalibrarMAP(ushort calibracao);
        void GravarCalibracaoMAP();
        void ZerarCalibracaoSonda();
        void CalibrarSonda(ushort calibracao);
        void GravarCalibracaoSonda();
        void BootMode();
        SemVersion VersaoModulo { get; }
        AlmetoDevice ModeloEquipamento { get; }
        byte[] Senha { get; set; }
        /// <summary>
        /// Returns a pair of correction maps, one over TPS by RPM and one over MAP by RPM, taking
        /// the RPM, TPS and MAP lists as input.
        /// </summary>
        Tuple<IMapa<OperableCorrecaoDecimal, TPS, RPM>, IMapa<OperableCorrecaoDecimal, MAP, RPM>>
            GetTabelaCorrecaoSonda(IList<RPM> rpms, IList<TPS> cargasTPS, IList<MAP> cargasMAP);
        Task<decimal> CapturarJanelaDistribuidor();
        DataloggerEfi GetDataloggerOfTrace(string name);
        bool StopTraceInDatalogger(DataloggerEfi datalogger);
        string NavegarTela(NavigationButton button);
        void DesativarAlarme();
        /// <summary>
        /// Subscribers use the AlarmEventHandler signature and receive an AlarmEventArgs.
        /// </summary>
        event AlarmEventHandler AlarmOn;
        Task TrocarSenha(byte[] senhaAtual, byte[] novaSenha);
    }
}
