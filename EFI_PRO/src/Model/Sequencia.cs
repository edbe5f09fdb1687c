using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
    /// <summary>
    /// A carga das colunas de um mapa por posição na sequência de acionamento.
    /// </summary>
    [Serializable]
    class Sequencia : ModelBase
    {
    }
}
