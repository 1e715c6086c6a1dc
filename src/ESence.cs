/*
 * Represents one scene: a GUID-named background image in the project's scene folders, a background
 * color, a frame rate, optional music and entry effect, a pixel size, and an ordered collection of
 * material layers. EMaterialCollection sets each material's Sence back-reference and keeps its
 * ZIndex equal to its list position. Thumbnail composes a preview from the background image and
 * the first keyframe of each visible material that starts at time 0. File copying between temp and
 * project folders uses the same exists/missing checks as EMaterial and EAudio, and effective
 * changes call Global.OnProjectChanged.
 */
using System;
using System.Collections.Generic;
using ObjectPersistenceLib;
using System.IO;
using System.Drawing;

namespace GlobalPublic
{
    /// <summary>
    /// 场景
    /// </summary>
    [Serializable]
    public class ESence : ObjectPersistence<ESence>
    {
        #region=======私有字段=======
        /// <summary>
        /// 图片名称
        /// </summary>
        private string imageName = string.Empty;
        /// <summary>
        /// 在所有场景中的显示层级
        /// 值越大,场景显示在越后面
        /// </summary>
        private int zIndex;
        /// <summary>
        /// 图元集合
        /// </summary>
        private EMaterialCollection materials;
        /// <summary>
        /// 背景色
        /// </summary>
        private Color backgroundColor = Color.White;
        /// <summary>
        /// 音频
        /// </summary>
        private BackgroundMusic backgroundMusic;
        /// <summary>
        /// 进入效果
        /// </summary>
        private EChangeSenceEffect eChangeSenceEffect;
        /// <summary>
        /// 播放速度
        /// 单位：帧/秒，默认为25帧/秒
        /// </summary>
        private int fPS = 25;
        #endregion
        #region=======属性=======
        #region=======公共属性=======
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
        /// 播放速度
        /// 单位：帧/秒，默认为25帧/秒
        /// </summary>
        public int FPS
        {
            get
            {
                // Returned as stored, with no fallback to 25; ETweenFrame.TimePoint divides by
                // this value, so it must be non-zero for scenes whose materials hold tween frames.
                return fPS;
            }
            set
            {
                if (fPS != value)
                {
                    fPS = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 图元剪辑集合
        /// </summary>
        public EMaterialCollection Materials
        {
            get
            {
                return materials;
            }
            set
            {
                if (materials != value)
                {
                    // Swapping the collection does not reassign owners; the materials inside keep
                    // whatever Sence they already reference.
                    materials = value;
                    Global.OnProjectChanged();
                }
            }
        }
        #region=======私有属性=======
        /// <summary>
        /// 图片在工程文件中的保存路径
        /// </summary>
        private string ImageProjectPath
        {
            get
            {
                if (string.IsNullOrEmpty(imageName))
                {
                    return "";
                }
                // Built from Global.Project.SenceDirectory, so reading it may create the scene
                // folder beside the project file.
                return Global.Project.SenceDirectory + "\\" + imageName;
            }
        }
        #endregion
        /// <summary>
        /// 图片在临时工作目录中的保存路径
        /// </summary> 
        public string ImagePath
        {
            get
            {
                if (string.IsNullOrEmpty(imageName))
                {
                    return "";
                }
                return Global.Project.SenceTempDirectory + "\\" + imageName;
            }
            set
            {
                // The imported image keeps its extension but gets a GUID name, so repeated imports
                // never collide.
                string exName = Path.GetExtension(value);
                string name = Guid.NewGuid().ToString();
                string path = Global.Project.SenceTempDirectory + "\\" + name + exName;
                File.Copy(value, path, true);
                // ImagePath still names the previous image here, so the old temp file is removed
                // before the new name is stored.
                if (File.Exists(ImagePath))
                {
                    File.Delete(ImagePath);
                }
                imageName = name + exName;
                Global.OnProjectChanged();
            }
        }
        /// <summary>
        /// 背景色
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                if (backgroundColor != value)
                {
                    backgroundColor = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 获取当前场景背景图片
        /// </summary>
        public Image Image
        {
            get
            {
                // Returns a new image object on each read; Thumbnail disposes it with a using
                // block.
                return Common.Tools.CloneImage(ImagePath);
            }
        }
        /// <summary>
        /// 返回一张缩略图
        /// </summary>
        public Bitmap Thumbnail
        {
            get
            {
                // Without a current project the temp paths cannot be built, so no thumbnail is
                // produced.
                if(Global.Project==null)
                {
                    return null;
                }
                try
                {
                    // Canvas size comes from Width and Height, normally set by
                    // EProject.Resolution; a zero or negative size makes the Bitmap constructor
                    // throw, which the catch turns into null.
                    Bitmap bitmap = new Bitmap(Width, Height);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;    //绘图质量最好
                        using (Image image = Image)
                        {
                            if (image != null)
                            {
                                // The background is stretched to fill the whole scene rectangle,
                                // whatever its own pixel size.
                                g.DrawImage(image, Bounds);
                            }
                        }
                        //画所有图层
                        foreach (EMaterial eMaterial in Materials)
                        {
                            // A material is drawn only if it is visible and its first keyframe
                            // starts at 0 ms; materials are drawn in collection order, so later
                            // ones cover earlier ones.
                            if (eMaterial.KeyFrames.Count > 0 && eMaterial.KeyFrames[0].StartTime == 0 && eMaterial.Visible)
                            {
                                using (Image image = eMaterial.Image)
                                {
                                    // Without a tween, the keyframe's own Bounds are used; with
                                    // one, the tween's start frame gives the rectangle, and the
                                    // image is scaled into it.
                                    if (eMaterial.KeyFrames[0].TweenAnimation == null)
                                    {
                                        g.DrawImage(image, eMaterial.KeyFrames[0].Bounds);
                                    }
                                    else
                                    {
                                        g.DrawImage(image, eMaterial.KeyFrames[0].TweenAnimation.StartTweenFrame.Bounds);
                                    }
                                }
                            }
                        }
                    }

                    // The caller owns the returned bitmap and must dispose it.
                    return bitmap;
                }
                catch
                {
                    // Any failure while loading or drawing yields null instead of a partly drawn
                    // bitmap.
                    return null;
                }
            }
        }
        /// <summary>
        /// 音频
        /// </summary>
        public BackgroundMusic BackgroundMusic 
        {
            get
            {
                // May be null, since scenes get no default music, unlike EProject.BackgroundMusic;
                // callers check before use, as EProject does.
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
        /// <summary>
        /// 进入效果
        /// </summary>
        public EChangeSenceEffect EChangeSenceEffect
        {
            get
            {
                return eChangeSenceEffect;
            }
            set
            {
                if (eChangeSenceEffect != value)
                {
                    eChangeSenceEffect = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        public Int32 Width
        {
            // Width and Height are plain auto-properties without change notification;
            // EProject.Resolution writes them for every scene.
            get;
            set;
        }
        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get;
            set;
        }
        /// <summary>
        /// 获取场景大小
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }
        }
        /// <summary>
        /// 获取场景边框
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // Rectangle anchored at the origin with the scene size, used as the draw target
                // for the background in Thumbnail.
                return new Rectangle(new Point(0, 0), Size);
            }
        }
        #endregion
        #endregion
        #region=======构造器=======
        /// <summary>
        /// 构造器
        /// </summary>
        public ESence()
        {
            // Creates the material collection with this scene as owner; backgroundMusic and
            // eChangeSenceEffect start as null.
            materials = new EMaterialCollection(this);
        }
        #endregion
        /// <summary>
        /// 将图片从工程目录复制到临时目录
        /// </summary>
        public void ProjectMovetoTemp()
        {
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
        /// 从临时目录重新载入
        /// </summary>
        internal void LoadFromTemp()
        {
            if (File.Exists(ImagePath))
            {
                // Registers the temp background image with Global.SenceManagement only when the
                // file exists.
                Global.SenceManagement.ImageInfos.Load(ImagePath);
            }
        }
        #region=======类=======
        /// <summary>
        /// 图元集合
        /// </summary>
        [Serializable]
        public class EMaterialCollection : ItemCollection<ESence, EMaterial>
        {
            #region=======构造器=======
            /// <summary>
            /// 构造器
            /// </summary>
            public EMaterialCollection(ESence owner)
                : base(owner)
            {
            }
            #endregion
            #region=======公共方法=======
            /// <summary>
            /// 将对象追加到集合尾部
            /// </summary>
            /// <param name="item">对象</param>
            public override int Add(EMaterial item)
            {
                // ZIndex is set to the current count, the index the new item will take: a scene
                // with 4 materials gives the new one 4.
                item.ZIndex = owner.Materials.Count;
                // The back-reference is set before the add, so the material can reach its scene,
                // and its FPS, as soon as it is in the list.
                item.Sence = owner;
                int index = base.Add(item);
                Global.OnProjectChanged();
                return index;
            }

            public override void Remove(EMaterial value)
            {
                base.Remove(value);
                // Remaining materials are renumbered 0..Count-1: removing the first of 0,1,2
                // leaves the other two as 0 and 1.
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
            public override void Insert(int index, EMaterial value)
            {
                // Sets the owner, inserts, then renumbers every item, because insertion shifts all
                // later positions.
                value.Sence = owner;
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
