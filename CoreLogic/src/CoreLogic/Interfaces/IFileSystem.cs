/*
 * Abstracts app file storage by file name: storing bytes asynchronously, reading or loading text,
 * resolving paths, and copying files, which overwrites the destination unless told otherwise.
 */
using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    public interface IFileSystem
    {
        Task<string> StoreFileAsync(byte[] data, string fileName);

        string ReadFileContentsAsync(string fileName);

        string GetPath(string fileName);

        string GetPath();

        string LoadText(string fileName);

        string CopyFile(string sourceFile, string destinationFilename, bool overwrite = true);
    }
}
