namespace EFI_PRO.Services.Software
{
    /// <summary>
    /// Uma versão do programa da lista de <see cref="ISoftwareRepository"/>.
    /// </summary>
    public class SoftwareInfo
    {
    }

    /// <summary>
    /// O andamento de <see cref="ISoftwareRepository.ListSoftwaresAsync"/>.
    /// </summary>
    public class ListSoftwareProgress
    {
    }
}
