/*
 * Checks the map image codec and the file service. It decodes known raw fields and writes them
 * back byte for byte, runs the coercion functions in both directions and scales the external
 * sensor's pressure by module version. It also covers model validation and saving and opening map
 * files, plain and password-protected, and datalogger files. Field addresses are learned by
 * deserializing a blank image with an address-tracking reader, so the tests place raw values
 * without hard-coding offsets.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ALMETO.Core;
using EFI_PRO.Graph;
using EFI_PRO.Model;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Services.File;
using EFI_PRO.Services.Helpers;
using Semver;
using StreamExtensions;
using ValidationHelpers;
using Xunit;

namespace Tests
{
    public class EFIProtocolTests
    {
        /// <summary>
        /// The current version under test; 2.16.9 is used as the older one in the pressure test.
        /// </summary>
        private static readonly SemVersion Versao = new SemVersion(2, 17, 0);

        // Reads a blank image the way the device service does, to learn the address of each field.
        private static TrackAddressBinaryReader Enderecos()
        {
            // The reader records the address at which each field path was read from a blank
            // MapaSize image.
            var reader = new TrackAddressBinaryReader(new MemoryStream(new byte[EFIProtocol.MapaSize]));
            EFIProtocol.DeserializeEFI(AlmetoDevice.EfiProV2, Versao, reader);
            return reader;
        }

        private static byte[] ImagemConhecida()
        {
            var enderecos = Enderecos();
            var imagem = new byte[EFIProtocol.MapaSize];
            // u16 writes a two-byte value, in BitConverter's byte order, at a field's address,
            // taking indices for array elements; u8 writes one byte.
            Action<string, int[], ushort> u16 = (campo, indices, valor) => BitConverter.GetBytes(valor).CopyTo(imagem, enderecos.GetAddress(campo, indices));
            Action<string, byte> u8 = (campo, valor) => imagem[enderecos.GetAddress(campo)] = valor;

            imagem[enderecos.GetAddress(EFIProtocol.InjecaoSondaFieldPath, 0) - 1] = 0x01;
            // Decodes as 12.5: the stored value is offset by 32767 and counts tenths, so 32767+125
            // gives 12.5.
            u16(EFIProtocol.PontoRpmFieldPath, new[] { 3 }, 32767 + 125);
            // 1234 decodes as 12.34 ms, in hundredths; EscalaTps 255 decodes as 25.5%, in tenths.
            u16(EFIProtocol.InjecaoTps1FieldPath, new[] { 2, 4 }, 1234);
            u16(EFIProtocol.EscalaTpsFieldPath, new[] { 1 }, 255);
            // The quick-adjust banks use the 32767 offset unscaled, so 32767-10 gives BancaB -10.
            u16(EFIProtocol.AjusteRapidoInjecaoAFieldPath, null, 32767 + 10);
            u16(EFIProtocol.AjusteRapidoInjecaoBFieldPath, null, 32767 - 10);
            // The raw byte 100 decodes as 80 degrees, an offset of 20, matching
            // CoerceTemperaturaBack(40) = 60 below.
            u8(EFIProtocol.TemperaturaQuenteFieldPath, 100);
            u8(EFIProtocol.ConfiguracoesFieldPath, 1 << 1 | 1 << 5);
            return imagem;
        }

        private static EFI Ler(byte[] imagem, SemVersion versao)
        {
            return EFIProtocol.DeserializeEFI(AlmetoDevice.EfiProV2, versao, new TrackAddressBinaryReader(new MemoryStream(imagem)));
        }

        private static byte[] Gravar(EFI efi, SemVersion versao)
        {
            var stream = new MemoryStream();
            var writer = new ExtendedBinaryWriter(stream);
            EFIProtocol.SerializeEFI(AlmetoDevice.EfiProV2, versao, efi, writer);
            writer.Flush();
            return stream.ToArray();
        }

        [Fact]
        public void Known_raw_fields_decode_to_what_the_coercions_mean_and_write_back_byte_for_byte()
        {
            var imagem = ImagemConhecida();
            var efi = Ler(imagem, Versao);

            Assert.Equal(12.5m, efi.MapaPontoRPM.AsGenericEnumerable().Single().AsGenericEnumerable().ElementAt(3).Data.Ponto);
            var injecao = efi.MapaInjecaoTPSCollection[0].AsGenericEnumerable();
            Assert.Equal(12.34m, injecao.ElementAt(2).AsGenericEnumerable().ElementAt(4).Data.Tempo);
            Assert.Equal(25.5m, injecao.First().AsGenericEnumerable().ElementAt(1).Carga.Porcentagem);
            Assert.Equal(80m, efi.InjecaoPartida.TemperaturaQuente);
            Assert.Equal(-10, efi.AjusteRapidoInjecao.BancaB);
            Assert.Equal(SensorTemperaturaChoice.Conectado, efi.SensorTemperaturaMotor.Choice);
            Assert.Equal(SensorTemperaturaChoice.Desconectado, efi.SensorTemperaturaAr.Choice);
            Assert.Equal(TipoMarchaLenta.MotorPasso, efi.ConfiguracoesInjecao.TipoMarchaLenta);
            // Extra holds every byte past the decoded fields, MapaSize minus 15736, which lets the
            // image be rewritten byte for byte.
            Assert.Equal(EFIProtocol.MapaSize - 15736, efi.Extra.Length);

            // The whole image, including the untouched zero bytes, must survive decoding and
            // re-encoding.
            Assert.Equal(imagem, Gravar(efi, Versao));
        }

        [Fact]
        public void Coercions_round_trip_through_their_back_forms()
        {
            // Each pair checks that a back coercion undoes its forward one; a percentage of -127
            // comes back as 0.
            Assert.Equal(-12.5m, EFIProtocol.CoercePontoIgnicao(EFIProtocol.CoercePontoIgnicaoBack(-12.5m)));
            Assert.Equal(60, EFIProtocol.CoerceTemperaturaBack(40m));
            Assert.Equal(40m, EFIProtocol.CoerceTemperaturaEletroventiladorToDecimal(60));
            Assert.Equal(0, EFIProtocol.CoercePorcentagemBack(-127));
            // Packs the flags into one configuration byte. On this device and version the V1
            // air-conditioner reading of that byte is true and the V2 reading false, so the choice
            // between them matters; SaidaBanca3 is then decoded back out.
            var configuracoes3 = EFIProtocol.CoerceConfiguracoes3Back(AlmetoDevice.EfiProV2, Versao, SaidaBanca3.Pwm, SaidaIgnicao.ECU, Borda.Subida, true, false, AcionamentoBooster.Tempo);
            Assert.True(EFIProtocol.CoerceAcionamentoArCondEletroV1(configuracoes3));
            Assert.False(EFIProtocol.CoerceAcionamentoArCondEletroV2(configuracoes3));
            Assert.Equal(SaidaBanca3.Pwm, EFIProtocol.ConvertToConfiguracoesInjecao(AlmetoDevice.EfiProV2, Versao, 0, 0, 0, 0, 0, 0, 0, configuracoes3, 0, 0).SaidaBanca3);
        }

        [Fact]
        public void The_external_sensors_maximum_pressure_is_stored_times_ten_below_the_threshold_version()
        {
            // 2.16.9 is below the version under test, so it takes the older storage form.
            var antiga = new SemVersion(2, 16, 9);
            var endereco = Enderecos().GetAddress(EFIProtocol.Externo1PressaoMaximaFieldPath);
            var efi = Ler(ImagemConhecida(), Versao);
            efi.SensorExterno1.SetPressaoMaxima(17);

            // The current version stores 17 as is; the older one stores 170, and reading the older
            // image divides it back to 17 with a maximum of 25.
            Assert.Equal(17, Gravar(efi, Versao)[endereco]);
            var imagemAntiga = Gravar(efi, antiga);
            Assert.Equal(170, imagemAntiga[endereco]);
            var lido = Ler(imagemAntiga, antiga).SensorExterno1;
            Assert.Equal(17, lido.PressaoMaxima);
            Assert.Equal(25, lido.MaximoPressaoMaxima);
        }

        [Fact]
        public void A_model_value_out_of_range_gets_its_error_until_set_back()
        {
            var efi = Ler(ImagemConhecida(), Versao);
            var ignicao = efi.ConfiguracoesIgnicao;

            // 20 cylinders is above range; 4 clears the error.
            ignicao.NumeroCilindros = 20;
            Assert.Equal("Acima do range", ignicao.GetErrors("NumeroCilindros").Cast<ValidationError>().Single().Description);
            ignicao.NumeroCilindros = 4;
            Assert.Empty(ignicao.GetErrors("NumeroCilindros"));

            // An undefined enum value gives a ChoiceValidationError rather than a range error.
            efi.ConfiguracoesInjecao.ModoInjecao = (ModoInjecao)9;
            Assert.IsType<ChoiceValidationError>(efi.ConfiguracoesInjecao.GetErrors("ModoInjecao").Cast<object>().Single());

            // 7000 yields an error at CannotSave level.
            efi.CorteDesaceleracao.RotacaoCorteTPS = 7000;
            Assert.Equal(ErrorLevel.CannotSave, efi.CorteDesaceleracao.GetErrors("RotacaoCorteTPS").Cast<ValidationError>().Single().Level);

            var arrancada = efi.CorteArrancada;
            // RotacaoFinalControle is checked against MaximoRotacaoFinalControle and rechecked
            // whenever the maximum changes, in either direction.
            arrancada.MaximoRotacaoFinalControle = 8000;
            arrancada.RotacaoFinalControle = 8500;
            Assert.NotEmpty(arrancada.GetErrors("RotacaoFinalControle"));
            arrancada.MaximoRotacaoFinalControle = 9000;
            Assert.Empty(arrancada.GetErrors("RotacaoFinalControle"));
            arrancada.MaximoRotacaoFinalControle = 8000;
            Assert.NotEmpty(arrancada.GetErrors("RotacaoFinalControle"));
        }

        [Fact]
        public void Map_files_open_to_the_saved_map_and_password_files_need_their_password()
        {
            var servico = FileServiceFactory.Instance.FileService;
            var efi = Ler(ImagemConhecida(), Versao);
            efi.Device = AlmetoDevice.EfiProV2;
            efi.VersaoModulo = Versao;
            var mapa = Path.GetTempFileName();
            var mapaComSenha = Path.GetTempFileName();

            // Opening the file restores device and version; the content is compared through
            // serialization.
            servico.SaveAsync(efi, mapa, null).Wait();
            var aberto = servico.Get(mapa);
            Assert.Equal(AlmetoDevice.EfiProV2, aberto.Device);
            Assert.Equal(Versao, aberto.VersaoModulo);
            Assert.Equal(Gravar(efi, Versao), Gravar(aberto, Versao));

            servico.SaveWithPassword(efi, mapaComSenha, "1234");
            // Bytes 100 to 199 of the password file differ from the plain file's, so the map is
            // not stored in the same form.
            Assert.NotEqual(File.ReadAllBytes(mapa).Skip(100).Take(100), File.ReadAllBytes(mapaComSenha).Skip(100).Take(100));
            Assert.Equal(Gravar(efi, Versao), Gravar(servico.GetWithPasswordAsync(mapaComSenha, "1234", null).Result, Versao));
            // The wrong password throws CryptographicException.
            Assert.Throws<CryptographicException>(() => servico.GetWithPassword(mapaComSenha, "4321"));
        }

        [Fact]
        public void Datalogger_files_keep_their_samples()
        {
            var servico = FileServiceFactory.Instance.FileService;
            var arquivo = Path.GetTempFileName();
            // The name given here is not kept: it is read back from the file name.
            var datalogger = new DataloggerEfi("volta");
            datalogger.Amostras.Add(new Medidores { Rpm = 3500, Tps = 42.5m, Map = 0.8m, TemperaturaMotor = 90, Sonda = 0.95m, PontoIgnicao = -2.5m, Alarmes = 1 << (int)AlarmType.ExcessoPressao });
            datalogger.Amostras.Add(new Medidores { Rpm = 3600, Velocidade = 88.8m, Externo2 = 123 });

            servico.SaveDatalogger(datalogger, arquivo);
            var lido = servico.GetDataloggerAsync(arquivo, null).Result;

            Assert.Equal(Path.GetFileNameWithoutExtension(arquivo), lido.Nome);
            Assert.Equal(2, lido.Amostras.Count);
            var primeira = lido.Amostras[0];
            // Alarmes reads back as 2, the single bit at ExcessoPressao's index.
            Assert.Equal(new object[] { 3500, 42.5m, 0.8m, 90m, 0.95m, -2.5m, 2 },
                new object[] { (int)primeira.Rpm, primeira.Tps, primeira.Map, primeira.TemperaturaMotor, primeira.Sonda, primeira.PontoIgnicao, (int)primeira.Alarmes });
            Assert.Equal(88.8m, lido.Amostras[1].Velocidade);
            Assert.Equal(123m, lido.Amostras[1].Externo2);

            // Sixteen zero bytes are not a valid datalogger, so reading them throws
            // InvalidDataException.
            File.WriteAllBytes(arquivo, new byte[16]);
            Assert.Throws<InvalidDataException>(() => servico.GetDatalogger(arquivo));
        }
    }
}
