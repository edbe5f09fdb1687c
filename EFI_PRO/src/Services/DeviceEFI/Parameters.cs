using Semver;

namespace EFI_PRO.Services.DeviceEFI
{
    /// <summary>
    /// Os parâmetros do módulo: o equipamento (um <see cref="AlmetoDevice"/>), o mapa em uso, a
    /// versão, quantos mapas guarda, se tem senha e as calibrações dos sensores MAP e sonda.
    /// </summary>
    internal struct Parameters
    {
        public ushort ModeloEquipamento { get; set; }

        public byte MapaAtual { get; set; }

        public SemVersion VersaoModulo { get; set; }

        public byte NumeroMapas { get; set; }

        public bool SenhaAtiva { get; set; }

        public ushort CalibracaoMAP { get; set; }

        public ushort CalibracaoSonda { get; set; }
    }
}
