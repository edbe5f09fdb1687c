/*
 * Exercises the tuning screen's view models: the map-creation wizard's context, the password
 * dialog's bytes, the pedal, MAP, lambda and ignition calibrations, the datalogger tab and the
 * auto-mapping cancel command. The calibrations and the tab act through the device service on a
 * shared ControlUnit object. The tests read that unit's fields (PedalLow, MapCalibration,
 * IgnitionLocked, Dataloggers) to see what was sent. Gauge readings are planted by serializing
 * Medidores into the unit's Gauges buffer before a command reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ALMETO.Infrastructure.InteractionRequests;
using EFI_PRO;
using EFI_PRO.CalibracaoMap;
using EFI_PRO.CalibracaoPonto;
using EFI_PRO.CalibracaoSonda;
using EFI_PRO.CalibracaoTps;
using EFI_PRO.Graph;
using EFI_PRO.Model;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Services.Helpers;
using EFI_PRO.Wizard;
using EngineControlUnit;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using UIInteractionService.Interfaces;
using Xunit;

namespace Tests
{
    // The tuning screen's wizard, dialogs and datalogger tab; the calibrations and the dataloggers go through
    // the program's device service to the control unit's stand-in, which DeviceEFITests share (hence one collection).
    [Collection("Unidade")]
    public class AjusteTests
    {
        /// <summary>
        /// Opened with the same vendor and product IDs as in DeviceEFITests, so both classes act on
        /// one ControlUnit and see each other's changes to it.
        /// </summary>
        private static readonly ControlUnit Unidade = (ControlUnit)UsbDevice.OpenUsbDevice(new UsbDeviceFinder(0x04D8, 0x000A));

        /// <summary>
        /// Polls every 20 ms for up to 15 seconds, because the factory may not have published a
        /// service yet; the test fails on timeout.
        /// </summary>
        private static IDeviceEFIService Servico()
        {
            var limite = DateTime.Now.AddSeconds(15);
            while (DeviceEFIServiceFactory.Instance.DeviceEFIService == null)
            {
                Assert.True(DateTime.Now < limite, "O serviço não apareceu a tempo.");
                Thread.Sleep(20);
            }
            return DeviceEFIServiceFactory.Instance.DeviceEFIService;
        }

        private static void Medir(Medidores medidores)
        {
            // A MemoryStream over an existing array writes into that array and cannot grow, so the
            // readings overwrite the start of Gauges in place.
            EFIProtocol.SerializeMedidores(medidores, new BinaryWriter(new MemoryStream(Unidade.Gauges)));
        }

        [Fact]
        public void The_wizard_keeps_each_choice_under_its_pages_key_and_is_cancelled_until_confirmed()
        {
            var efi = new EFI("Novo");
            // Only three choices are set; the compression ratio is left alone and reads back as
            // Nivel.Media.
            var wizard = new EFIWizard(efi) { VazaoInjetores = Nivel.Alta, TipoCombustivel = TipoCombustivel.Etanol, Graduacao = NivelGraduacao.BaixaGraduacao };

            // Each choice lands in Context under its page's full class name plus the key name, and
            // the map sits under the wizard's own key.
            Assert.Same(efi, wizard.Context["EFI_PRO.Wizard.EFIWizard.MapaContextKey"]);
            Assert.Equal(Nivel.Alta, wizard.Context["EFI_PRO.Wizard.VazaoInjetoresWizardPage.VazaoInjetoresContextKey"]);
            Assert.Equal(TipoCombustivel.Etanol, wizard.Context["EFI_PRO.Wizard.TipoCombustivelWizardPage.TipoCombustivelContextKey"]);
            Assert.Equal(NivelGraduacao.BaixaGraduacao, wizard.Context["EFI_PRO.Wizard.ComandoValvulasWizardPage.GraduacaoContextKey"]);
            Assert.Equal(Nivel.Media, wizard.Context["EFI_PRO.Wizard.TaxaCompressaoMotorWizardPage.TaxaCompressaoMotorContextKey"]);
            // Result stays Cancel until Confirmed is set, which turns it into Ok.
            Assert.Equal(ConfirmationPopupWindowNotication.ResultOptions.Cancel, wizard.Result);
            Assert.False(wizard.IsForceCreateMap);

            wizard.Confirmed = true;
            Assert.Equal(ConfirmationPopupWindowNotication.ResultOptions.Ok, wizard.Result);
        }

        [Fact]
        public void The_password_goes_to_the_unit_as_its_first_four_characters_padded_with_zeros()
        {
            // Senha "ab" becomes 97, 98, 0, 0; "123456" is cut to '1'..'4' (49..52); with no Senha
            // all four bytes are zero.
            Assert.Equal(new byte[] { 97, 98, 0, 0 }, new PasswordRequestViewModel { Senha = "ab" }.SenhaBytes);
            Assert.Equal(new byte[] { 49, 50, 51, 52 }, new PasswordRequestViewModel { Senha = "123456" }.SenhaBytes);
            Assert.Equal(new byte[4], new PasswordRequestViewModel().SenhaBytes);
        }

        [Fact]
        public void The_pedal_calibration_takes_the_low_reading_then_the_high_one()
        {
            var calibracao = new CalibracaoTpsViewModel(Servico());
            // The high step is disabled until the low reading has been taken.
            Assert.False(calibracao.CalibrarPedalAltoCommand.CanExecute(null));

            // The unit stores tenths of a percent: 8% becomes PedalLow 80, and 95% becomes
            // PedalHigh 950.
            Medir(new Medidores { Tps = 8m });
            calibracao.CalibrarPedalBaixoCommand.Execute(null);
            Assert.True(calibracao.CalibrarPedalAltoCommand.CanExecute(null));
            // Taking only the low reading does not confirm the calibration.
            Assert.False(calibracao.Confirmed);
            Medir(new Medidores { Tps = 95m });
            calibracao.CalibrarPedalAltoCommand.Execute(null);

            Assert.Equal(new ushort[] { 80, 950 }, new[] { Unidade.PedalLow, Unidade.PedalHigh });
            Assert.True(calibracao.Confirmed);
        }

        [Fact]
        public void A_sensor_calibration_starts_from_the_units_and_the_unit_keeps_a_value_only_once_recorded()
        {
            var servico = Servico();
            // Setting Calibracao alone leaves the unit untouched; only GravarCommand records it.
            var map = new CalibracaoMapViewModel(servico) { Calibracao = 500 };
            map.GravarCommand.Execute(null);
            Assert.Equal(500, Unidade.MapCalibration);
            Assert.True(map.Confirmed);

            map = new CalibracaoMapViewModel(servico);
            // A new view model starts from the value the unit has recorded, so an edit to 600 that
            // is never recorded leaves the unit at 500.
            Assert.Equal(500, map.Calibracao);
            map.Calibracao = 600;
            Assert.Equal(500, Unidade.MapCalibration);
            // Zeroing and then recording sets both the view model and the unit to 0.
            map.ZerarCommand.Execute(null);
            map.GravarCommand.Execute(null);
            Assert.Equal(0, map.Calibracao);
            Assert.Equal(0, Unidade.MapCalibration);

            var sonda = new CalibracaoSondaViewModel(servico) { Calibracao = 88 };
            sonda.GravarCommand.Execute(null);
            Assert.Equal(88, Unidade.LambdaCalibration);
            // Recording the lambda calibration leaves the MAP calibration as it was.
            Assert.Equal(0, Unidade.MapCalibration);
        }

        [Fact]
        public void The_ignition_calibration_locks_and_frees_the_units_timing()
        {
            // Setting IsPontoTravado pushes the lock to the unit at once, with no command
            // involved.
            var calibracao = new CalibracaoPontoViewModel(Servico(), new EFI("Novo").ConfiguracoesIgnicao) { IsPontoTravado = true };
            Assert.True(Unidade.IgnitionLocked);
            calibracao.IsPontoTravado = false;
            Assert.False(Unidade.IgnitionLocked);
        }

        // The user: answers every confirmation with Resposta and keeps the last error shown.
        private class Usuario : IUIInteractionService
        {
            /// <summary>
            /// Defaults to false, so every confirmation is refused until the test sets it.
            /// </summary>
            public bool Resposta;
            public string Erro;
            public void ShowMessage(string title, string message, MessageIcon icon) => Erro = message;
            public bool ConfirmOperation(string title, string message, MessageIcon icon) => Resposta;
            /// <summary>
            /// The overloads without an icon, and every other dialog, throw, so an unexpected call
            /// from the tab fails the test.
            /// </summary>
            public void ShowMessage(string title, string message) => throw new NotSupportedException();
            public bool ConfirmOperation(string title, string message) => throw new NotSupportedException();
            public bool? ConfirmCancelableOperation(string title, string message) => throw new NotSupportedException();
            public bool? ConfirmCancelableOperation(string title, string message, MessageIcon icon) => throw new NotSupportedException();
            public decimal NumericInput(string title, string message) => throw new NotSupportedException();
            public string StringInput(string title, string message) => throw new NotSupportedException();
            public string OpenFile(string initialDirectory = null, params FileFilter[] filters) => throw new NotSupportedException();
            public string OpenDirectory() => throw new NotSupportedException();
            public IList<string> OpenFiles(string initialDirectory = null, params FileFilter[] filters) => throw new NotSupportedException();
            public string SaveFile(string initialDirectory = null, string fileName = null, params FileFilter[] filters) => throw new NotSupportedException();
            public void SendMail(string subject, string body, IEnumerable<string> destinations) => throw new NotSupportedException();
            public void SendMail(string subject, string body, IEnumerable<string> destinations, IEnumerable<string> attachments) => throw new NotSupportedException();
        }

        /// <summary>
        /// Polls like Servico but without blocking the thread, and fails as soon as an error
        /// message has been shown, so a failing background command surfaces at once instead of as a
        /// timeout.
        /// </summary>
        private static async Task Esperar(Func<bool> condicao, Usuario usuario)
        {
            var limite = DateTime.Now.AddSeconds(15);
            while (!condicao())
            {
                Assert.Null(usuario.Erro);
                Assert.True(DateTime.Now < limite, "A condição não se cumpriu a tempo.");
                await Task.Delay(20);
            }
        }

        [Fact]
        public async Task The_datalogger_tab_lists_the_units_dataloggers_with_their_samples_and_erases_them_only_once_confirmed()
        {
            // Two samples serialized back to back form one datalogger's raw bytes.
            var amostras = new MemoryStream();
            foreach (var rpm in new ushort[] { 1000, 2000 })
                EFIProtocol.SerializeMedidores(new Medidores { Rpm = rpm }, new BinaryWriter(amostras));
            // Cleared first because the unit is shared and other tests add dataloggers to it.
            Unidade.Dataloggers.Clear();
            Unidade.Dataloggers.Add(amostras.ToArray());
            var usuario = new Usuario();
            var aba = new DataloggerContentViewModel(usuario) { Service = Servico() };

            aba.ReceberCommand.Execute(null);
            // ReceberCommand completes in the background, so the test waits for the list to fill.
            await Esperar(() => aba.Dataloggers.Count == 1, usuario);
            Assert.Equal(new ushort[] { 1000, 2000 }, aba.Dataloggers[0].Amostras.Select(n => n.Rpm));

            // Resposta is still false, so the erase is refused. Waiting until the command can
            // execute again means it has finished, and nothing has been erased on the unit or in
            // the tab.
            aba.ApagarCommand.Execute(null);
            await Esperar(() => aba.ApagarCommand.CanExecute(null), usuario);
            Assert.Single(Unidade.Dataloggers);
            Assert.Single(aba.Dataloggers);

            // With a confirming answer, both the unit and the tab end up empty.
            usuario.Resposta = true;
            aba.ApagarCommand.Execute(null);
            await Esperar(() => aba.Dataloggers.Count == 0, usuario);
            Assert.Empty(Unidade.Dataloggers);
        }

        [Fact]
        public void Cancelling_the_auto_mapping_cancels_its_job_once()
        {
            var cancelamento = new CancellationTokenSource();
            // The view model is given its job's token source; cancelling requests cancellation and
            // disables the command, so it cannot fire a second time.
            var automapeamento = new AutomapeamentoViewModel(cancelamento);

            automapeamento.CancelarCommand.Execute(null);

            Assert.True(cancelamento.IsCancellationRequested);
            Assert.False(automapeamento.CancelarCommand.CanExecute(null));
        }
    }
}
