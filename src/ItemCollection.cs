/*
 * Generic list base for the scene, material, audio and keyframe collections: it keeps items in an
 * untyped List<T>, keeps an owner object for subclasses, and implements the non-generic IList by
 * casting object arguments with "as T" and forwarding them to virtual typed overloads. Subclasses
 * override the typed Add, Insert, Remove and Clear to set back-references, renumber ZIndex and
 * report project changes, so calls through the object overloads reach those overrides too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GlobalPublic
{
    /// <summary>
    /// 泛型集合基类
    /// </summary>
    [Serializable]
    public class ItemCollection<TOwner, T> : IList
        where T : class
    {
        /// <summary>
        /// Owner given at construction; subclasses use it to set child back-references and to read
        /// sibling counts.
        /// </summary>
        protected TOwner owner;
        /// <summary>
        /// 内部值集合
        /// </summary>
        protected IList items = new List<T>();


        #region=======构造器=======
        /// <summary>
        /// 构造器
        /// </summary>
        public ItemCollection(TOwner owner)
        {
            this.owner = owner;
        }
        #endregion
        #region=======公共方法=======
        /// <summary>
        /// 将对象追加到集合尾部
        /// </summary>
        /// <param name="value">对象</param>
        public int Add(object value)
        {
            // A value of another type becomes null through "as T", and the typed Add then rejects
            // it with ArgumentNullException.
            return Add(value as T);
        }
        /// <summary>
        /// 将对象追加到集合尾部
        /// </summary>
        /// <param name="item">对象</param>
        public virtual int Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Item Cannot Be Null");
            }

            // Duplicates are found with List<T>.Contains, which uses default equality (reference
            // equality unless T overrides Equals); a duplicate is not added, and -1 is returned
            // instead of an index.
            if (!Contains(item))
            {
                return items.Add(item);
            }
            return -1;
        }
        public virtual void Clear()
        {
            items.Clear();
        }
        /// <summary>
        /// 是否包含特定对象
        /// </summary>
        /// <param name="value">对象</param>
        public bool Contains(object value)
        {
            return Contains(value as T);
        }
        /// <summary>
        /// 是否包含特定对象
        /// </summary>
        /// <param name="value">对象</param>
        public virtual bool Contains(T value)
        {
            return items.Contains(value);
        }
        /// <summary>
        /// 特定对象在集合中的位置
        /// </summary>
        /// <param name="value">对象</param>
        public int IndexOf(object value)
        {
            return IndexOf(value as T);
        }
        /// <summary>
        /// 特定对象在集合中的位置
        /// </summary>
        /// <param name="value">对象</param>
        public virtual int IndexOf(T value)
        {
            return items.IndexOf(value);
        }
        /// <summary>
        /// 指定集合的插入位置
        /// </summary>
        /// <param name="index">位置索引,从0开始</param>
        /// <param name="value">对象</param>
        public void Insert(int index, object value)
        {
            Insert(index, value as T);
        }
        /// <summary>
        /// 指定集合的插入位置
        /// </summary>
        /// <param name="index">位置索引,从0开始</param>
        /// <param name="value">对象</param>
        public virtual void Insert(int index, T value)
        {
            // No duplicate check here, unlike Add; an index outside 0..Count makes the list throw.
            items.Insert(index, value);
        }
        /// <summary>
        /// 集合大小是否可变
        /// </summary>
        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// 集合是否只读
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// 从集合移除特定对象
        /// </summary>
        /// <param name="value">对象</param>
        public void Remove(object value)
        {
            Remove(value as T);
        }
        /// <summary>
        /// 从集合移除特定对象
        /// </summary>
        /// <param name="value">对象</param>
        public virtual void Remove(T value)
        {
            // Removing an item that is not in the list does nothing.
            items.Remove(value);
        }
        /// <summary>
        /// 从集合移除指定位置的对象
        /// </summary>
        /// <param name="index">位置索引,从0开始</param>
        public virtual void RemoveAt(int index)
        {
            // The scene, material, audio and keyframe collections do not override RemoveAt, so
            // removing by index skips their ZIndex renumbering and change notification.
            items.RemoveAt(index);
        }
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // null never matches "is T", so this non-generic setter rejects null while the
                // typed indexer accepts it.
                if (!(value is T))
                {
                    throw new ArgumentException("Value Cannot Convert To Item");
                }
                this[index] = (T)value;
            }
        }
        /// <summary>
        /// 索引器
        /// </summary>
        public virtual T this[int index]
        {
            get
            {
                return items[index] as T;
            }
            set
            {
                // Plain replacement: no ZIndex or owner is updated and no change is reported.
                items[index] = value;
            }
        }
        public void CopyTo(Array array, int index)
        {
            // Copies through a temporary T[] built with Cast<T>, so the target array must accept T
            // elements from index onward.
            items.Cast<T>().ToArray().CopyTo(array, index);
        }
        /// <summary>
        /// 集合项个数
        /// </summary>
        public virtual int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// 集合是否可以使用特定线程的方式访问
        /// </summary>
        public virtual bool IsSynchronized
        {
            get
            {
                // No member here takes a lock; SyncRoot returns this instance for callers that
                // lock around access themselves.
                return true;
            }
        }
        /// <summary>
        /// 获取同步访问集合的对象
        /// </summary>
        public virtual object SyncRoot
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// 循环访问集合
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            // Count is read once at the start, so items added during enumeration are not visited,
            // and removing items makes items[i] throw once i passes the new end.
            for (int i = 0, count = Count; i < count; i++)
            {
                yield return items[i];
            }
        }
        #endregion
    }
}
