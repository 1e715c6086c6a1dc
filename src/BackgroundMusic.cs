/*
 * Holds one music track as a file name inside the project's audio folders plus a loop flag, and
 * copies that file between the temporary work folder and the project folder. Assigning AudioPath
 * copies a source file into the temp audio folder under a fresh GUID name, and both the temp path
 * and the private project path are rebuilt from that one stored name on every read.
 * ProjectMovetoTemp and TempMovetoProject copy only when the source exists and the destination is
 * missing. Every effective change calls Global.OnProjectChanged.
 */
using System;
using System.IO;
using ObjectPersistenceLib;

namespace GlobalPublic
{
    [Serializable]
    public class BackgroundMusic
    {
        #region=======私有字段=======
        /// <summary>
        /// 音频名称
        /// </summary>
        private string audioName = string.Empty;
        /// <summary>
        /// Tracks loop by default; a changed value is reported through IsLoop.
        /// </summary>
        private bool isLoop = true;
        #endregion
        #region=======属性=======
        #region=======私有属性=======
        /// <summary>
        /// 音频在工程目录里的路径
        /// </summary>
        private string AudioProjectPath
        {
            get
            {
                // With no name stored, the path is "" rather than a bare folder path, and
                // File.Exists("") is false, so the copy methods do nothing.
                if (string.IsNullOrEmpty(audioName))
                {
                    return "";
                }
                return Global.Project.AudioDirectory + "\\" + audioName;
            }
        }
        #endregion
        #region=======公共属性=======
        /// <summary>
        /// 音频文件在临时目录里的路径
        /// </summary>
        public string AudioPath
        {
            get
            {
                if (string.IsNullOrEmpty(audioName))
                {
                    return "";
                }
                return Global.Project.AudioTempDirectory + "\\" + audioName;
            }
            set
            {
                // Example: assigning a file named theme.mp3 keeps the extension .mp3 and stores a
                // name of the form <guid>.mp3, so two imports of the same file never overwrite
                // each other.
                string exName = Path.GetExtension(value);
                string name = Guid.NewGuid().ToString();
                string path = Global.Project.AudioTempDirectory + "\\" + name + exName;
                File.Copy(value, path, true);
                // The old temp file is deleted before audioName changes, because AudioPath still
                // resolves to the previous name here; if a copy above throws, the old file and
                // name are kept.
                if (File.Exists(AudioPath))
                {
                    File.Delete(AudioPath);
                }
                audioName = name + exName;
                Global.OnProjectChanged();
            }
        }
        /// <summary>
        /// 是否循环
        /// </summary>
        public bool IsLoop
        {
            get
            {
                return isLoop;
            }
            set
            {
                if (isLoop != value)
                {
                    isLoop = value;
                    Global.OnProjectChanged();
                }
            }
        }
        #endregion
        #endregion
        #region=======公共方法=======
        /// <summary>
        /// 将音频从工程目录复制到临时目录
        /// </summary>
        public void ProjectMovetoTemp()
        {
            // A file already in the temp folder is never replaced by the project copy.
            if (File.Exists(AudioProjectPath) && !File.Exists(AudioPath))
            {
                File.Copy(AudioProjectPath, AudioPath, true);
            }
        }
        /// <summary>
        /// 将音频文件从临时目录复制到工程目录
        /// </summary>
        public void TempMovetoProject()
        {
            // Since every import gets a new GUID name, a new or replaced track is missing from the
            // project folder and gets copied, while unchanged tracks are skipped.
            if (File.Exists(AudioPath) && !File.Exists(AudioProjectPath))
            {
                File.Copy(AudioPath, AudioProjectPath, true);
            }
        }
        #endregion
    }
}
