using System;
using System.IO;
using System.Linq;
using System.Threading;
using ALMETO.Core;

namespace EFI_PRO.Services.DeviceEFI
{
    /// <summary>
    /// Procura o módulo na USB e mantém o <see cref="DeviceEFIService"/> enquanto ele estiver conectado.
    /// </summary>
    internal class DeviceEFIServiceFactory
    {
        private const int IntervaloVerificacao = 1000;

        private static readonly Lazy<DeviceEFIServiceFactory> _instance = new Lazy<DeviceEFIServiceFactory>(() => new DeviceEFIServiceFactory());

        private readonly ConexaoUsbEFI _conexao = new ConexaoUsbEFI();
        private readonly Timer _timer;

        private DeviceEFIServiceFactory()
        {
            _timer = new Timer(n => VerificarConexao(), null, 0, IntervaloVerificacao);
        }

        public static DeviceEFIServiceFactory Instance
        {
            get { return _instance.Value; }
        }

        public IDeviceEFIService DeviceEFIService { get; private set; }

        public event EventHandler ServiceAvailable;

        public event EventHandler ServiceUnavailable;

        /// <summary>
        /// Cria o serviço quando o módulo aparece e responde; descarta-o quando o módulo é desconectado.
        /// </summary>
        private void VerificarConexao()
        {
            if (!Monitor.TryEnter(_conexao))
                return;
            try
            {
                if (DeviceEFIService == null)
                {
                    if (!_conexao.Connect())
                        return;
                    try
                    {
                        if (_conexao.Responde())
                            DeviceEFIService = new USBDeviceEFIService(_conexao.Stream);
                    }
                    catch (TimeoutException)
                    {
                    }
                    if (DeviceEFIService == null)
                    {
                        _conexao.Disconnect();
                        return;
                    }
                    ServiceAvailable?.Invoke(this, EventArgs.Empty);
                }
                else if (!_conexao.IsConnected)
                {
                    DeviceEFIService.Dispose();
                    DeviceEFIService = null;
                    _conexao.Disconnect();
                    ServiceUnavailable?.Invoke(this, EventArgs.Empty);
                }
            }
            finally
            {
                Monitor.Exit(_conexao);
            }
        }

        /// <summary>
        /// A conexão USB com o módulo, que dá o seu <see cref="Stream"/> ao serviço.
        /// </summary>
        private class ConexaoUsbEFI : ALMETOUsbConnection
        {
            public Stream Stream { get; private set; }

            protected override Stream OnCreateWriteStream(Stream baseStream)
            {
                Stream = baseStream;
                return baseStream;
            }

            /// <summary>
            /// Envia o ACK e diz se o módulo respondeu como devia.
            /// </summary>
            public bool Responde()
            {
                SendACK();
                var resposta = GetAckResponseBytes();
                return Reader.ReadBytes(resposta.Length).SequenceEqual(resposta);
            }
        }
    }
}
