using System.Collections.Generic;
using ALMETO.Infrastructure.InteractionRequests;
using EFI_PRO.Model;

namespace EFI_PRO.Wizard
{
    /// <summary>
    /// O assistente de novo mapa: o usuário edita o mapa (<see cref="MapaContextKey"/>) e escolhe a vazão
    /// dos injetores, o combustível, a graduação do comando de válvulas e a taxa de compressão do motor,
    /// com que o programa procura os mapas base. O contexto guarda cada escolha sob a chave da sua página.
    /// </summary>
    internal class EFIWizard : ConfirmationPopupWindowNotication
    {
        public const string MapaContextKey = "EFI_PRO.Wizard.EFIWizard.MapaContextKey";
        public const string VazaoInjetoresContextKey = "EFI_PRO.Wizard.VazaoInjetoresWizardPage.VazaoInjetoresContextKey";
        public const string TipoCombustivelContextKey = "EFI_PRO.Wizard.TipoCombustivelWizardPage.TipoCombustivelContextKey";
        public const string GraduacaoContextKey = "EFI_PRO.Wizard.ComandoValvulasWizardPage.GraduacaoContextKey";
        public const string TaxaCompressaoMotorContextKey = "EFI_PRO.Wizard.TaxaCompressaoMotorWizardPage.TaxaCompressaoMotorContextKey";

        private bool _isForceCreateMap;

        public EFIWizard(EFI efi)
        {
            Context = new Dictionary<string, object>
            {
                { MapaContextKey, efi },
                { VazaoInjetoresContextKey, Nivel.Media },
                { TipoCombustivelContextKey, TipoCombustivel.Gasolina },
                { GraduacaoContextKey, NivelGraduacao.MediaGraduacao },
                { TaxaCompressaoMotorContextKey, Nivel.Media },
            };
        }

        public IDictionary<string, object> Context { get; private set; }

        public EFI Mapa
        {
            get { return (EFI)Context[MapaContextKey]; }
        }

        public Nivel VazaoInjetores
        {
            get { return (Nivel)Context[VazaoInjetoresContextKey]; }
            set { Context[VazaoInjetoresContextKey] = value; }
        }

        public TipoCombustivel TipoCombustivel
        {
            get { return (TipoCombustivel)Context[TipoCombustivelContextKey]; }
            set { Context[TipoCombustivelContextKey] = value; }
        }

        public NivelGraduacao Graduacao
        {
            get { return (NivelGraduacao)Context[GraduacaoContextKey]; }
            set { Context[GraduacaoContextKey] = value; }
        }

        public Nivel TaxaCompressaoMotor
        {
            get { return (Nivel)Context[TaxaCompressaoMotorContextKey]; }
            set { Context[TaxaCompressaoMotorContextKey] = value; }
        }

        /// <summary>
        /// O usuário pediu o mapa sem os mapas base: o novo mapa é criado mesmo que ele feche o assistente.
        /// </summary>
        public bool IsForceCreateMap
        {
            get { return _isForceCreateMap; }
            set
            {
                _isForceCreateMap = value;
                RaisePropertyChanged(() => IsForceCreateMap);
            }
        }
    }
}
