using ALMETO.Core;
using EFI_PRO.Model;

namespace EFI_PRO.Mapa
{
    /// <summary>
    /// A escala (eixo) de um mapa, editada como uma linha de pontos: cada ponto fica entre o anterior e o
    /// seguinte enquanto a verificação está ligada.
    /// </summary>
    internal class Escala<T> : MapaViewModel<T, IntegerField, IntegerField> where T : ModelBase
    {
        public Escala(IMapa<T, IntegerField, IntegerField> mapa)
            : base(mapa)
        {
        }

        public void DisableValueCheck()
        {
            VerificarValores = false;
        }

        public void EnableValueCheck()
        {
            VerificarValores = true;
        }

        protected override bool PermiteValor(MapaItemViewModel<T, IntegerField, IntegerField> celula, decimal valor)
        {
            var celulas = celula.LinhaViewModel.Celulas;
            int i = celulas.IndexOf(celula);
            return base.PermiteValor(celula, valor)
                && (i == 0 || valor > celulas[i - 1].Value)
                && (i == celulas.Count - 1 || valor < celulas[i + 1].Value);
        }

        /// <summary>
        /// Um ponto fica oculto quando o seu valor está fora dos limites das configurações de injeção.
        /// </summary>
        protected override bool IsColunaVisivel(MapaCargaViewModel<IntegerField> coluna)
        {
            return DentroDosLimites(Linhas[0][coluna].ModelObject);
        }
    }

    /// <summary>
    /// A escala de RPM, com os pontos até a rotação máxima.
    /// </summary>
    internal class EscalaRpm : Escala<RPM>
    {
        public EscalaRpm(ConfiguracoesInjecao configInjecao, IMapa<RPM, IntegerField, IntegerField> mapa)
            : base(mapa)
        {
            ConfigInjecao = configInjecao;
        }

        public ConfiguracoesInjecao ConfigInjecao
        {
            get { return Configuracoes; }
            set { SetConfiguracoesInjecao(value); }
        }
    }

    /// <summary>
    /// A escala de MAP, com os pontos até a pressão máxima do turbo.
    /// </summary>
    internal class EscalaMAP : Escala<MAP>
    {
        public EscalaMAP(ConfiguracoesInjecao configInjecao, IMapa<MAP, IntegerField, IntegerField> mapa)
            : base(mapa)
        {
            SetConfiguracoesInjecao(configInjecao);
        }
    }
}
