using System;
using System.ComponentModel;

namespace Mireto.DP.PSCore
{
    /// <summary>
    /// Settings of the processing parameters screen (the project dialog shown before a run).
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PPSSettings : ICloneable
    {
        public PPSSettings()
        {
            Changeable = new ChangeableInPPS();
        }

        /// <summary>Whether the screen is shown before the project runs.</summary>
        [DisplayName("Display before run")]
        public bool Display { get; set; }

        /// <summary>Which values the user may change in the screen.</summary>
        [DisplayName("Changeable in screen")]
        public ChangeableInPPS Changeable { get; set; }

        public object Clone()
        {
            return new PPSSettings { Display = Display, Changeable = (ChangeableInPPS) Changeable.Clone() };
        }
    }
}
