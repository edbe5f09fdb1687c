/*
 * Holds the drag-launch cut settings as bindable properties. They cover a cut RPM with an ignition
 * point, a correction-activation value with enrichment, and RPM/time pairs for the start, stage 1
 * end and end of control. They also cover a data-logger trigger on RPM and TPS, and the
 * post-two-step values. Every setter follows one pattern: return if the value is unchanged, store
 * it in the backing field, pass it to ValidateRange from ModelBase with its Minimo, Maximo and
 * Default constants and ErrorLevel.CannotSave, then call RaisePropertyChanged. The only link
 * between properties is RotacaoFinalControle, whose upper limit is read from the
 * MaximoRotacaoFinalControle field rather than from a constant.
 */
using System;
using ValidationHelpers;
using ALMETO.Core;

namespace EFI_PRO.Model
{
    /// <summary>
    /// Marked [Serializable], so .NET serialization works on the private backing fields; renaming
    /// or retyping a field changes that stored form.
    /// </summary>
    [Serializable]
    internal class CorteArrancada : ModelBase
    {
        /// <summary>
        /// Assigns through the properties, not the fields, so each argument passes the same guard,
        /// check and notification as a screen edit. An argument equal to its field initializer,
        /// such as rotacaoCorte = 1000, returns early and raises nothing. DesligarMotorAposTwoStep,
        /// PosTwoStepCorrecaoInjecao, PosTwoStepTempo and MaximoRotacaoFinalControle are not
        /// parameters and keep 0, 0, 0 and 8000.
        /// </summary>
        public CorteArrancada(ushort rotacaoCorte, decimal pontoIgnicao, ushort ativacaoCorrecoes, sbyte enriquecimento, ushort rotacaoInicioControle, decimal tempoInicial, ushort rotacaoFinalEstagio1, decimal tempoFinalEstagio1, ushort rotacaoFinalControle, decimal tempoFinal, bool iniciarDataLogger, ushort rpmIniciarDataLogger, byte tps)
        {     
            RotacaoCorte = rotacaoCorte;
            PontoIgnicao = pontoIgnicao;
            AtivacaoCorrecoes = ativacaoCorrecoes;
            Enriquecimento = enriquecimento;
            RotacaoInicioControle = rotacaoInicioControle;
            TempoInicial = tempoInicial;
            RotacaoFinalEstagio1 = rotacaoFinalEstagio1;
            TempoFinalEstagio1 = tempoFinalEstagio1;
            // RotacaoFinalControle is checked here against MaximoRotacaoFinalControle, which is
            // still its initializer 8000 because the constructor never sets it.
            RotacaoFinalControle = rotacaoFinalControle;
            TempoFinal = tempoFinal;
            IniciarDataLogger = iniciarDataLogger;
            RPMIniciarDataLogger = rpmIniciarDataLogger;
            TPS = tps;
        }

        /// <summary>
        /// Leaves every field at its initializer: for example RotacaoCorte 1000, Enriquecimento
        /// -100, RotacaoInicioControle 900 and RPMIniciarDataLogger 2900, with the decimal, byte
        /// and bool values at 0 or false.
        /// </summary>
        public CorteArrancada()
        {   
        }

        public const ushort DefaultRotacaoCorte = 1000;
        public const ushort MinimoRotacaoCorte = 1000;
        /// <summary>
        /// The initializer matches DefaultRotacaoCorte; if one is changed without the other, a new
        /// instance no longer starts at its declared default.
        /// </summary>
        private ushort _rotacaoCorte = 1000;

        public ushort RotacaoCorte
        {
            get { return _rotacaoCorte; }
            set
            {
                // Setting the current value returns here before any notification; every setter in
                // both classes opens with this guard.
                if (value == _rotacaoCorte) { return; }

                // No ValidateRange call follows, so only the guard and the notification run here;
                // the same holds for RotacaoInicioControle, RotacaoFinalEstagio1 and
                // RPMIniciarDataLogger.
                _rotacaoCorte = value;
                RaisePropertyChanged(() => RotacaoCorte);
            }
        }



        public const decimal DefaultPontoIgnicao = 0M;
        public const decimal MaximoPontoIgnicao = 50M;
        public const decimal MinimoPontoIgnicao = -21.0M;
        private decimal _pontoIgnicao;

        public decimal PontoIgnicao
        {
            get { return _pontoIgnicao; }
            set
            {
                if (value == _pontoIgnicao) { return; }

                // The value is stored before ValidateRange sees it, and the notification comes
                // after the check. For example, 55 goes to ValidateRange with limits -21.0 and 50,
                // default 0 and ErrorLevel.CannotSave.
                _pontoIgnicao = value;
                ValidateRange(() => PontoIgnicao, value, MinimoPontoIgnicao, MaximoPontoIgnicao, DefaultPontoIgnicao, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => PontoIgnicao);
            }
        }



        public const ushort MaximoAtivacaoCorrecoes = 1000;
        public const ushort MinimoAtivacaoCorrecoes = 0000;
        public const ushort DefaultAtivacaoCorrecoes = 0000;
        private ushort _ativacaoCorrecoes;

