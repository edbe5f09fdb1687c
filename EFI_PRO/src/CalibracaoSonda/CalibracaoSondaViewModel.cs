using EFI_PRO.Common;
using EFI_PRO.Services.DeviceEFI;

namespace EFI_PRO.CalibracaoSonda
{
    /// <summary>
    /// A calibração da sonda do módulo, a partir da que ele guarda.
    /// </summary>
    internal class CalibracaoSondaViewModel : CalibracaoSensorViewModel
    {
        public CalibracaoSondaViewModel(IDeviceEFIService service)
            : base(service.Medidores, service.GetParameters().CalibracaoSonda, service.ZerarCalibracaoSonda, service.CalibrarSonda, service.GravarCalibracaoSonda)
        {
        }
    }
}
