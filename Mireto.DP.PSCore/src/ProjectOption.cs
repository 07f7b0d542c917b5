using System;
using System.Xml.Serialization;

namespace Mireto.DP.PSCore
{
    /// <summary>
    /// The value a project keeps for one of the script options X, Y or Z.
    /// </summary>
    [Serializable]
    public class ProjectOption
    {
        [XmlText]
        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