        public ushort AtivacaoCorrecoes
        {
            get { return _ativacaoCorrecoes; }
            set
            {
                if (value == _ativacaoCorrecoes) { return; }

                _ativacaoCorrecoes = value;
                ValidateRange(() => AtivacaoCorrecoes, value, MinimoAtivacaoCorrecoes, MaximoAtivacaoCorrecoes, DefaultAtivacaoCorrecoes, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => AtivacaoCorrecoes);
            }
        }



        public const sbyte DefaultEnriquecimento = -100;
        public const sbyte MaximoEnriquecimento = 100;
        public const sbyte MinimoEnriquecimento = -100;
        /// <summary>
        /// The starting value and the default are both the minimum, -100, whereas
        /// PosTwoStepCorrecaoInjecao below defaults to 0.
        /// </summary>
        private sbyte _enriquecimento = -100;

        public sbyte Enriquecimento
        {
            get { return _enriquecimento; }
            set
            {
                if (value == _enriquecimento) { return; }

                _enriquecimento = value;
                ValidateRange(() => Enriquecimento, value, MinimoEnriquecimento, MaximoEnriquecimento, DefaultEnriquecimento, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => Enriquecimento);
            }
        }


        public const ushort DefaultRotacaoInicioControle = 0900;
        public const ushort MinimoRotacaoInicioControle = 0900;
        private ushort _rotacaoInicioControle = 900;

        public ushort RotacaoInicioControle
        {
            get { return _rotacaoInicioControle; }
            set
            {
                if (value == _rotacaoInicioControle) { return; }

                _rotacaoInicioControle = value;
                RaisePropertyChanged(() => RotacaoInicioControle);
            }
        }


        public const decimal DefaultTempoInicial = 0M;
        public const decimal MaximoTempoInicial = 25.5M;
        public const decimal MinimoTempoInicial = 0M;
        private decimal _tempoInicial;

        public decimal TempoInicial
        {
            get { return _tempoInicial; }
            set
            {
                if (value == _tempoInicial) { return; }

                _tempoInicial = value;
                // The range is 0 to 25.5, as for TempoFinalEstagio1 and TempoFinal; 30 is above
                // MaximoTempoInicial.
                ValidateRange(() => TempoInicial, value, MinimoTempoInicial, MaximoTempoInicial, DefaultTempoInicial, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => TempoInicial);
            }
        }



        private ushort _rotacaoFinalEstagio1 = 1000;
        public const ushort DefaultRotacaoFinalEstagio1 = 1000;
        public const ushort MinimoRotacaoFinalEstagio1 = 1000;

        public ushort RotacaoFinalEstagio1
        {
            get { return _rotacaoFinalEstagio1; }
            set
            {
                if (_rotacaoFinalEstagio1 == value) { return;  }

                _rotacaoFinalEstagio1 = value;
                RaisePropertyChanged(() => RotacaoFinalEstagio1);
            }
        }



        public const decimal DefaultTempoFinalEstagio1 = 0M;
        public const decimal MaximoTempoFinalEstagio1 = 25.5M;
        public const decimal MinimoTempoFinalEstagio1 = 0M;
        private decimal _tempoFinalEstagio1;

        public decimal TempoFinalEstagio1
        {
            get { return _tempoFinalEstagio1; }
            set
            {
                if (_tempoFinalEstagio1 == value) { return; }

                _tempoFinalEstagio1 = value;
                ValidateRange(() => TempoFinalEstagio1, value, MinimoTempoFinalEstagio1, MaximoTempoFinalEstagio1, DefaultTempoFinalEstagio1, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => TempoFinalEstagio1);
            }
        }



        public const ushort DefaultRotacaoFinalControle = 1000;
        public const ushort MinimoRotacaoFinalControle = 1000;
        /// <summary>
        /// Holds the upper limit used by RotacaoFinalControle; it starts at 8000 and has no Default
        /// or Minimo constant and no range check of its own.
        /// </summary>
        private ushort _maximoRotacaoFinalControle = 8000;

        public ushort MaximoRotacaoFinalControle
        {
            get { return _maximoRotacaoFinalControle; }
            set
            {
                if (value == _maximoRotacaoFinalControle) { return; }

                // Stores and announces the new limit, then checks the current RotacaoFinalControle
                // against it.
                _maximoRotacaoFinalControle = value;
                RaisePropertyChanged(() => MaximoRotacaoFinalControle);
                ValidateRange(() => RotacaoFinalControle, _rotacaoFinalControle, MinimoRotacaoFinalControle, _maximoRotacaoFinalControle, DefaultRotacaoFinalControle, ErrorLevel.CannotSave);
            }
        }

        private ushort _rotacaoFinalControle = 1000;

        public ushort RotacaoFinalControle
        {
            get { return _rotacaoFinalControle; }
            set
            {
                if (value == _rotacaoFinalControle) { return; }

                _rotacaoFinalControle = value;
                // The upper limit is the current _maximoRotacaoFinalControle, not a constant. With
                // the initial 8000, a value of 8500 lies above it; after
                // MaximoRotacaoFinalControle is set to 9000, a later 8500 falls inside 1000 to
                // 9000.
                ValidateRange(() => RotacaoFinalControle, value, MinimoRotacaoFinalControle, _maximoRotacaoFinalControle, DefaultRotacaoFinalControle, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => RotacaoFinalControle);
            }
        }



