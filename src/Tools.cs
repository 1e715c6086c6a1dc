/*
 * Static helpers for other code: a lowercase hex MD5 of a file's content, an in-memory copy of an
 * image that does not keep the file open, and a recursive folder delete that does nothing when the
 * folder is absent.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;

namespace Common
{
    /// <summary>
    /// 公共工具
    /// </summary>
    public static class Tools
    {
        #region=======公共方法=======
        /// <summary>
        /// 获取文件内容的MD5(十六进制)
        /// </summary>
        /// <param name="path">文件路径</param>
        public static string GetFileMd5(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // BitConverter gives pairs such as "9E-10-…". Removing the dashes and lowering the
                // case leaves a 32-character hex string.
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
            }
        }
        /// <summary>
        /// 复制一张图片,不占用文件
        /// 路径为空或文件不存在时返回null
        /// </summary>
        /// <param name="path">图片路径</param>
        public static Image CloneImage(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (Image image = Image.FromStream(stream))
            {
                // new Bitmap copies the pixels, so the stream and source image can be disposed and
                // the file released. An image taken straight from Image.FromStream would need its
                // stream kept open.
                return new Bitmap(image);
            }
        }
        /// <summary>
        /// 删除文件夹及其中所有内容
        /// </summary>
        /// <param name="path">文件夹路径</param>
        public static void DeleteFolder(string path)
        {
            // A missing folder is a no-op rather than an error.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
        #endregion
    }
}
