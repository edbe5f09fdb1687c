using System;
using EFI_PRO.Services.DeviceEFI;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace EFI_PRO.Common
{
    /// <summary>
    /// A calibração de um sensor do módulo: cada valor de <see cref="Calibracao"/> vai ao módulo na hora,
    /// para que o usuário veja a leitura mudar em <see cref="Medidores"/>; zerar volta a calibração a zero,
    /// e gravar guarda o valor no módulo e confirma.
    /// </summary>
    internal abstract class CalibracaoSensorViewModel : Confirmation
    {
        private readonly Action _zerar;
        private readonly Action<ushort> _calibrar;
        private readonly Action _gravar;
        private ushort _calibracao;

        protected CalibracaoSensorViewModel(Medidores medidores, ushort calibracao, Action zerar, Action<ushort> calibrar, Action gravar)
        {
            Medidores = medidores;
            _calibracao = calibracao;
            _zerar = zerar;
            _calibrar = calibrar;
            _gravar = gravar;
            ZerarCommand = new DelegateCommand(Zerar, () => true);
            GravarCommand = new DelegateCommand(Gravar, () => true);
        }

        public Medidores Medidores { get; private set; }

        public ushort Calibracao
        {
            get { return _calibracao; }
            set
            {
                _calibrar(value);
                _calibracao = value;
                RaisePropertyChanged(() => Calibracao);
            }
        }

        public DelegateCommand ZerarCommand { get; private set; }

        public DelegateCommand GravarCommand { get; private set; }

        private void Zerar()
        {
            _zerar();
            _calibracao = 0;
            RaisePropertyChanged(() => Calibracao);
        }

        private void Gravar()
        {
            _gravar();
            Confirmed = true;
        }
    }
}
