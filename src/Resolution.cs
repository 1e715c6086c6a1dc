using System;

namespace CustomEntity
{
    /// <summary>
    /// 分辨率
    /// </summary>
    [Serializable]
    public class Resolution
    {
        #region=======构造器=======
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        public Resolution(int width, int height)
        {
            Width = width;
            Height = height;
        }
        #endregion
        #region=======属性=======
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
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
        #endregion
    }
}
