using EFI_PRO.Common;
using EFI_PRO.Services.DeviceEFI;

namespace EFI_PRO.CalibracaoMap
{
    /// <summary>
    /// A calibração do sensor MAP do módulo, a partir da que ele guarda.
    /// </summary>
    internal class CalibracaoMapViewModel : CalibracaoSensorViewModel
    {
        public CalibracaoMapViewModel(IDeviceEFIService service)
            : base(service.Medidores, service.GetParameters().CalibracaoMAP, service.ZerarCalibracaoMAP, service.CalibrarMAP, service.GravarCalibracaoMAP)
        {
        }
    }
}
