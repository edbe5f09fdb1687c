/*
 * GetDataloggersWorker reports one of these after each datalogger is read, giving the count so
 * far, the total, and count*100/total in integer division, so 2 of 3 gives 66.
 */
namespace EFI_PRO.Services.DeviceEFI
{
    /// <summary>
    /// O andamento da leitura dos dataloggers do módulo.
    /// </summary>
    internal class GetDataloggersProgressInfo
    {
        public GetDataloggersProgressInfo(int datalogger, int quantidade, int porcentagem)
        {
            Datalogger = datalogger;
            Quantidade = quantidade;
            Porcentagem = porcentagem;
        }

        public int Datalogger { get; private set; }

        public int Quantidade { get; private set; }

        public int Porcentagem { get; private set; }
    }
}