        public const decimal DefaultTempoFinal = 0M;
        public const decimal MaximoTempoFinal = 25.5M;
        public const decimal MinimoTempoFinal = 0M;
        private decimal _tempoFinal;

        public decimal TempoFinal
        {
            get { return _tempoFinal; }
            set
            {
                if (value == _tempoFinal) { return; }

                _tempoFinal = value;
                ValidateRange(() => TempoFinal, value, MinimoTempoFinal, MaximoTempoFinal, DefaultTempoFinal, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => TempoFinal);
            }
        }


        private bool _iniciarDataLogger;

        public bool IniciarDataLogger
        {
            get { return _iniciarDataLogger; }
            set
            {
                if (value == _iniciarDataLogger) { return; }

                _iniciarDataLogger = value;
                RaisePropertyChanged(() => IniciarDataLogger);
            }
        }


        public const ushort DefaultRPMIniciarDataLogger = 2900;
        public const ushort MinimoRPMIniciarDataLogger = 2900;
        /// <summary>
        /// The starting value, the default and the minimum all equal 2900.
        /// </summary>
        private ushort _rpmIniciarDataLogger = 2900;

        public ushort RPMIniciarDataLogger
        {
            get { return _rpmIniciarDataLogger; }
            set
            {
                if (value == _rpmIniciarDataLogger) { return; }

                _rpmIniciarDataLogger = value;
                RaisePropertyChanged(() => RPMIniciarDataLogger);
            }
        }

        public const byte MinimoTPS = 0;
        public const byte MaximoTPS = 100;
        public const byte DefaultTPS = 0;
        /// <summary>
        /// A byte cannot be negative, so only 101 to 255 fall outside MinimoTPS to MaximoTPS.
        /// </summary>
        private byte _tps;

        public byte TPS
        {
            get { return _tps; }
            set
            {
                if (_tps == value) { return; }

                _tps = value;
                ValidateRange(() => TPS, value, MinimoTPS, MaximoTPS, DefaultTPS, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => TPS);
            }
        }

        /// <summary>
        /// The upper limit is 25, not the 25.5 used by the time values above; the constructor never
        /// sets this property, so it starts at 0.
        /// </summary>
        public const decimal DefaultDesligarMotorAposTwoStep = 0M;
        public const decimal MaximoDesligarMotorAposTwoStep = 25M;
        public const decimal MinimoDesligarMotorAposTwoStep = 0M;
        private decimal _desligarMotorAposTwoStep;

        public decimal DesligarMotorAposTwoStep
        {
            get { return _desligarMotorAposTwoStep; }
            set
            {
                if (value == _desligarMotorAposTwoStep) { return; }

                _desligarMotorAposTwoStep = value;
                ValidateRange(() => DesligarMotorAposTwoStep, value, MinimoDesligarMotorAposTwoStep, MaximoDesligarMotorAposTwoStep, DefaultDesligarMotorAposTwoStep, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => DesligarMotorAposTwoStep);
            }
        }

        /// <summary>
        /// An sbyte spans -128 to 127, so only -128 to -101 and 101 to 127 lie outside this -100 to
        /// 100 range.
        /// </summary>
        public const sbyte MinimoPosTwoStepCorrecaoInjecao = -100;
        public const sbyte MaximoPosTwoStepCorrecaoInjecao = 100;
        public const sbyte DefaultPosTwoStepCorrecaoInjecao = 0;
        private sbyte _posTwoStepCorrecaoInjecao;

        public sbyte PosTwoStepCorrecaoInjecao
        {
            get { return _posTwoStepCorrecaoInjecao; }
            set
            {
                if (_posTwoStepCorrecaoInjecao == value) { return; }

                _posTwoStepCorrecaoInjecao = value;
                ValidateRange(() => PosTwoStepCorrecaoInjecao, value, MinimoPosTwoStepCorrecaoInjecao, MaximoPosTwoStepCorrecaoInjecao, DefaultPosTwoStepCorrecaoInjecao, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => PosTwoStepCorrecaoInjecao);
            }
        }

        public const byte MinimoPosTwoStepTempo = 0;
        public const byte MaximoPosTwoStepTempo = 100;
        public const byte DefaultPosTwoStepTempo = 0;
        /// <summary>
        /// Like TPS, only the byte values 101 to 255 fall outside the 0 to 100 range.
        /// </summary>
        private byte _posTwoStepTempo;

        public byte PosTwoStepTempo
        {
            get { return _posTwoStepTempo; }
            set
            {
                if (_posTwoStepTempo == value) { return; }

                _posTwoStepTempo = value;
                ValidateRange(() => PosTwoStepTempo, value, MinimoPosTwoStepTempo, MaximoPosTwoStepTempo, DefaultPosTwoStepTempo, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => PosTwoStepTempo);
            }
        }
    }
}
