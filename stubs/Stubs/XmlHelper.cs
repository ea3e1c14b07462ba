// Stand-in for the maker's Com.Common library: XmlHelper reads the project's XML settings files
// into objects through the Xml*Filed attributes and writes changed fields back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Com.Common
{
    public static class XmlHelper
    {
        /// <summary>
        /// Each child element of the root is one T.
        /// </summary>
        public static List<T> GetXmlInfos<T>(string path)
        {
            return Load(path).Root.Elements().Select(e => (T)Read(typeof(T), e)).ToList();
        }

        /// <summary>
        /// Each child element of the root is one object of the class it is named after: a class in
        /// T's assembly that is a T.
        /// </summary>
        public static List<T> GetXmlBusInfos<T>(string path)
        {
            var types = typeof(T).Assembly.GetTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            return Load(path).Root.Elements()
                .Select(e => (T)Read(types.First(t => t.Name == e.Name.LocalName), e)).ToList();
        }

        /// <summary>
        /// Sets the named fields of obj as attributes of the nodeName element whose ID is id, and
        /// saves the file.
        /// </summary>
        public static void UpdateXml<T>(string path, string nodeName, T obj, string id, string[] fields)
        {
            var doc = Load(path);
            var node = doc.Descendants(nodeName).First(e => (string)e.Attribute("ID") == id);
            foreach (var field in fields)
            {
                node.SetAttributeValue(field, typeof(T).GetProperty(field).GetValue(obj));
            }
            doc.Save(FullPath(path));
        }

        private static object Read(Type type, XElement element)
        {
            var obj = Activator.CreateInstance(type);
            foreach (var pi in type.GetProperties().Where(p => p.CanWrite))
            {
                if (pi.IsDefined(typeof(XmlFiledAttribute), true))
                {
                    var attr = element.Attribute(pi.Name);
                    if (attr != null)
                    {
                        pi.SetValue(obj, Convert.ChangeType(attr.Value, pi.PropertyType));
                    }
                }
                else if (pi.IsDefined(typeof(XmlListFiledAttribute), true))
                {
                    // A list the file lacks is an empty list, never null.
                    var list = (IList)Activator.CreateInstance(pi.PropertyType);
                    var itemType = pi.PropertyType.GetGenericArguments()[0];
                    var holder = element.Element(pi.Name);
                    if (holder != null)
                    {
                        foreach (var child in holder.Elements())
                        {
                            list.Add(Read(itemType, child));
                        }
                    }
                    pi.SetValue(obj, list);
                }
                else if (pi.IsDefined(typeof(XmlObjFiledAttribute), true))
                {
                    var child = element.Element(pi.Name);
                    if (child != null)
                    {
                        pi.SetValue(obj, Read(pi.PropertyType, child));
                    }
                }
            }
            return obj;
        }

        /// <summary>
        /// Relative paths are taken from the program's folder, where the settings are copied.
        /// </summary>
        private static string FullPath(string path)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        private static XDocument Load(string path)
        {
            return XDocument.Load(FullPath(path));
        }
    }
}
