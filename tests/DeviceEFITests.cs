/*
 * Drives the device service as the program reaches it, through the factory, against the
 * ControlUnit object that the USB library opens. Tests change the unit's fields (slots, password,
 * version, gauges, alarms, dataloggers) and read them back to see what the service sent or
 * received. The unit is shared with AjusteTests, so each test puts back what it changes, in
 * finally blocks where the change could otherwise outlive a failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Services.Helpers;
using EngineControlUnit;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using Semver;
using Xunit;

namespace Tests
{
    // The program's device service, reached as the program reaches it (factory, USB connection, stream),
    // against the control unit's stand-in that the LibUsbDotNet stand-in plugs in.
    [Collection("Unidade")]
    public class DeviceEFITests
    {
        private static readonly byte[] SemSenha = new byte[4];
        private static readonly ControlUnit Unidade = (ControlUnit)UsbDevice.OpenUsbDevice(new UsbDeviceFinder(0x04D8, 0x000A));

        /// <summary>
        /// Polls every 20 ms and fails the test after 15 seconds.
        /// </summary>
        private static void Esperar(Func<bool> condicao)
        {
            var limite = DateTime.Now.AddSeconds(15);
            while (!condicao())
            {
                Assert.True(DateTime.Now < limite, "A condição não se cumpriu a tempo.");
                Thread.Sleep(20);
            }
        }

        private static IDeviceEFIService Servico()
        {
            Esperar(() => DeviceEFIServiceFactory.Instance.DeviceEFIService != null);
            return DeviceEFIServiceFactory.Instance.DeviceEFIService;
        }

        private static void Medir(Medidores medidores)
        {
            // Overwrites the start of the unit's Gauges array in place, through a fixed-size
            // MemoryStream.
            EFIProtocol.SerializeMedidores(medidores, new BinaryWriter(new MemoryStream(Unidade.Gauges)));
        }

        [Fact]
        public void The_service_comes_up_with_the_units_parameters_and_goes_when_the_unit_is_unplugged()
        {
            var fabrica = DeviceEFIServiceFactory.Instance;
            Servico();
            var eventos = new List<string>();
            EventHandler disponivel = (sender, e) => eventos.Add("disponível");
            EventHandler indisponivel = (sender, e) => eventos.Add("indisponível");
            // The handlers are attached after the service exists, so only the detach and re-attach
            // events are counted.
            fabrica.ServiceAvailable += disponivel;
            fabrica.ServiceUnavailable += indisponivel;
            try
            {
                // The unit's slot and version change only after the unavailable event, so the new
                // values can reach the service only through the reconnection.
                UsbDevice.Detach(Unidade);
                Esperar(() => eventos.Count == 1);
                Unidade.ActiveSlot = 2;
                Unidade.Version = new byte[] { 2, 18, 1 };
            }
            finally
            {
                // Re-attached even on failure, because every other test needs the unit plugged in.
                UsbDevice.Attach(Unidade);
            }

            Esperar(() => eventos.Count == 2);
            fabrica.ServiceAvailable -= disponivel;
            fabrica.ServiceUnavailable -= indisponivel;
            Assert.Equal(new[] { "indisponível", "disponível" }, eventos);
            var servico = fabrica.DeviceEFIService;
            // The reconnected service reports the slot and version set while the unit was
            // detached: slot 2 and 2.18.1.
            Assert.Equal(2, servico.MapaAtivo);
            Assert.Equal(AlmetoDevice.EfiProV2, servico.ModeloEquipamento);
            Assert.Equal(new SemVersion(2, 18, 1), servico.VersaoModulo);
        }

        [Fact]
        public void A_map_sent_to_a_slot_comes_back_equal_and_a_wrong_password_leaves_the_slot_as_it_was()
        {
            var servico = Servico();
            var efi = servico.GetMapaEFI(1, SemSenha);
            efi.InjecaoPartida.TemperaturaQuente = 80;
            // Writing the edited map and reading it back proves the round trip; copying it to slot
            // 2 then gives byte-equal slots.
            servico.SetMapaEFI(efi, 1, SemSenha);

            var recebido = servico.GetMapaEFI(1, SemSenha);
            Assert.Equal(80, recebido.InjecaoPartida.TemperaturaQuente);
            servico.SetMapaEFI(recebido, 2, SemSenha);
            Assert.Equal(Unidade.Slots[1], Unidade.Slots[2]);

            // A snapshot taken before the password is set, to prove that the refused write changed
            // nothing.
            var antes = (byte[])Unidade.Slots[1].Clone();
            Unidade.Password = new byte[] { 1, 2, 3, 4 };
            try
            {
                efi.InjecaoPartida.TemperaturaQuente = 60;
                // With the wrong password, both the write and the read throw, and the slot keeps
                // its old 80, not 60.
                Assert.Throws<UnauthorizedAccessException>(() => servico.SetMapaEFI(efi, 1, SemSenha));
                Assert.Throws<UnauthorizedAccessException>(() => servico.GetMapaEFI(1, SemSenha));
                Assert.Equal(antes, Unidade.Slots[1]);
                Assert.Equal(80, servico.GetMapaEFI(1, new byte[] { 1, 2, 3, 4 }).InjecaoPartida.TemperaturaQuente);
            }
            finally
            {
                // Restored in finally so that later tests are not locked out.
                Unidade.Password = new byte[4];
            }
        }

        [Fact]
        public void Switching_the_active_map_saving_live_changes_and_restoring_defaults_change_the_unit()
        {
            var servico = Servico();
            var efi = servico.GetMapaEFI(0, SemSenha);
            efi.InjecaoPartida.TemperaturaQuente = 70;
            servico.SetMapaEFI(efi, 3, SemSenha);

            // After switching to slot 3, saving live changes into slot 0 makes slot 0 equal to
            // slot 3.
            servico.TrocarMapaAtivo(3);
            Assert.Equal(3, Unidade.ActiveSlot);
            Assert.Equal(3, servico.MapaAtivo);
            servico.SalvarAlteracoesTempoReal(0, SemSenha);
            Assert.Equal(Unidade.Slots[3], Unidade.Slots[0]);

            Unidade.Password = new byte[] { 9, 9, 9, 9 };
            // With a password set, ToDefault() returns false and leaves the slots alone;
            // ToDefault(true) resets every slot to FactoryImage and clears the password.
            Assert.False(servico.ToDefault());
            Assert.Equal(Unidade.Slots[3], Unidade.Slots[0]);
            Assert.True(servico.ToDefault(true));
            Assert.All(Unidade.Slots, n => Assert.Equal(Unidade.FactoryImage, n));
            Assert.Equal(new byte[4], Unidade.Password);
        }

        [Fact]
        public void The_calibrations_and_the_ignition_lock_change_the_unit_as_asked()
        {
            var servico = Servico();
            // The unit stores tenths of a percent: 12.3% becomes 123 and 90% becomes 900.
            // CalibrarBorboleta takes no new reading, so it also records 900.
            Medir(new Medidores { Tps = 12.3m });
            servico.CalibrarPedalBaixo();
            Medir(new Medidores { Tps = 90m });
            servico.CalibrarPedalAlto();
            servico.CalibrarBorboleta();
            Assert.Equal(new ushort[] { 123, 900, 900 }, new[] { Unidade.PedalLow, Unidade.PedalHigh, Unidade.ThrottleBody });

            // CalibrarMAP only stages the value; the unit changes on GravarCalibracaoMAP, and
            // GetParameters reads it back.
            servico.CalibrarMAP(1234);
            Assert.NotEqual(1234, Unidade.MapCalibration);
            servico.GravarCalibracaoMAP();
            Assert.Equal(1234, servico.GetParameters().CalibracaoMAP);
            servico.ZerarCalibracaoMAP();
            servico.GravarCalibracaoMAP();
            Assert.Equal(0, Unidade.MapCalibration);
            servico.CalibrarSonda(77);
            servico.GravarCalibracaoSonda();
            Assert.Equal(77, servico.GetParameters().CalibracaoSonda);

            servico.TravarPonto(true);
            Assert.True(Unidade.IgnitionLocked);
            servico.TravarPonto(false);
            Assert.False(Unidade.IgnitionLocked);
        }

        [Fact]
        public void The_gauges_show_the_units_values_and_an_alarm_bit_raises_AlarmOn_once()
        {
            var servico = Servico();
            Medir(new Medidores { Rpm = 3000, Tps = 45.5m, Sonda = 0.9m, PontoIgnicao = -5m });
            // The service refreshes its gauges in the background, so the test waits for the
            // planted Rpm to show.
            Esperar(() => servico.Medidores.Rpm == 3000);
            Assert.Equal(new[] { 45.5m, 0.9m, -5m }, new[] { servico.Medidores.Tps, servico.Medidores.Sonda, servico.Medidores.PontoIgnicao });

            var alarmes = new List<AlarmType>();
            AlarmEventHandler alarme = (sender, e) => alarmes.Add(e.Alarme);
            servico.AlarmOn += alarme;
            // Sets only the bit at ExcessoRotacao's index, waits for the first event, then 500 ms
            // more, so a repeated raise would show as a second entry.
            Unidade.Alarms = 1 << (int)AlarmType.ExcessoRotacao;
            Esperar(() => alarmes.Count > 0);
            Thread.Sleep(500);
            servico.AlarmOn -= alarme;
            Assert.Equal(AlarmType.ExcessoRotacao, Assert.Single(alarmes));

            // DesativarAlarme clears every alarm bit on the unit.
            servico.DesativarAlarme();
            Assert.Equal(0, Unidade.Alarms);
        }

        [Fact]
        public void Dataloggers_come_back_with_their_samples_and_are_erased()
        {
            var servico = Servico();
            // Three samples serialized back to back form one datalogger whose Rpm values come back
            // in order.
            var amostras = new MemoryStream();
            foreach (var rpm in new ushort[] { 1000, 2000, 3000 })
                EFIProtocol.SerializeMedidores(new Medidores { Rpm = rpm }, new BinaryWriter(amostras));
            Unidade.Dataloggers.Add(amostras.ToArray());

            Assert.Equal(new ushort[] { 1000, 2000, 3000 }, servico.GetDataloggers().Single().Amostras.Select(n => n.Rpm));
            Assert.True(servico.EraseDataloggers());
            Assert.Empty(Unidade.Dataloggers);
            Assert.Empty(servico.GetDataloggers());
        }
    }
}
