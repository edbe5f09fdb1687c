/*
 * Saves and loads maps and dataloggers as files. A map is first built as bytes in memory: the
 * device code, the version text, then the image written by EFIProtocol.SerializeEFI. Those bytes
 * are written as they are, or encrypted with a password first. Loading reverses the steps and
 * checks the password before any map byte is parsed. Every operation except SaveDatalogger also
 * has a Task.Run form that reports progress as an integer percentage.
 */
namespace EFI_PRO.Services.File
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading.Tasks;
    using EFI_PRO.Graph;
    using EFI_PRO.Model;
    using EFI_PRO.Services.DeviceEFI;
    using EFI_PRO.Services.Helpers;
    using Semver;
    using StreamExtensions;

    /// <summary>
    /// Grava e lê os arquivos do programa. Um mapa (.map) guarda o equipamento, a versão e a
    /// imagem do mapa como o módulo a guarda; um mapa com senha (.pmap) guarda os mesmos bytes
    /// cifrados com uma chave derivada da senha. Um datalogger guarda as suas amostras.
    /// </summary>
    internal class FileService : IFileService
    {
        /// <summary>
        /// Bytes of random salt at the head of a password file.
        /// </summary>
        private const int SaltSize = 16;
        /// <summary>
        /// Length of the HMAC-SHA256 tag at the tail of a password file, and of the key that
        /// computes it.
        /// </summary>
        private const int HashSize = 32;
        /// <summary>
        /// PBKDF2 iteration count; saving and loading must use the same count, or the derived keys
        /// differ.
        /// </summary>
        private const int Iteracoes = 10000;

        public void Save(EFI mapaEfi, string filePath)
        {
            Save(mapaEfi, filePath, null);
        }

        public Task SaveAsync(EFI mapaEfi, string filePath, IProgress<int> progress)
        {
            return Task.Run(() => Save(mapaEfi, filePath, progress));
        }

        public EFI Get(string filePath)
        {
            return Get(filePath, null);
        }

        public Task<EFI> GetAsync(string filePath, IProgress<int> progress)
        {
            return Task.Run(() => Get(filePath, progress));
        }

        public void SaveWithPassword(EFI mapaEfi, string filePath, string password)
        {
            SaveWithPassword(mapaEfi, filePath, password, null);
        }

        public Task SaveWithPasswordAsync(EFI mapaEfi, string filePath, string password, IProgress<int> progress)
        {
            return Task.Run(() => SaveWithPassword(mapaEfi, filePath, password, progress));
        }

        public EFI GetWithPassword(string filePath, string password)
        {
            return GetWithPassword(filePath, password, null);
        }

        public Task<EFI> GetWithPasswordAsync(string filePath, string password, IProgress<int> progress)
        {
            return Task.Run(() => GetWithPassword(filePath, password, progress));
        }

        public void SaveDatalogger(DataloggerEfi datalogger, string filePath)
        {
            // File.Create truncates an existing file, so the datalogger replaces whatever the path
            // held.
            using (var writer = new ExtendedBinaryWriter(System.IO.File.Create(filePath)))
            {
                EFIProtocol.SerializeDatalogger(datalogger, writer);
            }
        }

        public DataloggerEfi GetDatalogger(string filePath)
        {
            return GetDatalogger(filePath, null);
        }

        public Task<DataloggerEfi> GetDataloggerAsync(string filePath, IProgress<int> progress)
        {
            return Task.Run(() => GetDatalogger(filePath, progress));
        }

        private static DataloggerEfi GetDatalogger(string filePath, IProgress<int> progress)
        {
            Stream stream = System.IO.File.OpenRead(filePath);
            if (progress != null)
                stream = new ProgressStream(stream, progress);

            using (var reader = new ExtendedBinaryReader(stream))
            {
                // The datalogger is named after the file, without folder or extension.
                return EFIProtocol.DeserializeDatalogger(Path.GetFileNameWithoutExtension(filePath), reader);
            }
        }

        private static void Save(EFI mapaEfi, string filePath, IProgress<int> progress)
        {
            System.IO.File.WriteAllBytes(filePath, SerializeMapa(mapaEfi, progress));
        }

        private static EFI Get(string filePath, IProgress<int> progress)
        {
            return DeserializeMapa(System.IO.File.ReadAllBytes(filePath), progress);
        }

        private static void SaveWithPassword(EFI mapaEfi, string filePath, string password, IProgress<int> progress)
        {
            System.IO.File.WriteAllBytes(filePath, Cifrar(SerializeMapa(mapaEfi, progress), password));
        }

        private static EFI GetWithPassword(string filePath, string password, IProgress<int> progress)
        {
            return DeserializeMapa(Decifrar(System.IO.File.ReadAllBytes(filePath), password), progress);
        }

        private static byte[] SerializeMapa(EFI mapaEfi, IProgress<int> progress)
        {
            using (var stream = new MemoryStream())
            {
                // The n => n below passes the percentage unchanged to the IProgress<int>.
                var writer = new ExtendedBinaryWriter(stream);
                writer.Write((ushort)mapaEfi.Device);
                // A missing version is stored as an empty string, which DeserializeMapa turns back
                // into null.
                writer.Write(mapaEfi.VersaoModulo == null ? string.Empty : mapaEfi.VersaoModulo.ToString());
                EFIProtocol.SerializeEFI(mapaEfi.Device, mapaEfi.VersaoModulo, mapaEfi, writer, progress, n => n);
                // Flush pushes anything the writer still holds into the memory stream before
                // ToArray copies it.
                writer.Flush();
                return stream.ToArray();
            }
        }

        private static EFI DeserializeMapa(byte[] dados, IProgress<int> progress)
        {
            // The read order must mirror SerializeMapa: the device as a ushort, the version text,
            // then the map image.
            var reader = new TrackAddressBinaryReader(new MemoryStream(dados));
            var device = (AlmetoDevice)reader.ReadUInt16();
            var versao = reader.ReadString();
            // A non-empty version must be a strict semantic version such as 2.17.0; otherwise
            // Parse throws before the image is read.
            return EFIProtocol.DeserializeEFI(device, versao.Length == 0 ? null : SemVersion.Parse(versao, SemVersionStyles.Strict), reader, progress, n => n);
        }

        /// <summary>
        /// Cifra com AES uma chave derivada da senha e de um salt novo, e junta um HMAC que permite
        /// saber, ao abrir, se a senha é a certa.
        /// </summary>
        private static byte[] Cifrar(byte[] dados, string password)
        {
            // A fresh salt on every save means the same map and password give different keys and
            // different file bytes each time.
            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);

            using (var chaves = new Rfc2898DeriveBytes(password, salt, Iteracoes))
            using (var aes = Aes.Create())
            {
                // Rfc2898DeriveBytes continues its output across GetBytes calls: the first 32
                // bytes become the AES key and the next 32 the HMAC key. Decifrar asks in the same
                // order and sizes, so reordering or resizing either call makes existing files
                // unreadable.
                aes.Key = chaves.GetBytes(32);
                // The layout is salt | IV | ciphertext. Aes.Create makes a random IV and uses CBC
                // with PKCS7 padding, so 100 plain bytes become 112 encrypted ones and this block
                // is 16 + 16 + 112 = 144 bytes.
                var conteudo = salt.Concat(aes.IV).Concat(aes.CreateEncryptor().TransformFinalBlock(dados, 0, dados.Length)).ToArray();
                // The tag covers salt, IV and ciphertext and is appended last, giving 144 + 32 =
                // 176 bytes in the example.
                return conteudo.Concat(Hash(chaves.GetBytes(HashSize), conteudo)).ToArray();
            }
        }

        /// <exception cref="CryptographicException">A senha não é a do arquivo.</exception>
        private static byte[] Decifrar(byte[] dados, string password)
        {
            // The salt is taken from the front before anything is checked, because both keys
            // depend on it.
            var salt = dados.Take(SaltSize).ToArray();
            // Everything except the last 32 bytes, which is salt, IV and ciphertext: the part the
            // tag was computed over.
            var conteudo = dados.Take(dados.Length - HashSize).ToArray();

            using (var chaves = new Rfc2898DeriveBytes(password, salt, Iteracoes))
            using (var aes = Aes.Create())
            {
                aes.Key = chaves.GetBytes(32);
                // Comparing the tag before decrypting reports a wrong password as a
                // CryptographicException, instead of failing on padding or passing garbage to
                // DeserializeMapa.
                if (!Hash(chaves.GetBytes(HashSize), conteudo).SequenceEqual(dados.Skip(conteudo.Length)))
                    throw new CryptographicException("Senha incorreta.");

                // The IV is the block-sized run right after the salt, 16 bytes for AES.
                aes.IV = conteudo.Skip(SaltSize).Take(aes.BlockSize / 8).ToArray();
                var cifrado = SaltSize + aes.IV.Length;
                // Decrypts only the ciphertext, which starts after salt and IV; in the earlier
                // example that is offset 32 and length 144 − 32 = 112.
                return aes.CreateDecryptor().TransformFinalBlock(conteudo, cifrado, conteudo.Length - cifrado);
            }
        }

        private static byte[] Hash(byte[] chave, byte[] conteudo)
        {
            using (var hmac = new HMACSHA256(chave))
                return hmac.ComputeHash(conteudo);
        }
    }
}
