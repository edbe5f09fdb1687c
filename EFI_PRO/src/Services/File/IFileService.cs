/*
 * Contract for storing EFI maps and dataloggers in files. Maps can be saved and loaded either
 * plain or with a string password, each in a blocking form and an async form that reports integer
 * progress. Dataloggers have a save, a blocking load and an async load.
 */
namespace EFI_PRO.Services.File
{
    using System.Threading.Tasks;
    using EFI_PRO.Model;
    using EFI_PRO.Graph;

    interface IFileService
    {
        void Save(EFI mapaEfi, string filePath);
        Task SaveAsync(EFI mapaEfi, string filePath, System.IProgress<int> progress);
        EFI Get(string filePath);
        Task<EFI> GetAsync(string filePath, System.IProgress<int> progress);
        void SaveWithPassword(EFI mapaEfi, string filePath, string password);
        Task SaveWithPasswordAsync(EFI mapaEfi, string filePath, string password, System.IProgress<int> progress);
        EFI GetWithPassword(string filePath, string password);
        Task<EFI> GetWithPasswordAsync(string filePath, string password, System.IProgress<int> progress);
        void SaveDatalogger(DataloggerEfi datalogger, string filePath);
        DataloggerEfi GetDatalogger(string filePath);
        Task<DataloggerEfi> GetDataloggerAsync(string filePath, System.IProgress<int> progress);
    }
}
