/*
 * Describes one frame of a tween animation: position, size, opacity and a frame offset kept in
 * ZIndex, with every effective change reported through Global.OnProjectChanged. Location, Size and
 * Bounds are recomputed from X, Y, Width and Height on each read. TimePoint converts between the
 * frame offset and an absolute time in milliseconds, using the owning keyframe's StartTime and the
 * scene's FPS, reached through the TweenAnimation, KeyFrame, Material and Sence chain.
 */
using System;

namespace GlobalPublic
{
    /// <summary>
    /// 补间帧
    /// 是对图元进行补间动画的关键帧
    /// </summary>
    [Serializable]
    public class ETweenFrame
    {
        #region=======私有字段=======
        /// <summary>
        /// 显示程度
        /// 如果补间动画中此图元处于本层，则此属性失效
        /// </summary>
        private int zIndex;
        /// <summary>
        /// 坐标
        /// </summary>
        private int x;
        /// <summary>
        /// 坐标
        /// </summary>
        private int y;
        /// <summary>
        /// 宽度
        /// </summary>
        private int width;
        /// <summary>
        /// 高度
        /// </summary>
        private int height;
        /// <summary>
        /// 不透明度
        /// 正常值为255
        /// </summary>
        private int opacity = 255;
        /// <summary>
        /// 补间动画
        /// </summary>
        private ETweenAnimation tweenAnimation;
        #endregion
        #region=======属性=======
        #region=======公共属性=======
        /// <summary>
        /// 显示程度
        /// 如果补间动画中此图元处于本层，则此属性失效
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
                    // ZIndex works here as the frame's offset in frames from the keyframe start,
                    // as TimePoint's arithmetic shows.
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// X坐标
        /// </summary>
        public int X
        {
            get
            {
                return x;
            }
            set
            {
                if (x != value)
                {
                    x = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// Y坐标
        /// </summary>
        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                if (y != value)
                {
                    y = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                if (width != value)
                {
                    width = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                if (height != value)
                {
                    height = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 不透明度
        /// 0为完全透明,255为正常显示
        /// </summary>
        public int Opacity
        {
            get
            {
                return opacity;
            }
            set
            {
                // No range check: values outside 0..255 are stored as given.
                if (opacity != value)
                {
                    opacity = value;
                    Global.OnProjectChanged();
                }
            }
        }
        /// <summary>
        /// 坐标
        /// </summary>
        public System.Drawing.Point Location
        {
            get
            {
                return new System.Drawing.Point(X, Y);
            }
        }
        /// <summary>
        /// 大小
        /// </summary>
        public System.Drawing.Size Size
        {
            get
            {
                return new System.Drawing.Size(Width, Height);
            }
        }
        /// <summary>
        /// 边框
        /// </summary>
        public System.Drawing.Rectangle Bounds
        {
            get
            {
                // ESence.Thumbnail uses this as the draw rectangle for a tween's start frame.
                return new System.Drawing.Rectangle(Location, Size);
            }
        }
        /// <summary>
        /// 补间帧的时间点
        /// </summary>
        public virtual int TimePoint
        {
            get
            {
                // Integer math in milliseconds: with StartTime 2000, ZIndex 5 and FPS 25,
                // 5*1000/25 = 200, so the frame sits at 2200. This needs the TweenAnimation,
                // KeyFrame, Material and Sence chain to be set and Sence.FPS to be non-zero.
                return TweenAnimation.KeyFrame.StartTime + ZIndex * 1000 / TweenAnimation.KeyFrame.Material.Sence.FPS;
            }
            set
            {
                // Inverse of the getter, with truncating division: 2210 gives (210*25)/1000 = 5,
                // which reads back as 2200; a time of 1950 gives -1250/1000 = -1.
                ZIndex = (value - TweenAnimation.KeyFrame.StartTime) * TweenAnimation.KeyFrame.Material.Sence.FPS / 1000;
            }
        }
        /// <summary>
        /// 补间动画
        /// </summary>
        public ETweenAnimation TweenAnimation
        {
            get
            {
                return tweenAnimation;
            }
            set
            {
                if (tweenAnimation != value)
                {
                    // Links the frame to its animation; TimePoint cannot be used until this is
                    // set.
                    tweenAnimation = value;
                    Global.OnProjectChanged();
                }
            }
        }
        #endregion
        #endregion
    }
}
