/*
 * Holds an application-wide GUID string; GetNewGUID replaces it with a freshly generated value and
 * at once persists the object through SaveAsRegistry from the ObjectPersistence base.
 */
using System;
using ObjectPersistenceLib;

namespace GlobalPublic
{
    /// <summary>
    /// 该类用于应用程序全局GUID
    /// </summary>
    public class GlobalGUID : ObjectPersistence<GlobalGUID>
    {
        #region=======属性=======
        /// <summary>
        /// 全局GUID
        /// </summary>
        public string GUID
        {
            get;
            set;
        }
        #endregion
        #region=======公共方法=======
        /// <summary>
        /// 获取新的GUID
        /// </summary>
        public void GetNewGUID()
        {
            //获取新GUID
            this.GUID = Guid.NewGuid().ToString();
            //持久化
            this.SaveAsRegistry();
        }
        #endregion
    }
}
