/*
 * Root of a comic project: publishing metadata, playback rate, resolution, a project-wide
 * background track and the ordered scene collection, serialized as a whole through the
 * ObjectPersistence base. Assets live in two folder trees built with the same subfolder names: a
 * temp tree under the configured temp project path, where editing happens, and a project tree
 * beside ProjectFilePath. ProjectMovetoTemp and TempMovetoProject walk every scene, material and
 * audio clip to copy missing files between the trees, SaveAsTemp and SaveAsProject write the
 * serialized project, and ClearTemp deletes the temp tree. Many paths are read from Global.Project
 * rather than from this instance, so these methods assume this object is Global.Project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObjectPersistenceLib;
using CustomEntity;
using System.IO;

namespace GlobalPublic
{
    /// <summary>
    /// 表示漫画的工程文件
    /// </summary>
    [Serializable]
    public class EProject : ObjectPersistence<EProject>
    {
        #region=======私有字段=======
        /// <summary>
        /// 动态漫画的名称
        /// 该名称会被最为最后保存出来的动态漫画文件名
        /// </summary>
        private string worksName;
        /// <summary>
        /// 动画漫画的关键词
        /// </summary>
        private string keywords;
        /// <summary>
        /// 动态漫画的播放次数
        /// </summary>
        private decimal currentCount;
        /// <summary>
        /// 动态漫画播放的总次数
        /// </summary>
        private decimal totalCount;
        /// <summary>
        /// 动态漫画的简述
        /// </summary>
        private string worksDescribe;
        /// <summary>
        /// 作者
        /// </summary>
        private string author;
        /// <summary>
        /// 创作日期
        /// </summary>
        private DateTime creationDate;
        /// <summary>
        /// 制作单位
        /// </summary>
        private string maker;
        /// <summary>
        /// 制作日期
        /// </summary>
        private DateTime makeDate;
        /// <summary>
        /// 发行单位
        /// </summary>
        private string publisher;
        /// <summary>
        /// 发行日期
        /// </summary>
        private DateTime publishDate;
        /// <summary>
        /// 版权信息
        /// </summary>
        private string copyright;
        /// <summary>
        /// 语言
        /// </summary>
        private string language;
        /// <summary>
        /// 本漫画的分辨率
        /// </summary>
        private Resolution resolution = new Resolution(480,640);
        /// <summary>
        /// 是否加密
        /// </summary>
        private bool isEncryption;
        /// <summary>
        /// 本漫画是否是原创
        /// </summary>
        private bool isOriginalComic;
        /// <summary>
        /// 背景音乐
        /// </summary>
        private BackgroundMusic backgroundMusic = new BackgroundMusic();
        /// <summary>
        /// 场景集合
        /// </summary>
        private ESenceCollection sences;
        /// <summary>
        /// 正在编辑中的场景
        /// </summary>
        private ESence currentSence;
        /// <summary>
        /// 播放速度
        /// 单位：帧/秒，默认为25帧/秒
        /// </summary>
        private int fPS = 25;
        #endregion
        #region=======属性=======
        #region=======公共属性=======
        /// <summary>
        /// 播放速度
        /// 单位：帧/秒，默认为25帧/秒
        /// </summary>
        public int FPS
        {
            get
            {
                // A stored 0 reads as 25; any other value, negative ones included, is returned
                // unchanged.
                if (fPS!=0)
                {
                    return fPS;
                }
                return 25;
            }
            set
            {
                // Like the metadata setters below, this one stores the value without calling
                // Global.OnProjectChanged.
                if (fPS != value)
                {
                    fPS = value;
                }
            }
        }
        /// <summary>
        /// 作品名称
        /// 该名称会被最为最后保存出来的动态漫画文件名
        /// </summary>
        public string WorksName
        {
            get
            {
                return worksName;
            }
            set
            {
                if (worksName != value)
                {
                    worksName = value;
                }
            }
        }
        /// <summary>
        /// 关键词
        /// </summary>
        public string Keywords
        {
            get
            {
                return keywords;
            }
            set
            {
                if (keywords != value)
                {
                    keywords = value;
                }
            }
        }
        /// <summary>
        /// 当前计数
        /// </summary>
        public decimal CurrentCount
        {
            get
            {
                return currentCount;
            }
            set
            {
                if (currentCount != value)
                {
                    currentCount = value;
                }
            }
        }
        /// <summary>
        /// 总计数
        /// </summary>
        public decimal TotalCount
        {
            get
            {
                return totalCount;
            }
            set
            {
                if (totalCount != value)
                {
                    totalCount = value;
                }
            }
        }
        /// <summary>
        /// 简述
        /// </summary>
        public string WorksDescribe
        {
            get
            {
                return worksDescribe;
            }
            set
            {
                if (worksDescribe != value)
                {
                    worksDescribe = value;
                }
            }
        }
        /// <summary>
        /// 作者
        /// </summary>
        public string Author
        {
            get
            {
                return author;
            }
            set
            {
                if (author != value)
                {
                    author = value;
                }
            }
        }
        /// <summary>
        /// 创作日期
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                return creationDate;
            }
            set
            {
                if (creationDate != value)
                {
                    creationDate = value;
                }
            }
        }
        /// <summary>
        /// 制作单位
        /// </summary>
        public string Maker
        {
            get
            {
                return maker;
            }
            set
            {
                if (maker != value)
                {
                    maker = value;
                }
            }
        }
        /// <summary>
        /// 制作日期
        /// </summary>
        public DateTime MakeDate
        {
            get
            {
                return makeDate;
            }
            set
            {
                if (makeDate != value)
                {
                    makeDate = value;
                }
            }
        }
        /// <summary>
        /// 发行单位
        /// </summary>
        public string Publisher
        {
            get
            {
                return publisher;
            }
            set
            {
                if (publisher != value)
                {
                    publisher = value;
                }
            }
        }
        /// <summary>
        /// 发行日期
        /// </summary>
        public DateTime PublishDate
        {
            get
            {
                return publishDate;
            }
            set
            {
                if (publishDate != value)
                {
                    publishDate = value;
                }
            }
        }
        /// <summary>
        /// 版权
        /// </summary>
        public string Copyright
        {
            get
            {
                return copyright;
            }
            set
            {
                if (copyright != value)
                {
                    copyright = value;
                }
            }
        }
        /// <summary>
        /// 语言
        /// </summary>
        public string Language
        {
            get
            {
                return language;
            }
            set
            {
                if (language != value)
                {
                    language = value;
                }
            }
        }
        /// <summary>
        /// 分辨率
        /// </summary>
        public Resolution Resolution
        {
            get
            {
                return resolution;
            }
            set
            {
                // A changed resolution is written into every existing scene's Width and Height, so
                // scene canvases and thumbnails follow the project size; scenes added later are
                // not sized by this setter.
                if (resolution != value)
                {
                    resolution = value;
                    foreach (ESence sence in Sences)
                    {
                        sence.Width = resolution.Width;
                        sence.Height = resolution.Height;
                    }
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 是否加密
        /// </summary>
        public bool IsEncryption
        {
            get
            {
                return isEncryption;
            }
            set
            {
                if (isEncryption != value)
                {
                    isEncryption = value;
                }
            }
        }
        /// <summary>
        /// 是否原创
        /// </summary>
        public bool IsOriginalComic
        {
            get
            {
                return isOriginalComic;
            }
            set
            {
                if (isOriginalComic != value)
                {
                    isOriginalComic = value;
                }
            }
        }
        /// <summary>
        /// 工程文件保存的临时路径
        /// </summary>
        public string ProjectTempPath
        {
            get
            {
                // The temp root is read from MMtoolsConfig on every access and created when
                // missing, so each temp directory property below may create folders as a side
                // effect.
                string path = MMtoolsConfig.LoadFromXML().TempProjectPath;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// 工程文件保存的临时路径
        /// </summary>
        public string ProjectFileTempPath
        {
            get
            {
                // Fixed file name inside the temp root; the static LoadFromTemp instead searches
                // the root for any .mmtool file.
                return ProjectTempPath + "\\TempProject.mmtool";
            }
        }
        /// <summary>
        /// 工程名称
        /// </summary>
        public string ProjectName
        {
            get
            {
                // Derived from ProjectFilePath on each read: for a path ending in
                // Comics\Demo.mmtool this gives Demo, and ProjectLocation gives the Comics folder.
                return Path.GetFileNameWithoutExtension(ProjectFilePath);
            }
        }
        /// <summary>
        /// 工程所在位置
        /// </summary>
        public string ProjectLocation
        {
            get
            {
                return Path.GetDirectoryName(ProjectFilePath);
            }
        }
        /// <summary>
        /// 工程文件路径
        /// </summary>
        public string ProjectFilePath
        {
            // Plain auto-property with no change notification; ProjectLocation and every
            // project-folder property depend on it, so it must be set before assets are copied
            // into the project tree.
            get;
            set;
        }
        /// <summary>
        /// 场景资源临时目录
        /// </summary>
        public string SenceTempDirectory
        {
            get
            {
                // Each asset kind uses a fixed subfolder name (Sence, Material, Audio) under both
                // roots, which lets a stored file name resolve in either tree.
                string path = ProjectTempPath + "\\Sence";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// 场景资源目录
        /// </summary>
        public string SenceDirectory
        {
            get
            {
                // Created on first access next to the project file.
                string path = ProjectLocation + "\\Sence";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// 图元资源临时目录
        /// </summary>
        public string MaterialTempDirectory
        {
            get
            {
                string path = ProjectTempPath + "\\Material";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// 图元资源目录
        /// </summary>
        public string MaterialDirectory
        {
            get
            {
                string path = ProjectLocation + "\\Material";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// 音频资源临时目录
        /// </summary>
        public string AudioTempDirectory
        {
            get
            {
                string path = ProjectTempPath + "\\Audio";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// 音频资源目录
        /// </summary>
        public string AudioDirectory
        {
            get
            {
                string path = ProjectLocation + "\\Audio";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// 场景集合
        /// </summary>
        public ESenceCollection Sences
        {
            get
            {
                return sences;
            }
            set
            {
                if (sences != value)
                {
                    // Replacing the collection swaps out every scene at once and counts as one
                    // project change.
                    sences = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 正在编辑中的场景
        /// </summary>
        public ESence CurrentSence
        {
            get
            {
                return currentSence;
            }
            set
            {
                if (currentSence != value)
                {
                    // Switching the edited scene is reported as a project change.
                    currentSence = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 背景音乐，整部漫画循环时都会播放
        /// </summary>
        public BackgroundMusic BackgroundMusic 
        {
            get
            {
                // A null field is replaced on first read by an empty track and reported as a
                // change, so this getter never returns null.
                if (backgroundMusic == null)
                {
                    backgroundMusic = new BackgroundMusic();
                    Global.OnProjectChanged();
                }
                return backgroundMusic;
            }
            set
            {
                if (backgroundMusic != value)
                {
                    backgroundMusic = value;
                    Global.OnProjectChanged();
                }
            }
        }
        #endregion
        #endregion
        #region=======构造器=======
        /// <summary>
        /// 构造器
        /// </summary>
        public EProject()
        {
            // Only the scene collection is created here; backgroundMusic, resolution and fPS come
            // from field initializers.
            sences = new ESenceCollection(this);
        }
        #endregion
        #region=======公共方法=======
        /// <summary>
        /// 将工程从正式工作目录移动到临时工作目录
        /// </summary>
        public void ProjectMovetoTemp()
        {
            //音乐
            if (this.BackgroundMusic.AudioPath != "")
            {
                // The project track is copied only when a name is set; its AudioPath is ""
                // otherwise.
                this.BackgroundMusic.ProjectMovetoTemp();
            }
            //场景
            foreach (ESence sence in Sences)
            {
                // Order per scene: background image, then scene music if any, then each material
                // image followed by that material's audio clips; each step copies only files
                // missing from the temp tree.
                sence.ProjectMovetoTemp();
                // Scenes get no default music, so the null check is needed here but not for the
                // project track, whose getter never returns null.
                if (sence.BackgroundMusic != null && sence.BackgroundMusic.AudioPath != "")
                {
                    sence.BackgroundMusic.ProjectMovetoTemp();
                }
                foreach (EMaterial material in sence.Materials)
                {
                    material.ProjectMovetoTemp();
                    foreach (EAudio audio in material.Audios)
                    {
                        audio.ProjectMovetoTemp();
                    }
                }
            }
            //复制工程文件
            if (File.Exists(Global.Project.ProjectFilePath))
            {
                // The project file is copied last and overwrites any earlier temp copy.
                File.Copy(Global.Project.ProjectFilePath, Global.Project.ProjectFileTempPath, true);
            }
        }
        /// <summary>
        /// 将工程文件从临时工作目录移动到正式工作目录
        /// </summary>
        public void TempMovetoProject()
        {
            //音乐
            if (this.BackgroundMusic.AudioPath != "")
            {
                this.BackgroundMusic.TempMovetoProject();
            }
            //场景
            foreach (ESence sence in Sences)
            {
                // Mirror of ProjectMovetoTemp in the other direction; because imports always get
                // new GUID names, new or replaced assets are the ones missing from the project
                // tree, and unchanged files are skipped.
                sence.TempMovetoProject();
                if (sence.BackgroundMusic != null && sence.BackgroundMusic.AudioPath != "")
                {
                    sence.BackgroundMusic.TempMovetoProject();
                }
                foreach (EMaterial material in sence.Materials)
                {
                    material.TempMovetoProject();
                    foreach (EAudio audio in material.Audios)
                    {
                        audio.TempMovetoProject();
                    }
                }
            }
            //复制工程文件
            if (File.Exists(Global.Project.ProjectFileTempPath))
            {
                //如果项目目录不存在，则重新生成
                string path = Path.GetDirectoryName(Global.Project.ProjectFilePath);
                // A project with no assets never touches the project-folder properties that would
                // create this folder, so it is created here before the copy.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                //复制ProjectFile文件
                File.Copy(Global.Project.ProjectFileTempPath, Global.Project.ProjectFilePath, true);
            }
        }
        /// <summary>
        /// 重新加载管理
        /// </summary>
        public void ReloadManagement()
        {
            // Registers the temp files of every scene image, material image and material audio
            // clip with their Global managers; project and scene background music are not
            // included. Each LoadFromTemp skips missing files, so this should follow
            // ProjectMovetoTemp.
            foreach (ESence sence in Sences)
            {
                sence.LoadFromTemp();
                foreach (EMaterial material in sence.Materials)
                {
                    material.LoadFromTemp();
                    foreach (EAudio audio in material.Audios)
                    {
                        audio.LoadFromTemp();
                    }
                }
            }
        }
        /// <summary>
        /// 从临时目录加载项目文件
        /// </summary>
        public static EProject LoadFromTemp()
        {
            // Reads the configured temp path directly and, unlike ProjectTempPath, does not create
            // the folder first.
            string tempPath = MMtoolsConfig.LoadFromXML().TempProjectPath;
            // Takes the first file whose extension is exactly ".mmtool" (case-sensitive
            // comparison); Directory.GetFiles gives no ordering guarantee, so with several such
            // files the choice is not fixed.
            string file = Directory.GetFiles(tempPath).FirstOrDefault(d => Path.GetExtension(d) == ".mmtool");
            // No project file in the temp folder is reported as null rather than as an exception.
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }
            return LoadFromBinary(file);
        }
        /// <summary>
        /// 保存到临时文件夹
        /// </summary>
        public void SaveAsTemp()
        {
            // Serializes this instance, but to the temp file path of Global.Project.
            base.SaveAsBinary(Global.Project.ProjectFileTempPath);
        }
        /// <summary>
        /// 将临时文件保存为工程文件
        /// </summary>
        public void SaveAsProject()
        {
            // Writes the project file and then deletes the whole temp tree, temp asset copies
            // included; TempMovetoProject must run first or assets that exist only in temp are
            // lost, and ProjectMovetoTemp is needed again before further editing.
            base.SaveAsBinary(Global.Project.ProjectFilePath);
            ClearTemp();
        }
        /// <summary>
        /// 清理临时文件
        /// </summary>
        public static void ClearTemp()
        {
            // Static and tied to Global.Project; reading ProjectTempPath creates the folder if
            // missing just before Common.Tools.DeleteFolder removes it.
            Common.Tools.DeleteFolder(Global.Project.ProjectTempPath);
        }
        #endregion
        #region=======类=======
        /// <summary>
        /// 场景集合
        /// </summary>
        [Serializable]
        public class ESenceCollection : ItemCollection<EProject, ESence>
        {
            #region=======构造器=======
            /// <summary>
            /// 构造器
            /// </summary>
            public ESenceCollection(EProject owner)
                : base(owner)
            {
            }
            #endregion
            #region=======公共方法=======
            /// <summary>
            /// 将对象追加到集合尾部
            /// </summary>
            /// <param name="item">对象</param>
            public override int Add(ESence item)
            {
                // The new scene's ZIndex is its future index: with 3 scenes it gets 3. No
                // back-reference is set, because ESence holds no project reference.
                item.ZIndex = Count;
                int index = base.Add(item);
                Global.OnProjectChanged();
                return index;
            }
            public override void Remove(ESence value)
            {
                base.Remove(value);
                // Resets each remaining scene's ZIndex to its position so the order has no gaps.
                for (int i = 0; i < this.Count; i++)
                {
                    this[i].ZIndex = i;
                }
                Global.OnProjectChanged();
            }
            public override void Clear()
            {
                base.Clear();
                Global.OnProjectChanged();
            }
            /// <summary>
            /// 指定集合的插入位置
            /// </summary>
            /// <param name="index">位置索引,从0开始</param>
            /// <param name="value">对象</param>
            public override void Insert(int index, ESence value)
            {
                // Only ZIndex is updated on insert; scene size is not set from the project
                // resolution.
                base.Insert(index, value);
                for (int i = 0; i < this.Count; i++)
                {
                    this[i].ZIndex = i;
                }
                Global.OnProjectChanged();
            }
            #endregion
        }
        #endregion
    }
}
