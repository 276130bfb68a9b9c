/*
 * Abstracts file access by path: opening a MemoryStream or Stream, removing a file, and getting
 * its FileInfo.
 */
using System.IO;

namespace CoreLogic.Interfaces
{
    public interface ICoreFile
    {
        MemoryStream GetFileMemoryStream(string filePath);

        Stream GetFileStream(string filePath);

        void RemoveFile(string FilePath);

        FileInfo GetFileInfo(string filePath);
    }
}
