using System.IO;
using System.IO.Ports;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um objeto que encapsula a conexão com o modulo INJE-PRO
    /// atravez da porta serial do PC.
    /// </summary>
    public abstract class ALMETOSerialPortConnection : ALMETOAsyncConnection
    {
        #region Properties

        /// <summary>
        /// Obtém a porta serial utilizada na comunicação.
        /// </summary>
        protected SerialPort SerialPort { get; set; }

        /// <summary>
        /// Obtém um valor que determina se estabeleceu conexão com o dispositivo.
        /// </summary>
        public override bool IsConnected
        {
            get { return SerialPort != null && SerialPort.IsOpen; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Chamado quando a conexão é estabelecida.
        /// </summary>
        protected override Stream GetStream()
        {
            SerialPort = SerialPortHelper.DiscoverPort(GetAckCommandString(), IsCorrectDevice);

            if (SerialPort == null)
                return null;

            if (IsAsyncEnabled) ActivateReceiveDataEvent();

            return SerialPort.BaseStream;
        }

        protected virtual bool IsCorrectDevice(string ackResponse)
        {
            if (ackResponse.Length < 2)
                return false;

            return ackResponse.Substring(0, 2) == GetAckResponseString();
        }

        /// <summary>
        /// Chamado quando é desconectado.
        /// </summary>
        protected override void OnDisconnect()
        {
            SerialPort.Close();
        }

        #endregion

        #region AsyncDataMethods

        protected override void ActivateReceiveDataEvent()
        {
            SerialPort.DataReceived += SerialPort_DataReceived;
        }

        protected override void DeactivateReceiveDataEvent()
        {
            SerialPort.DataReceived -= SerialPort_DataReceived;
        }

        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            OnDataReceived();
        }

        #endregion
    }
}
