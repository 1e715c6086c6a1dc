/*
 * Represents one image layer of a scene: a GUID-named image file in the project's material
 * folders, visibility, lock and layer settings, and two owned collections of audio clips and
 * keyframes. The constructor creates both collections with this material as owner, and their
 * overridden Add, Insert and Remove point each child's Material back here and keep its ZIndex
 * equal to its list position. Image files are copied between the temp and project folders with the
 * same exists/missing checks as ESence and EAudio, and LoadFromTemp registers the temp image with
 * Global.MaterialManagement. Every effective change calls Global.OnProjectChanged.
 */
using System;
using System.Collections.Generic;
using ObjectPersistenceLib;
using System.IO;

namespace GlobalPublic
{
    /// <summary>
    /// 表示动画剪辑
    /// 该类型是动画剪辑的最小功能单元
    /// </summary>
    [Serializable]
    public class EMaterial : ObjectPersistence<EMaterial>
    {
        #region=======私有字段=======
        /// <summary>
        /// 图片名称
        /// </summary>
        private string imageName = string.Empty;
        /// <summary>
        /// 在所有图片剪辑中的显示层级
        /// 值越大,图片显示在越后面
        /// </summary>
        private int zIndex;
        /// <summary>
        /// 是否可见
        /// </summary>
        private bool visible = true;
        /// <summary>
        /// 是否已锁定
        /// </summary>
        private bool locked;
        /// <summary>
        /// 关键帧集合
        /// </summary>
        private EKeyFrameCollection keyFrames;
        /// <summary>
        /// 音频集合
        /// </summary>
        private EAudioCollection audios;
        #endregion
        #region=======属性=======
        #region=======私有属性=======
        /// <summary>
        /// 图片在工程目录里的路径
        /// </summary>
        private string ImageProjectPath
        {
            get
            {
                if (string.IsNullOrEmpty(imageName))
                {
                    return "";
                }
                return Global.Project.MaterialDirectory + "\\" + imageName;
            }
        }
        #endregion
        #region=======公共属性=======
        /// <summary>
        /// 图片文件在临时工作目录里的路径
        /// </summary>
        public string ImagePath
        {
            get
            {
                if (string.IsNullOrEmpty(imageName))
                {
                    return "";
                }
                return Global.Project.MaterialTempDirectory + "\\" + imageName;
            }
            set
            {
                // Example: importing hero.png stores <guid>.png in MaterialTempDirectory;
                // File.Copy runs first, so if it throws, the previous image and name stay in
                // place.
                string exName = Path.GetExtension(value);
                string name = Guid.NewGuid().ToString();
                string path = Global.Project.MaterialTempDirectory + "\\" + name + exName;
                File.Copy(value, path, true);
                // ImagePath still resolves to the old name here, so this removes the previous temp
                // image, not the new copy.
                if (File.Exists(ImagePath))
                {
                    File.Delete(ImagePath);
                }
                imageName = name + exName;
                Global.OnProjectChanged();
            }
        }
        public System.Drawing.Image Image
        {
            get
            {
                // Each read builds a new Image from the temp file through Common.Tools.CloneImage;
                // callers dispose it, as EKeyFrameCollection.Add and ESence.Thumbnail do with
                // using blocks.
                return Common.Tools.CloneImage(ImagePath);
            }
        }
        /// <summary>
        /// 显示程度
        /// 值越大，图片显示在越后面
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
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// Back-reference to the owning scene, set by ESence.EMaterialCollection on Add and Insert;
        /// ETweenFrame.TimePoint reaches Sence.FPS through it.
        /// </summary>
        public ESence Sence
        {
            get;
            set;
        }
        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 是否已锁定
        /// </summary>
        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                if (locked != value)
                {
                    locked = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 音频集合
        /// </summary>
        public EAudioCollection Audios
        {
            // Read-only: the collection created in the constructor is the only instance, so clips
            // are added and removed through it rather than by replacing it.
            get
            {
                return audios;
            }
        }
        /// <summary>
        /// 关键帧集合
        /// </summary>
        public EKeyFrameCollection KeyFrames
        {
            get
            {
                return keyFrames;
            }
        }
        #endregion
        #region=======构造器=======
        /// <summary>
        /// 构造器
        /// </summary>
        public EMaterial()
        {
            // Both collections must exist before any child is added, because their Add overrides
            // read owner.Audios.Count and owner.KeyFrames.Count.
            audios = new EAudioCollection(this);
            keyFrames = new EKeyFrameCollection(this);
        }
        #endregion
        /// <summary>
        /// 将图片从工程目录复制到临时目录
        /// </summary>
        public void ProjectMovetoTemp()
        {
            // Copies only when the project image exists and the temp copy is missing, so a temp
            // image is never overwritten.
            if (File.Exists(ImageProjectPath) && !File.Exists(ImagePath))
            {
                File.Copy(ImageProjectPath, ImagePath, true);
            }
        }
        /// <summary>
        /// 将图片文件从临时目录复制到工程目录
        /// </summary>
        public void TempMovetoProject()
        {
            if (File.Exists(ImagePath) && !File.Exists(ImageProjectPath))
            {
                File.Copy(ImagePath, ImageProjectPath, true);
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
            // Nothing is registered when ImagePath is "" or the temp file is missing.
            if (File.Exists(ImagePath))
            {
                Global.MaterialManagement.ImageInfos.Load(ImagePath);
            }
        }
        #endregion
        #region=======类=======
        /// <summary>
        /// 音频集合
        /// </summary>
        [Serializable]
        public class EAudioCollection : ItemCollection<EMaterial, EAudio>
        {
            #region=======构造器=======
            /// <summary>
            /// 构造器
            /// </summary>
            public EAudioCollection(EMaterial owner)
                : base(owner)
            {
            }
            #endregion
            #region=======公共方法=======
            /// <summary>
            /// 将对象追加到集合尾部
            /// </summary>
            /// <param name="item">对象</param>
            public override int Add(EAudio item)
            {
                // The new clip's ZIndex is the count before adding, which is the index it will
                // occupy: with 2 clips present it gets 2.
                item.ZIndex = owner.Audios.Count;
                item.Material = owner;
                int index = base.Add(item);
                Global.OnProjectChanged();
                return index;
            }
            public override void Remove(EAudio value)
            {
                base.Remove(value);
                // Renumbers the remaining items to 0..Count-1 so no gap is left: removing the
                // middle clip of ZIndex 0,1,2 leaves 0,1, with the last clip shifted down.
                for (int i = 0; i < this.Count; i++)
                {
                    this[i].ZIndex = i;
                }
                Global.OnProjectChanged();
            }
            /// <summary>
            /// Nothing remains after Clear, so no renumbering is needed; only the change is
            /// reported.
            /// </summary>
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
            public override void Insert(int index, EAudio value)
            {
                // Insert shifts every later item, so all items are renumbered rather than only the
                // new one: inserting at 0 into 0,1 gives the new clip 0 and the others 1 and 2.
                value.Material = owner;
                base.Insert(index, value);
                for (int i = 0; i < this.Count; i++)
                {
                    this[i].ZIndex = i;
                }
                Global.OnProjectChanged();
            }
            #endregion
        }
        /// <summary>
        /// 关键帧集合
        /// </summary>
        [Serializable]
        public class EKeyFrameCollection : ItemCollection<EMaterial, EKeyFrame>
        {
            #region=======构造器=======
            /// <summary>
            /// 构造器
            /// </summary>
            public EKeyFrameCollection(EMaterial owner)
                : base(owner)
            {
            }
            #endregion
            #region=======公共方法=======
            /// <summary>
            /// 将对象追加到集合尾部
            /// </summary>
            /// <param name="item">对象</param>
            public override int Add(EKeyFrame item)
            {
                // As for audio clips, a new keyframe's ZIndex is the current count, its index
                // after the add.
                item.ZIndex = owner.KeyFrames.Count;
                item.Material = owner;
                // A new keyframe takes the material image's pixel size as its initial Width and
                // Height; the cloned image is disposed right after, and this step depends on the
                // material image being readable at this point.
                using (System.Drawing.Image image = item.Material.Image)
                {
                    item.Width = image.Width;
                    item.Height = image.Height;
                }
                int index = base.Add(item);
                Global.OnProjectChanged();
                return index;
            }
            public override void Remove(EKeyFrame value)
            {
                // After removal each remaining keyframe's ZIndex is reset to its position, keeping
                // ZIndex and list order in step.
                base.Remove(value);
                for (int i = 0; i < this.Count; i++)
                {
                    this[i].ZIndex = i;
                }
                Global.OnProjectChanged();
            }
            /// <summary>
            /// 指定集合的插入位置
            /// </summary>
            /// <param name="index">位置索引,从0开始</param>
            /// <param name="value">对象</param>
            public override void Insert(int index, EKeyFrame value)
            {
                value.Material = owner;
                base.Insert(index, value);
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
            #endregion
        }
        #endregion
    }
}
