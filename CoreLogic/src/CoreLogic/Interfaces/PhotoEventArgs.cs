/*
 * Event data describing a photo file by name, extension, size and full path, all set once in the
 * constructor and exposed only through getters.
 */
using System;

namespace CoreLogic.Interfaces
{
    public class PhotoEventArgs : EventArgs
    {
        private readonly string filename;
        private readonly long sizeInKB;
        private readonly string fileExtension;

        public string FullFileNameAndPath { get; }


        /// <summary>
        /// The four values are kept exactly as passed; the path is not split to fill the name or
        /// extension, so the caller supplies all of them.
        /// </summary>
        public PhotoEventArgs(string filename, string fileExtension, long fileSizeInKB, string p_fullFileNameAndPath)
        {
            this.filename = filename;
            this.fileExtension = fileExtension;
            sizeInKB = fileSizeInKB;
            FullFileNameAndPath = p_fullFileNameAndPath;
        }

        public string Filename
        {
            get { return filename; }
        }

        public long FileSizeInKB
        {
            get { return sizeInKB; }
        }

        public string FileExtension
        {
            get { return fileExtension; }
        }
    }
}
