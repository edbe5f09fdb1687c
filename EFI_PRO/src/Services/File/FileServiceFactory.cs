/*
 * Holds one FileService, created eagerly along with the static instance and shared by every caller
 * of FileServiceFactory.Instance.
 */
namespace EFI_PRO.Services.File
{
    internal class FileServiceFactory
    {
        private static readonly FileServiceFactory instance = new FileServiceFactory();

        private FileServiceFactory()
        {
            FileService = new FileService();
        }

        public static FileServiceFactory Instance
        {
            get { return instance; }
        }

        public IFileService FileService { get; private set; }
    }
}
