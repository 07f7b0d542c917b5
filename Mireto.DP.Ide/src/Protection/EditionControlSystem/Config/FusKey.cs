/*
 * Keeps a key string in its XML-serialized form. Key encodes on write and decodes on read, using
 * its own shift amount and marker texts, while RawKey exposes the stored text directly. An encoded
 * value only decodes correctly with this class's constants.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace Mireto.DP.Ide.Protection.EditionControlSystem.Config
{
    [Serializable]
    public class FusKey
    {
        /// <summary>
        /// Encoding and decoding share these constants; changing them makes keys already stored
        /// decode wrongly.
        /// </summary>
        private const string BEFORE_NOISE = "*@a).$+.& ^b4e";
        private const string AFTER_NOISE = "./c55";
        private const byte AFTER_EACH_CHAR = 34;

        private string m_rawKey;

        /// <summary>
        /// RawKey is serialized as element text, while Key is derived from it on every access.
        /// </summary>
        [XmlText]
        public string RawKey
        {
            get
            {
                return m_rawKey;
            }
            set
            {
                m_rawKey = value;
            }
        }

        [XmlIgnore]
        public string Key
        {
            get { return DecryptKey(m_rawKey); }
            set { m_rawKey = EncryptKey(value); }
        }

        public FusKey()
        {
            m_rawKey = string.Empty;
        }

        /// <summary>
        /// Without the leading marker the input returns unchanged. With the leading marker but no
        /// trailing one, only the leading marker is removed. Null input throws in StartsWith and
        /// yields an empty string.
        /// </summary>
        private string DecryptKey(string key)
        {
            try
            {
                if (key.StartsWith(BEFORE_NOISE))
                {
                    key = key.Remove(0, BEFORE_NOISE.Length);
                }
                else
                {
                    return key;
                }
                if (key.EndsWith(AFTER_NOISE))
                {
                    key = key.Remove(key.Length - AFTER_NOISE.Length);
                }
                else
                {
                    return key;
                }
                var sb = new StringBuilder();
                for (int i = 0; i < key.Length; ++i)
                {
                    // Each character moves down by 34: a stored 'c' (99) decodes to 'A' (65).
                    // Unchecked char arithmetic wraps instead of throwing.
                    sb.Append((char)(key[i] - AFTER_EACH_CHAR));
                }
                key = sb.ToString();
            }
            catch
            {
                key = string.Empty;
            }
            return key;
        }

        /// <summary>
        /// Shifts each character up by 34 and wraps the result in the markers; a null key throws
        /// here uncaught.
        /// </summary>
        private string EncryptKey(string key)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in key)
            {
                sb.Append((char)(ch + AFTER_EACH_CHAR));
            }
            key = sb.ToString();
            key = key.Insert(0, BEFORE_NOISE);
            key += AFTER_NOISE;
            return key;
        }

        public override string ToString()
        {
            // Returns the stored text rather than the decoded key.
            return m_rawKey;
        }
    }
}
