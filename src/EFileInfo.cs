/*
 * Pairs a file path with the MD5 hash that Tools.GetFileMd5 computes at the moment the path is
 * assigned; FileMD5 is read-only and is not recomputed if the file changes later.
 */
using Common;

namespace GlobalPublic
{
    public class EFileInfo
    {
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
                fileMD5 = Tools.GetFileMd5(value);
            }
        }
        private string filePath = "";
        public string FileMD5
        {
            get
            {
                return fileMD5;
            }
        }
        private string fileMD5 = "";
    }
}
