/*
 * Implements the module's request/response protocol over USB. Each request is a two-letter ASCII
 * code followed by raw argument bytes, sent through Pedir, which holds _syncObj, requires an "OK"
 * reply and then lets a callback read the payload. Maps move as 4096-byte blocks, and the read
 * image is also kept in _memoryReader for real-time edits. A thread-pool timer polls Medidores and
 * raises AlarmOn, while a DispatcherTimer copies Medidores into datalogger traces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using EFI_PRO.Graph;
using EFI_PRO.Model;
using EFI_PRO.Services.Helpers;
using Semver;
using StreamExtensions;

namespace EFI_PRO.Services.DeviceEFI
{
    internal partial class USBDeviceEFIService
    {
        /// <summary>
        /// A map image moves as MapaSize / TamanhoBloco whole blocks (integer division), one "RD"
        /// or "WB" request per block.
        /// </summary>
        private const int TamanhoBloco = 4096;

        /// <summary>
        /// Dispose disposes this timer while holding _syncObj, so disposal waits for a poll that is
        /// already talking to the module.
        /// </summary>
        private System.Threading.Timer _medidoresTimer;

        public event AlarmEventHandler AlarmOn;

        /// <summary>
        /// Updated by TrocarMapaAtivo, SetParameters and every poll; a notification is raised only
        /// when the number changes.
        /// </summary>
        public byte MapaAtivo
        {
            get { return _mapaAtivo; }
            private set
            {
                if (_mapaAtivo == value)
                    return;
                _mapaAtivo = value;
                RaisePropertyChanged(() => MapaAtivo);
            }
        }

        public SemVersion VersaoModulo
        {
            get { return _versaoModulo; }
            private set { _versaoModulo = value; }
        }

        public AlmetoDevice ModeloEquipamento
        {
            get { return _modeloEquipamento; }
            private set { _modeloEquipamento = value; }
        }

        public byte[] Senha { get; set; }

        #region Comunicação

        /// <summary>
        /// The ASCII code is followed by every argument in order, with no separators or length
        /// fields: Comando("TM", Numero(2)) gives 'T','M','2', three bytes.
        /// </summary>
        private static byte[] Comando(string codigo, params byte[][] argumentos)
        {
            return Encoding.ASCII.GetBytes(codigo).Concat(argumentos.SelectMany(n => n)).ToArray();
        }

        /// <summary>
        /// O número de um mapa ou bloco como o módulo o lê: o seu algarismo.
        /// </summary>
        private static byte[] Numero(byte numero)
        {
            // Adds the code of '0', so 0 to 9 become '0' to '9'; larger values continue into the
            // next ASCII characters, so 10 becomes ':'.
            return new[] { (byte)(numero + '0') };
        }

        /// <summary>
        /// Envia um pedido ao módulo e lê a resposta.
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">O módulo recusou o pedido (senha errada, argumento inválido).</exception>
        /// <exception cref="TimeoutException">O módulo não respondeu.</exception>
        private T Pedir<T>(byte[] comando, Func<ExtendedBinaryReader, T> lerResposta)
        {
            // Monitor locks are reentrant, so LerMedidores, which already holds _syncObj through
            // TryEnter, can still call Pedir. The lock keeps each write and its whole reply
            // together, so requests from different threads never interleave.
            lock (_syncObj)
            {
                _writer.Write(comando);
                // Exactly two reply bytes are read first; anything other than "OK" throws with the
                // request's two-letter code in the message and leaves any payload unread.
                if (Encoding.ASCII.GetString(_reader.ReadBytes(2)) != "OK")
                    throw new UnauthorizedAccessException("O módulo recusou o pedido " + Encoding.ASCII.GetString(comando, 0, 2) + ".");
                return lerResposta(_reader);
            }
        }

        private void Pedir(byte[] comando)
        {
            // The callback reads nothing after "OK", so this overload fits only requests whose
            // reply is just those two bytes.
            Pedir(comando, n => true);
        }

        #endregion

        #region Mapas

        /// <summary>
        /// Each "RD" reply of TamanhoBloco bytes lands at offset bloco * TamanhoBloco. Progress is
        /// (bloco + 1) * TamanhoBloco * 100 / image length, so a four-block image reports 25, 50,
        /// 75 and 100.
        /// </summary>
        private EFI GetMapaEFIWorker(byte mapa, byte[] senha, IProgress<int> progress)
        {
            var imagem = new byte[EFIProtocol.MapaSize];
            for (byte bloco = 0; bloco < imagem.Length / TamanhoBloco; bloco++)
            {
                Pedir(Comando("RD", Numero(mapa), Numero(bloco), senha), n => n.ReadBytes(TamanhoBloco)).CopyTo(imagem, bloco * TamanhoBloco);
                EFIProtocol.NotifyProgress(progress, n => n, (bloco + 1) * TamanhoBloco * 100 / imagem.Length);
            }

            // O leitor de memória guarda o endereço de cada campo, para as alterações em tempo real.
            lock (_memoryReader)
            {
                // The order matters: truncate to drop the previous map, write the image, rewind to
                // 0, then Reset the reader, so DeserializeEFI parses the new image from its first
                // byte.
                var memoria = (MemoryStream)_memoryReader.BaseStream;
                memoria.SetLength(0);
                memoria.Write(imagem, 0, imagem.Length);
                memoria.Position = 0;
                _memoryReader.Reset();
                return EFIProtocol.DeserializeEFI(ModeloEquipamento, VersaoModulo, _memoryReader);
            }
        }

        private void SetMapaEFIWorker(EFI mapaEFI, byte mapa, byte[] senha, IProgress<int> progress)
        {
            var imagem = new byte[EFIProtocol.MapaSize];
            // A MemoryStream over a fixed array cannot grow, so the serialized map must fit in
            // MapaSize; bytes it does not write stay zero and are sent as zeros.
            EFIProtocol.SerializeEFI(ModeloEquipamento, VersaoModulo, mapaEFI, new ExtendedBinaryWriter(new MemoryStream(imagem)));
            for (byte bloco = 0; bloco < imagem.Length / TamanhoBloco; bloco++)
            {
                Pedir(Comando("WB", Numero(mapa), Numero(bloco), senha, imagem.Skip(bloco * TamanhoBloco).Take(TamanhoBloco).ToArray()));
                EFIProtocol.NotifyProgress(progress, n => n, (bloco + 1) * TamanhoBloco * 100 / imagem.Length);
            }
        }

        public void TrocarMapaAtivo(byte mapa)
        {
            // MapaAtivo changes only after the module answers OK; a refusal throws from Pedir and
            // leaves it unchanged.
            Pedir(Comando("TM", Numero(mapa)));
            MapaAtivo = mapa;
        }

        /// <summary>
        /// A refusal becomes false; a TimeoutException is not caught and reaches the caller.
        /// </summary>
        public bool ToDefault(bool force = false)
        {
            try
            {
                Pedir(Comando("DF", new[] { (byte)(force ? 1 : 0) }));
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public Task<bool> ToDefaultAsync(bool force = false)
        {
            return Task.Run(() => ToDefault(force));
        }

        /// <summary>
        /// Both passwords are appended back to back with no length field;
        /// PasswordRequestViewModel.SenhaBytes produces four bytes.
        /// </summary>
        public Task TrocarSenha(byte[] senhaAtual, byte[] novaSenha)
        {
            return Task.Run(() => Pedir(Comando("SN", senhaAtual, novaSenha)));
        }

        #endregion

        #region Parâmetros

        public Parameters GetParameters()
        {
            return Pedir(Comando(ReadParametersCommand), EFIProtocol.DeserializeParameters);
        }

        public Task<Parameters> GetParametersAsync(IProgress<int> progress)
        {
            return Task.Run(() =>
            {
                var parameters = GetParameters();
                EFIProtocol.NotifyProgress(progress, n => n, 100);
                return parameters;
            });
        }

        public void SetParameters(Parameters parameters)
        {
            var dados = new MemoryStream();
            EFIProtocol.SerializeParameters(parameters, new BinaryWriter(dados));
            Pedir(Comando("GI", dados.ToArray()));
            // The cache and MapaAtivo are updated only after the module accepts "GI".
            _parameters = parameters;
            MapaAtivo = parameters.MapaAtual;
        }

        public Task SetParametersAsync(Parameters parameters, IProgress<int> progress)
        {
            return Task.Run(() =>
            {
                SetParameters(parameters);
                EFIProtocol.NotifyProgress(progress, n => n, 100);
            });
        }

        #endregion

        #region Medidores e alarmes

        private void IniciarTimer()
        {
            // A due time of 0 polls at once; the period is PackTimeStep seconds converted to
            // milliseconds and truncated, so a step of 0.1 gives 100 ms.
            _medidoresTimer = new System.Threading.Timer(n => LerMedidores(), null, 0, (int)(PackTimeStep * 1000));
        }

        /// <summary>
        /// Lê os medidores, se o módulo não estiver ocupado com outro pedido, e avisa de cada alarme que ligou.
        /// </summary>
        private void LerMedidores()
        {
            // While any request holds _syncObj, this tick is dropped rather than queued.
            if (!Monitor.TryEnter(_syncObj))
                return;
            try
            {
                var alarmesAnteriores = Medidores.Alarmes;
                Pedir(Comando(ReadMedidoresCommand), n => EFIProtocol.DeserializeMedidores(n, Medidores));
                MapaAtivo = Medidores.MapaAtivo;
                foreach (AlarmType alarme in Enum.GetValues(typeof(AlarmType)))
                {
                    // Alarm n is bit 1 << n. The event fires only when the bit is set now and was
                    // clear before, so an alarm that stays on is reported once.
                    var bit = 1 << (int)alarme;
                    if ((Medidores.Alarmes & bit) != 0 && (alarmesAnteriores & bit) == 0 && AlarmOn != null)
                        AlarmOn(this, new AlarmEventArgs(alarme));
                }
            }
            catch (TimeoutException)
            {
                // O módulo não respondeu: a fábrica do serviço percebe quando ele é desconectado.
            }
            finally
            {
                Monitor.Exit(_syncObj);
            }
        }

        public void DesativarAlarme()
        {
            Pedir(Comando("DA"));
        }

        #endregion

        #region Calibrações

        public void CalibrarPedalBaixo()
        {
            Pedir(Comando("PB"));
        }

        public void CalibrarPedalAlto()
        {
            Pedir(Comando("PA"));
        }

        public void CalibrarBorboleta()
        {
            Pedir(Comando("CB"));
        }

        public void TravarPonto(bool travar)
        {
            Pedir(Comando("TP", new[] { (byte)(travar ? 1 : 0) }));
        }

        public void ZerarCalibracaoMAP()
        {
            Pedir(Comando("ZM"));
        }

        public void CalibrarMAP(ushort calibracao)
        {
            Pedir(Comando("CM", BitConverter.GetBytes(calibracao)));
        }

        public void GravarCalibracaoMAP()
        {
            Pedir(Comando("GM"));
        }

        public void ZerarCalibracaoSonda()
        {
            Pedir(Comando("ZS"));
        }

        public void CalibrarSonda(ushort calibracao)
        {
            Pedir(Comando("CS", BitConverter.GetBytes(calibracao)));
        }

        public void GravarCalibracaoSonda()
        {
            Pedir(Comando("GS"));
        }

        public Task<decimal> CapturarJanelaDistribuidor()
        {
            // The raw ushort is cast to decimal before dividing, so the fraction is kept: with a
            // divisor of 10, 1234 would give 123.4.
            return Task.Run(() => Pedir(Comando("JD"), n => (decimal)n.ReadUInt16() / EFIProtocol.DivisorJanelaDistribuidor));
        }

        public Tuple<IMapa<OperableCorrecaoDecimal, TPS, RPM>, IMapa<OperableCorrecaoDecimal, MAP, RPM>>
            GetTabelaCorrecaoSonda(IList<RPM> rpms, IList<TPS> cargasTPS, IList<MAP> cargasMAP)
        {
            // Each count is sent as one byte, so counts above 255 wrap. The reply holds the TPS
            // grid first and then the MAP grid, each of rpms.Count by load-count ushorts, read in
            // that order.
            return Pedir(Comando("TS", new[] { (byte)rpms.Count, (byte)cargasTPS.Count, (byte)cargasMAP.Count }), n => Tuple.Create(
                EFIProtocol.ConvertToMapaCorrecaoDecimal(rpms, cargasTPS, n.ReadUshorts(rpms.Count, cargasTPS.Count)),
                EFIProtocol.ConvertToMapaCorrecaoDecimal(rpms, cargasMAP, n.ReadUshorts(rpms.Count, cargasMAP.Count))));
        }

        #endregion

        #region Módulo

        public void BootMode()
        {
            Pedir(Comando("BM"));
        }

        public string NavegarTela(NavigationButton button)
        {
            return Pedir(Comando("NT", new[] { (byte)button }), n => n.ReadString(n.ReadByte()));
        }

        /// <summary>
        /// The lock waits for any in-flight request before the poll timer is disposed. The trace
        /// list and Trace flag are cleared first because DisableTraceTimerIfUnused returns early
        /// while either is set.
        /// </summary>
        public void Dispose()
        {
            lock (_syncObj)
                _medidoresTimer.Dispose();
            _dataloggersInTrace.Clear();
            Trace = false;
            DisableTraceTimerIfUnused();
            DesativarTempoReal();
        }

        #endregion

        #region Dataloggers

        private IList<DataloggerEfi> GetDataloggersWorker(IProgress<GetDataloggersProgressInfo> progress)
        {
            // The reply is a ushort count followed by that many dataloggers, named "Datalogger 1",
            // "Datalogger 2" and so on. With a count of 0 the loop never runs, so no progress is
            // reported and nothing divides by zero. Progress callbacks run inside Pedir's lock.
            return Pedir(Comando("DL"), n =>
            {
                var quantidade = n.ReadUInt16();
                var dataloggers = new List<DataloggerEfi>();
                while (dataloggers.Count < quantidade)
                {
                    dataloggers.Add(EFIProtocol.DeserializeDatalogger("Datalogger " + (dataloggers.Count + 1), n));
                    if (progress != null)
                        progress.Report(new GetDataloggersProgressInfo(dataloggers.Count, quantidade, dataloggers.Count * 100 / quantidade));
                }
                return dataloggers;
            });
        }

        private bool EraseDataloggersWorker(IProgress<int> progress)
        {
            Pedir(Comando("DE"));
            EFIProtocol.NotifyProgress(progress, n => n, 100);
            return true;
        }

        /// <summary>
        /// Um datalogger gravado no PC com os medidores lidos, a partir de <see cref="Inicio"/>.
        /// </summary>
        private class DataloggerInTraceEntry
        {
            public DataloggerEfi Datalogger { get; set; }

            public TimeSpan Inicio { get; set; }
        }

        public DataloggerEfi GetDataloggerOfTrace(string name)
        {
            var datalogger = new DataloggerEfi(name);
            // The timer is enabled first because that step creates _watch, whose elapsed time
            // becomes this trace's start.
            EnableTraceTimer();
            _dataloggersInTrace.Add(new DataloggerInTraceEntry { Datalogger = datalogger, Inicio = _watch.Elapsed });
            return datalogger;
        }

        public bool StopTraceInDatalogger(DataloggerEfi datalogger)
        {
            // Removes every entry for this datalogger, then stops the timer if nothing else needs
            // it; returns true when at least one entry was removed.
            var removidos = _dataloggersInTrace.RemoveAll(n => n.Datalogger == datalogger);
            DisableTraceTimerIfUnused();
            return removidos > 0;
        }

        private void EnableTraceTimer()
        {
            if (_traceTimer != null)
                return;
            // A new stopwatch starts only when no timer is running, so concurrent traces share one
            // clock; the DispatcherTimer ticks on the dispatcher of the thread that calls this.
            _watch = System.Diagnostics.Stopwatch.StartNew();
            _traceTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(PackTimeStep) };
            _traceTimer.Tick += (sender, e) => GravarTrace();
            _traceTimer.Start();
        }

        private void DisableTraceTimerIfUnused()
        {
            if (_traceTimer == null || Trace || _dataloggersInTrace.Count > 0)
                return;
            _traceTimer.Stop();
            _traceTimer = null;
        }

        /// <summary>
        /// Junta a cada datalogger em gravação uma cópia dos medidores por <see cref="PackTimeStep"/> passado.
        /// </summary>
        private void GravarTrace()
        {
            var copia = new MemoryStream();
            EFIProtocol.SerializeMedidores(Medidores, new BinaryWriter(copia));
            foreach (var entrada in _dataloggersInTrace)
            {
                // Catches up to real time: samples are added until count * PackTimeStep exceeds
                // the seconds since Inicio, each re-read from one snapshot taken per tick. With a
                // 0.1 s step, 0.35 s elapsed and 2 samples, samples 2 and 3 are added and the loop
                // stops at 4. A new entry always gets one sample on its first tick.
                while (entrada.Datalogger.Amostras.Count * PackTimeStep <= (_watch.Elapsed - entrada.Inicio).TotalSeconds)
                {
                    copia.Position = 0;
                    entrada.Datalogger.Amostras.Add(EFIProtocol.DeserializeMedidores(new BinaryReader(copia)));
                }
            }
        }

        #endregion

        #region Tempo real

        /// <summary>
        /// Leva ao módulo o valor de um campo do mapa que mudou: o endereço vem do leitor de memória, e
        /// <paramref name="tempoRealRequest"/> decide se o valor vai já, fica para depois ou não vai.
        /// </summary>
        private void OnPropertyChanged<TSource>(TSource source, string fieldPath,
            Func<string, object, TempoRealRequestResponse> tempoRealRequest, Func<TSource, object> getValue, params int[] indices)
        {
            var valor = getValue(source);
            var endereco = _memoryReader.GetAddress(fieldPath, indices);
            // Only boxed ushort and byte values fit here. A ushort becomes two bytes in machine
            // byte order; anything else is unboxed as byte, which throws InvalidCastException for
            // other types.
            var dados = valor is ushort ? BitConverter.GetBytes((ushort)valor) : new[] { (byte)valor };
            // The address and the data length go high byte first, ahead of the data, so address
            // 0x0123 with a ushort gives 01 23 00 02 followed by the two data bytes.
            var comando = Comando("AT", new[] { (byte)(endereco >> 8), (byte)endereco, (byte)(dados.Length >> 8), (byte)dados.Length }, dados);

            // Granted sends at once. Delayed stores the request under the path plus indices, so
            // indices 2 and 5 give path + "[2, 5]", and a later edit of the same cell replaces the
            // earlier one. Any other response drops the request.
            switch (tempoRealRequest(fieldPath, valor))
            {
                case TempoRealRequestResponse.Granted:
                    Pedir(comando);
                    break;
                case TempoRealRequestResponse.Delayed:
                    _delayedTempoRealRequests[fieldPath + "[" + string.Join(", ", indices) + "]"] = comando;
                    break;
            }
        }

        public void SendDelayedTempoRealRequests()
        {
            // Each stored request is followed by a PropertyChangedSendSleep pause; if one throws,
            // the loop stops and the stored requests are not cleared.
            foreach (var comando in _delayedTempoRealRequests.Values)
            {
                Pedir(comando);
                Thread.Sleep(PropertyChangedSendSleep);
            }
            ClearDelayedTempoRealRequests();
        }

        public void ClearDelayedTempoRealRequests()
        {
            _delayedTempoRealRequests.Clear();
        }

        public bool HasDelayedTempoRealRequests()
        {
            return _delayedTempoRealRequests.Count > 0;
        }

        public void SalvarAlteracoesTempoReal(byte mapa, byte[] senha)
        {
            Pedir(Comando("WR", Numero(mapa), senha));
        }

        public void DesativarTempoReal()
        {
            foreach (var observer in _observers)
                observer.ClearHandlers();
            _observers.Clear();
        }

        private static int GetIndexOf<T>(IList<T> list, T item)
        {
            return list.IndexOf(item);
        }

        /// <summary>
        /// Each overload copies into a new List and returns its IndexOf, which is -1 when the item
        /// is absent.
        /// </summary>
        private static int GetIndexOf<TData, TCarga, TLinha>(IMapa<TData, TCarga, TLinha> mapa, IMapaLinhaItem<TData, TCarga, TLinha> linha)
        {
            return mapa.AsGenericEnumerable().ToList().IndexOf(linha);
        }

        private static int GetIndexOf<TData, TCarga, TLinha>(IMapa<TData, TCarga, TLinha> mapa, TLinha linha)
        {
            return mapa.AsGenericEnumerable().Select(n => n.Linha).ToList().IndexOf(linha);
        }

        private static int GetIndexOf<TData, TCarga, TLinha>(IMapaLinhaItem<TData, TCarga, TLinha> linha, TCarga carga)
        {
            return linha.AsGenericEnumerable().Select(n => n.Carga).ToList().IndexOf(carga);
        }

        private static int GetIndexOf<TData, TCarga, TLinha>(IMapaLinhaItem<TData, TCarga, TLinha> linha, TData data)
        {
            return linha.AsGenericEnumerable().Select(n => n.Data).ToList().IndexOf(data);
        }

        #endregion
    }
}
