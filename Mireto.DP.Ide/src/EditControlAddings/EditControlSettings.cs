/*
 * Holds serializable editor options; the constructor switches both on by default.
 */
using System;
using System.Runtime.Serialization;

namespace Mireto.DP.Ide.EditControlAddings
{
    [Serializable]
    public class EditControlSettings
    {
        public bool TrimSpacesOnSave { get; set; }

        /// <summary>
        /// OptionalField lets older serialized settings without this field still deserialize.
        /// </summary>
        [OptionalField]
        private bool m_intellisenseEnabled;
        public bool IntellisenseEnabled
        {
            get
            {
                return m_intellisenseEnabled;
            }
            set
            {
                m_intellisenseEnabled = value;
            }
        }

        public EditControlSettings()
        {
            TrimSpacesOnSave = true;
            m_intellisenseEnabled = true;
        }
    }
}
