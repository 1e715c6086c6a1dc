/*
 * A generic persistence base whose self-referencing constraint lets the static loaders return the
 * derived type T. It saves and loads the whole object graph as a binary file at a given path. It
 * reads T from an XML file named after T in the program folder, falling back to a new T when that
 * file is missing. It also writes T's public properties as text under a current-user registry key
 * named after T.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace ObjectPersistenceLib
{
    /// <summary>
    /// 对象持久化基类
    /// 保存为二进制文件、读取XML配置文件、保存到注册表
    /// </summary>
    [Serializable]
    public class ObjectPersistence<T> where T : ObjectPersistence<T>, new()
    {
        #region=======公共方法=======
        /// <summary>
        /// 将对象保存为二进制文件
        /// </summary>
        /// <param name="path">文件路径</param>
        public void SaveAsBinary(string path)
        {
            // FileMode.Create overwrites any existing file. The whole derived object is
            // serialized, so every field it reaches must be serializable.
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, this);
            }
        }
        /// <summary>
        /// 从二进制文件读取对象
        /// </summary>
        /// <param name="path">文件路径</param>
        public static T LoadFromBinary(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // The cast throws InvalidCastException if the file holds some other type.
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
        /// <summary>
        /// 从程序目录下以类型命名的XML文件读取对象
        /// 文件不存在时返回新的默认对象
        /// </summary>
        public static T LoadFromXML()
        {
            // For example, type MMtoolsConfig reads StartupPath\MMtoolsConfig.xml, which is the
            // file SettingsTests writes.
            string path = Application.StartupPath + "\\" + typeof(T).Name + ".xml";
            if (!File.Exists(path))
            {
                // A missing file yields a default object through the parameterless constructor
                // that the new() constraint guarantees.
                return new T();
            }
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
        /// <summary>
        /// 将对象的公共属性保存到当前用户注册表Software下以类型命名的项
        /// </summary>
        public void SaveAsRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + typeof(T).Name))
            {
                // Properties come from typeof(T), not the runtime type. A null value is skipped,
                // so any value stored earlier under that name stays in the registry. Every other
                // value is stored as its ToString text.
                foreach (var property in typeof(T).GetProperties())
                {
                    object value = property.GetValue(this, null);
                    if (value != null)
                    {
                        key.SetValue(property.Name, value.ToString());
                    }
                }
            }
        }
        #endregion
    }
}
