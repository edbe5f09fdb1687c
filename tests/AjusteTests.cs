using System;
using System.IO;
using System.Threading;
using ALMETO.Infrastructure.InteractionRequests;
using EFI_PRO;
using EFI_PRO.CalibracaoMap;
using EFI_PRO.CalibracaoPonto;
using EFI_PRO.CalibracaoSonda;
using EFI_PRO.CalibracaoTps;
using EFI_PRO.Model;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Services.Helpers;
using EFI_PRO.Wizard;
using EngineControlUnit;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using Xunit;

namespace Tests
{
    // The tuning screen's wizard and dialogs; the calibrations go through the program's device service to
    // the control unit's stand-in, which DeviceEFITests share (hence one collection).
    [Collection("Unidade")]
    public class AjusteTests
    {
        private static readonly ControlUnit Unidade = (ControlUnit)UsbDevice.OpenUsbDevice(new UsbDeviceFinder(0x04D8, 0x000A));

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
            EFIProtocol.SerializeMedidores(medidores, new BinaryWriter(new MemoryStream(Unidade.Gauges)));
        }

        [Fact]
        public void The_wizard_keeps_each_choice_under_its_pages_key_and_is_cancelled_until_confirmed()
        {
            var efi = new EFI("Novo");
            var wizard = new EFIWizard(efi) { VazaoInjetores = Nivel.Alta, TipoCombustivel = TipoCombustivel.Etanol, Graduacao = NivelGraduacao.BaixaGraduacao };

            Assert.Same(efi, wizard.Context["EFI_PRO.Wizard.EFIWizard.MapaContextKey"]);
            Assert.Equal(Nivel.Alta, wizard.Context["EFI_PRO.Wizard.VazaoInjetoresWizardPage.VazaoInjetoresContextKey"]);
            Assert.Equal(TipoCombustivel.Etanol, wizard.Context["EFI_PRO.Wizard.TipoCombustivelWizardPage.TipoCombustivelContextKey"]);
            Assert.Equal(NivelGraduacao.BaixaGraduacao, wizard.Context["EFI_PRO.Wizard.ComandoValvulasWizardPage.GraduacaoContextKey"]);
            Assert.Equal(Nivel.Media, wizard.Context["EFI_PRO.Wizard.TaxaCompressaoMotorWizardPage.TaxaCompressaoMotorContextKey"]);
            Assert.Equal(ConfirmationPopupWindowNotication.ResultOptions.Cancel, wizard.Result);
            Assert.False(wizard.IsForceCreateMap);

            wizard.Confirmed = true;
            Assert.Equal(ConfirmationPopupWindowNotication.ResultOptions.Ok, wizard.Result);
        }

        [Fact]
        public void The_password_goes_to_the_unit_as_its_first_four_characters_padded_with_zeros()
        {
            Assert.Equal(new byte[] { 97, 98, 0, 0 }, new PasswordRequestViewModel { Senha = "ab" }.SenhaBytes);
            Assert.Equal(new byte[] { 49, 50, 51, 52 }, new PasswordRequestViewModel { Senha = "123456" }.SenhaBytes);
            Assert.Equal(new byte[4], new PasswordRequestViewModel().SenhaBytes);
        }

        [Fact]
        public void The_pedal_calibration_takes_the_low_reading_then_the_high_one()
        {
            var calibracao = new CalibracaoTpsViewModel(Servico());
            Assert.False(calibracao.CalibrarPedalAltoCommand.CanExecute(null));

            Medir(new Medidores { Tps = 8m });
            calibracao.CalibrarPedalBaixoCommand.Execute(null);
            Assert.True(calibracao.CalibrarPedalAltoCommand.CanExecute(null));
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
            var map = new CalibracaoMapViewModel(servico) { Calibracao = 500 };
            map.GravarCommand.Execute(null);
            Assert.Equal(500, Unidade.MapCalibration);
            Assert.True(map.Confirmed);

            map = new CalibracaoMapViewModel(servico);
            Assert.Equal(500, map.Calibracao);
            map.Calibracao = 600;
            Assert.Equal(500, Unidade.MapCalibration);
            map.ZerarCommand.Execute(null);
            map.GravarCommand.Execute(null);
            Assert.Equal(0, map.Calibracao);
            Assert.Equal(0, Unidade.MapCalibration);

            var sonda = new CalibracaoSondaViewModel(servico) { Calibracao = 88 };
            sonda.GravarCommand.Execute(null);
            Assert.Equal(88, Unidade.LambdaCalibration);
            Assert.Equal(0, Unidade.MapCalibration);
        }

        [Fact]
        public void The_ignition_calibration_locks_and_frees_the_units_timing()
        {
            var calibracao = new CalibracaoPontoViewModel(Servico(), new EFI("Novo").ConfiguracoesIgnicao) { IsPontoTravado = true };
            Assert.True(Unidade.IgnitionLocked);
            calibracao.IsPontoTravado = false;
            Assert.False(Unidade.IgnitionLocked);
        }

        [Fact]
        public void Cancelling_the_auto_mapping_cancels_its_job_once()
        {
            var cancelamento = new CancellationTokenSource();
            var automapeamento = new AutomapeamentoViewModel(cancelamento);

            automapeamento.CancelarCommand.Execute(null);

            Assert.True(cancelamento.IsCancellationRequested);
            Assert.False(automapeamento.CancelarCommand.CanExecute(null));
        }
    }
}
