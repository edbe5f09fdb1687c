using System.Collections.Generic;
using System.Collections;

namespace ALMETO.Core
{
    public interface IMapa : IEnumerable<IMapaLinhaItem>
    {
        object this[object linha, object carga] { get; set; }

        IMapaLinhaItem this[object linha] { get; }
    }
}
