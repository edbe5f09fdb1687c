/*
 * Contract for sending a firmware image, read from a stream, with progress.
 */
namespace EFI_PRO.Services.Firmware
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    public interface IFirmwareService
    {
        Task UpdatetAsync(Stream firmwareStream, IProgress<int> progress);
    }
}
