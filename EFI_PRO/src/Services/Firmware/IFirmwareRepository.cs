/*
 * Contract for listing available firmware for a language code string, with typed progress reports.
 */
namespace EFI_PRO.Services.Firmware
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using EFI_PRO.AtualizacaoFirmware;

    interface IFirmwareRepository
    {
        Task<IEnumerable<FirmwareInfo>> ListFirmwaresAsync(string languageCode, IProgress<ListFirmwareProgress> progress);
    }
}
