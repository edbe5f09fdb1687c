namespace EFI_PRO.AtualizacaoFirmware
{
    /// <summary>
    /// Um firmware da lista de <see cref="Services.Firmware.IFirmwareRepository"/>.
    /// </summary>
    internal class FirmwareInfo
    {
    }

    /// <summary>
    /// O andamento de <see cref="Services.Firmware.IFirmwareRepository.ListFirmwaresAsync"/>.
    /// </summary>
    internal class ListFirmwareProgress
    {
    }
}
