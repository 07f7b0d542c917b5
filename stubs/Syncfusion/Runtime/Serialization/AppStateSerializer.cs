// Stand-in for Syncfusion's AppStateSerializer: named objects kept in one binary file in the user's
// application data folder (<ApplicationData>/<product>/AppState.bin), loaded on first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syncfusion.Runtime.Serialization
{
    public class AppStateSerializer
    {
        private static AppStateSerializer s_instance;
        private Dictionary<string, object> m_values;

        private AppStateSerializer(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>The file the values are kept in.</summary>
        private string FileName { get; set; }

        public static AppStateSerializer GetSingleton()
        {
            if (s_instance == null)
            {
                var assembly = Assembly.GetEntryAssembly();
                var product = assembly != null ? assembly.GetName().Name : "Syncfusion";
                // This stub keeps the store as a binary file under the user's application data
                // folder, whereas Syncfusion's AppStateSerializer keeps its state in isolated
                // storage by default.
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product);
                s_instance = new AppStateSerializer(Path.Combine(folder, "AppState.bin"));
            }
            return s_instance;
        }

        private Dictionary<string, object> Values
        {
            get
            {
                if (m_values == null)
                {
                    m_values = new Dictionary<string, object>();
                    try
                    {
                        if (File.Exists(FileName))
                            using (var stream = File.OpenRead(FileName))
                                m_values = (Dictionary<string, object>)new BinaryFormatter().Deserialize(stream);
                    }
                    catch (Exception)
                    {
                        // A damaged state file is started afresh.
                        m_values = new Dictionary<string, object>();
                    }
                }
                return m_values;
            }
        }

        public void SerializeObject(string key, object value)
        {
            SerializeObject(key, value, true);
        }

        /// <summary>Stores value under key; flush writes the file at once.</summary>
        public void SerializeObject(string key, object value, bool flush)
        {
            Values[key] = value;
            if (flush)
                PersistNow();
        }

        /// <summary>The value stored under key, or null.</summary>
        public object DeserializeObject(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// PersistNow is private here, so only SerializeObject with flush writes the file;
        /// Syncfusion's class makes PersistNow public.
        /// </summary>
        private void PersistNow()
        {
            var folder = Path.GetDirectoryName(FileName);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            using (var stream = File.Create(FileName))
                new BinaryFormatter().Serialize(stream, Values);
        }
    }
}
