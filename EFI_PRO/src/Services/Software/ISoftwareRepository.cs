/*
 * Contract for listing software releases and fetching the latest one, each reporting progress
 * asynchronously.
 */
namespace EFI_PRO.Services.Software
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISoftwareRepository
    {
        Task<IEnumerable<SoftwareInfo>> ListSoftwaresAsync(IProgress<ListSoftwareProgress> progress);
        Task<SoftwareInfo> GetLastVersionAsync(IProgress<int> progress);
    }
}
