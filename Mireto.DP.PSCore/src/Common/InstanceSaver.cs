using System;
using System.IO;
using System.Xml.Serialization;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.PSCore.Common
{
    /// <summary>
    /// Keeps one instance of <typeparamref name="T"/> in an XML file through
    /// <see cref="XmlSerializer"/>.
    /// </summary>
    public class InstanceSaver<T>
        where T : class, IInstanceSaver<T>, new()
    {
        private readonly T m_instance;

        /// <summary>
        /// Raised after an instance has been read from a file; the sender is that instance.
        /// </summary>
        public static event EventHandler Deserialized;

        public InstanceSaver(T instance)
            : this(instance, null)
        {
        }

        public InstanceSaver(T instance, string fileName)
        {
            m_instance = instance;
            FileName = fileName;
        }

        /// <summary>The file the instance is saved to.</summary>
        public string FileName { get; set; }

        /// <summary>
        /// Writes the instance to <see cref="FileName"/>. An existing file is overwritten in
        /// place, so it keeps its own access rights.
        /// </summary>
        public void Save()
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new FileStream(FileName, FileMode.OpenOrCreate, FileAccess.Write))
            {
                stream.SetLength(0);
                serializer.Serialize(stream, m_instance);
            }
        }

        /// <summary>
        /// Reads an instance from the file; it is then saved back to the same file.
        /// Throws when the file is missing or cannot be read.
        /// </summary>
        public static T Load(string fileName)
        {
            T instance;
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                instance = (T) serializer.Deserialize(stream);
            }
            instance.InstanceSaver.FileName = fileName;
            if (Deserialized != null)
            {
                Deserialized(instance, EventArgs.Empty);
            }
            return instance;
        }

        /// <summary>
        /// Reads an instance from the file, or makes a new one, bound to that file, when the
        /// file is missing or cannot be read.
        /// </summary>
        public static T LoadOrNew(string fileName)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    return Load(fileName);
                }
                catch (InvalidOperationException)
                {
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            var instance = new T();
            instance.InstanceSaver.FileName = fileName;
            return instance;
        }
    }
}
