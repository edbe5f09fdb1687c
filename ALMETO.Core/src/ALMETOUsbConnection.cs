/*
 * Finds a USB device by vendor and product id, opens it, sets its configuration and claims its
 * interface where it allows that, then opens one read and one write endpoint and wraps them in a
 * UsbStream for the base class to build its reader and writer on. Async mode hooks the endpoint
 * reader's DataReceived event and forwards each event to OnDataReceived. The hook methods use
 * _endpointReader, so they depend on GetStream having run first.
 */
using System.IO;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using LibUsbDotNetExtensions;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um objeto que encapsula a conexão com o modulo INJE-PRO
    /// atravez da porta USB do PC.
    /// </summary>
    public class ALMETOUsbConnection : ALMETOAsyncConnection
    {
        private UsbDevice _usbDevice;
        private UsbEndpointReader _endpointReader;
        private UsbEndpointWriter _endpointWriter;

        #region Properties

        /// <summary>
        /// Obtém um valor que determina se estabeleceu conexão com o dispositivo.
        /// </summary>
        public override bool IsConnected
        {
            get { return _usbDevice != null && _usbDevice.IsOpen; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Chamado quando a conexão é estabelecida.
        /// </summary>
        protected override Stream GetStream()
        {
            UsbDeviceFinder finder = new UsbDeviceFinder(GetVid(), GetPid());
            _usbDevice = UsbDevice.OpenUsbDevice(finder);

            if (_usbDevice == null) return null;
            // The finder may return a device that is not yet open, so it is opened here before
            // use.
            if (!_usbDevice.IsOpen) _usbDevice.Open();

            // Only devices exposed as IUsbDevice get the configuration and interface calls; others
            // go straight to opening endpoints.
            IUsbDevice wholeDevice = _usbDevice as IUsbDevice;
            if (wholeDevice != null)
            {
                wholeDevice.SetConfiguration(GetConfiguration());
                wholeDevice.ClaimInterface(GetInterface());
            }

            _endpointReader = _usbDevice.OpenEndpointReader(GetReadEndpointID());
            _endpointWriter = _usbDevice.OpenEndpointWriter(GetWriteEndpointID());
            // The IsAsyncEnabled setter acts only when the value changes, so a flag that was
            // already true is hooked here onto the newly opened reader.
            if (IsAsyncEnabled) ActivateReceiveDataEvent();

            return new UsbStream(_endpointReader, _endpointWriter);
        }

        /// <summary>
        /// Chamado quando é desconectado.
        /// </summary>
        protected override void OnDisconnect()
        {
            // Unhooks before closing so no event reaches a closed device.
            if (IsAsyncEnabled) DeactivateReceiveDataEvent();
            if (_usbDevice.IsOpen) _usbDevice.Close();
            _usbDevice = null;
        }

        #endregion

        #region AsyncDataMethods

        protected override void ActivateReceiveDataEvent()
        {
            _endpointReader.DataReceived += OnUsbDataReceived;
            // The handler is attached before events are enabled, so the first event already has a
            // subscriber.
            _endpointReader.DataReceivedEnabled = true;
        }

        protected override void DeactivateReceiveDataEvent()
        {
            // Events are disabled first, the reverse of the activation order.
            _endpointReader.DataReceivedEnabled = false;
            _endpointReader.DataReceived -= OnUsbDataReceived;
        }

        #endregion

        #region USB Dives Configuration

        public virtual int GetVid()
        {
            return 0x04D8;
        }

        public virtual int GetPid()
        {
            return 0xA;
        }

        protected virtual byte GetConfiguration()
        {
            return 1;
        }

        protected virtual int GetInterface()
        {
            return 1;
        }

        protected virtual ReadEndpointID GetReadEndpointID()
        {
            return ReadEndpointID.Ep03;
        }

        protected virtual WriteEndpointID GetWriteEndpointID()
        {
            return WriteEndpointID.Ep03;
        }

        #endregion

        private void OnUsbDataReceived(object sender, EndpointDataEventArgs e)
        {
            OnDataReceived();
        }
    }
}
