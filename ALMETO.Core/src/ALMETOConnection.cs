using StreamExtensions;
using System.IO;
using System.Text;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um objeto que encapsula a conexão com o modulo INJE-PRO.
    /// </summary>
    public abstract class ALMETOConnection
    {
        #region Properties

        /// <summary>
        /// Gets value that determines if connection is actually connected to device.
        /// </summary>
        public abstract bool IsConnected { get; }

        /// <summary>
        /// Gets the module binary writer.
        /// </summary>
        protected ExtendedBinaryWriter Writer { get; private set; }

        /// <summary>
        /// Gets the module binary reader.
        /// </summary>
        protected ExtendedBinaryReader Reader { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Establishes connection to device.
        /// </summary>
        /// <returns>
        /// Boolean value that determines if connection is successfull estabilished.
        /// </returns>
        public bool Connect()
        {
            Stream stream = GetStream();
            
            if (stream == null)
                return false;

            Writer = new ExtendedBinaryWriter(OnCreateWriteStream(stream));
            Reader = new ExtendedBinaryReader(OnCreateReadStream(stream));

            return true;
        }

        /// <summary>
        /// Closes connection.
        /// </summary>
        public void Disconnect()
        {
            // Closing writer and reader
            try { Writer.Close(); } catch (IOException) { }
            try { Reader.Close(); } catch (IOException) { }

            // Disconnecting
            OnDisconnect();
        }

        /// <summary>
        /// Called when connection is establish.
        /// </summary>
        protected abstract Stream GetStream();

        /// <summary>
        /// Called when disconnecting.
        /// </summary>
        protected abstract void OnDisconnect();

        #endregion

        #region Protected Methods

        /// <summary>
        /// Changes written data.
        /// </summary>
        protected virtual Stream OnCreateWriteStream(Stream baseStream)
        {
            return baseStream;
        }

        /// <summary>
        /// Changes read stream.
        /// </summary>
        protected virtual Stream OnCreateReadStream(Stream baseStream)
        {
            return new BufferedStream(baseStream);
        }

        protected byte[] GetAckCommandBytes()
        {
            return ConnectionEnconding.GetBytes(GetAckCommandString());
        }

        protected virtual string GetAckCommandString()
        {
            return "ACK";
        }

        protected byte[] GetMedidoresCommandBytes()
        {
            return ConnectionEnconding.GetBytes(GetMedidoresCommandString());
        }

        protected virtual string GetMedidoresCommandString()
        {
            return "RI";
        }

        protected virtual byte[] CreateReadCommand(byte mapa, byte bloco, byte[] senha)
        {
            return new byte[]
            {
                0x52, //R
                0x44, //D
                (byte)(mapa + 48), //mapa char
                (byte)(bloco + 48), //bloco char
                senha[0],
                senha[1],
                senha[2],
                senha[3]
            };
        }

        protected virtual byte[] CreateWriteCommand(byte mapa, byte[] senha)
        {
            return new byte[]
            {
                0x57, //W
                0x52, //R
                (byte)(mapa + 48), //mapa char
                senha[0],
                senha[1],
                senha[2],
                senha[3]
            };
        }

        protected virtual byte[] CreateUpdateCommand(ushort endereco, byte valor)
        {
            return CreateUpdateCommand(endereco, new byte[] {valor});
        }

        protected virtual byte[] CreateUpdateCommand(ushort endereco, ushort valor)
        {
            return CreateUpdateCommand(endereco, System.BitConverter.GetBytes(valor));
        }

        protected virtual byte[] CreateUpdateCommand(ushort endereco, byte[] valor)
        {
            return CreateUpdateCommand(endereco, valor, 0, (ushort)valor.Length);
        }

        protected virtual byte[] CreateUpdateCommand(ushort endereco, byte[] valor, int offset, ushort count)
        {
            byte[] command = new byte[6 + count];
            byte[] addressBytes = System.BitConverter.GetBytes(endereco);
            byte[] countBytes = System.BitConverter.GetBytes(count);

            command[0] = 0x41; //A
            command[1] = 0x54; //T
            command[2] = addressBytes[1];
            command[3] = addressBytes[0];
            command[4] = countBytes[1];
            command[5] = countBytes[0];

            for(int i = offset; i < offset + count; i++)
                command[6 + i - offset] = valor[i];

            return command;
        }

        /// <summary>
        /// Prepares and sends the Read command.
        /// </summary>
        protected void ReadBloco(byte mapa, byte bloco, byte[] senha)
        {
            Writer.Write(CreateReadCommand(mapa, bloco, senha));
        }

        /// <summary>
        /// Prepares and sends the Write command.
        /// </summary>
        protected void SaveChanges(byte mapa, byte[] senha)
        {
            Writer.Write(CreateWriteCommand(mapa, senha));
        }

        /// <summary>
        /// Prepares and sends the meters reading command.
        /// </summary>
        protected void ReadMedidores()
        {
            Writer.WriteString(GetMedidoresCommandString());
        }

        /// <summary>
        /// Sends a ACK command to device.
        /// </summary>
        protected void SendACK()
        {
            Writer.WriteString(GetAckCommandString());
        }

        protected virtual byte[] GetAckResponseBytes()
        {
            return ConnectionEnconding.GetBytes(GetAckResponseString());
        }

        protected virtual string GetAckResponseString()
        {
            return "OK";
        }

        #endregion

        public virtual Encoding ConnectionEnconding { get { return Encoding.Default; } }
    }
}
