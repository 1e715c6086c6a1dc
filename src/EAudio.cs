/*
 * Represents one audio clip attached to an EMaterial: a GUID-based file name in the project's
 * audio folders, a start time in milliseconds, and a ZIndex that EMaterial.EAudioCollection keeps
 * equal to the clip's list position. File handling matches BackgroundMusic: assigning AudioPath
 * copies the source into the temp audio folder, and the two copy methods move only missing files
 * between the temp and project folders. LoadFromTemp registers the temp file with
 * Global.AudioManagement, and every effective property change calls Global.OnProjectChanged.
 */
using System;
using ObjectPersistenceLib;
using System.IO;

namespace GlobalPublic
{
    /// <summary>
    /// 表示音频剪辑
    /// 该类型是音频剪辑的最小功能单元
    /// </summary>
    [Serializable]
    public class EAudio :ObjectPersistence<EAudio>
    {
        #region=======私有字段=======
        /// <summary>
        /// 音频名称
        /// </summary>
        private string audioName = string.Empty;
        /// <summary>
        /// 在所有音频剪辑中的层级
        /// </summary>
        private int zIndex;
        /// <summary>
        /// 开始时间点
        /// </summary>
        private int startTime;
        #endregion
        #region=======属性=======
        #region=======公共属性=======
        /// <summary>
        /// 在所有音频剪辑中的层级
        /// </summary>
        public int ZIndex
        {
            get
            {
                return zIndex;
            }
            set
            {
                if (zIndex != value)
                {
                    zIndex = value;
                    // The notification fires only on a real change, so the renumbering loops in
                    // the owning collection do not report clips whose index is unchanged.
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// Back-reference to the owning material, set by EMaterial.EAudioCollection on Add and
        /// Insert and left untouched by Remove.
        /// </summary>
        public EMaterial Material
        {
            get;
            set;
        }
        #region=======私有属性=======
        /// <summary>
        /// 音频在工程目录里的路径
        /// </summary>
        private string AudioProjectPath
        {
            get
            {
                if (string.IsNullOrEmpty(audioName))
                {
                    return "";
                }
                return Global.Project.AudioDirectory + "\\" + audioName;
            }
        }
        #endregion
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
                string exName = Path.GetExtension(value);
                string name = Guid.NewGuid().ToString();
                // The new file keeps the source extension but gets a GUID name, so importing the
                // same source twice yields two distinct temp files.
                string path = Global.Project.AudioTempDirectory + "\\" + name + exName;
                File.Copy(value, path, true);
                // AudioPath still points at the previous file at this point; deleting it before
                // audioName is reassigned removes the old copy instead of the one just made.
                if (File.Exists(AudioPath))
                {
                    File.Delete(AudioPath);
                }
                audioName = name + exName;
                Global.OnProjectChanged();
            }
        }
        /// <summary>
        /// 音频开始播放的时间点
        /// 单位：毫秒
        /// </summary>
        public int StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                if (startTime != value)
                {
                    startTime = value;
                    Global.OnProjectChanged();
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// 将音频从工程目录复制到临时目录
        /// </summary>
        public void ProjectMovetoTemp()
        {
            // Copies only when the project file exists and no temp copy is present; an empty name
            // makes both paths "" and the check false.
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
            // New or replaced clips have GUID names not yet in the project folder and are copied;
            // existing project files are not overwritten.
            if (File.Exists(AudioPath) && !File.Exists(AudioProjectPath))
            {
                File.Copy(AudioPath, AudioProjectPath, true);
            }
        }
        /// <summary>
        /// 导出时,清理临时文件
        /// </summary>
        internal void ClearTemp()
        {
        }
        /// <summary>
        /// 从临时目录重新载入
        /// </summary>
        internal void LoadFromTemp()
        {
            // Registration is skipped when no audio is assigned (AudioPath is "") or the temp copy
            // has not been made yet.
            if (File.Exists(AudioPath))
            {
                Global.AudioManagement.AudioInfos.Load(AudioPath);
            }
        }
    }
}
