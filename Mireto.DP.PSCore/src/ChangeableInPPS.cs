using System;
using System.ComponentModel;
using Mireto.DP.PSCore.Attributes;

namespace Mireto.DP.PSCore
{
    /// <summary>
    /// Represents params that can be changed in PPS form by user.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChangeableInPPS : ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeableInPPS"/> class.
        /// </summary>
        public ChangeableInPPS()
        {
            // Every flag starts true, matching each [DefaultValue(true)]. Keep both in step, or a
            // property grid will mark the new defaults as changed values.
            Paths = true;
            ScriptFileName = true;
            InputFileName = true;
            OutputFileName = true;
            DisplayOutput = true;
            AppendOutput = true;
            SupportFileName = true;
            LogFileName = true;
        }

        #region === ChangeableInPPS::Properties =======================

        /// <summary>Gets or sets the paths used to locate file names.</summary>
        [DefaultValue(true)]
        public bool Paths
        {
            get;
            set;
        }

        /// <summary>Gets or sets script file name.</summary>
        [DisplayNameLocalized(typeof(Localization.DisplayNameRes), "Script_File_Name")]
        [DefaultValue(true)]
        public bool ScriptFileName
        {
            get;
            set;
        }

        /// <summary>Gets or sets input file name.</summary>
        [DefaultValue(true)]
        [DisplayNameLocalized(typeof(Localization.DisplayNameRes), "Input_File_Name")]
        public bool InputFileName
        {
            get;
            set;
        }

        /// <summary>Gets or sets output file name.</summary>
        [DefaultValue(true)]
        [DisplayNameLocalized(typeof(Localization.DisplayNameRes), "Output_File_Name")]
        public bool OutputFileName
        {
            get;
            set;
        }

        /// <summary>Gets or sets display output.</summary>
        [DisplayNameLocalized(typeof(Localization.DisplayNameRes), "Display_Output")]
        [DefaultValue(true)]
        public bool DisplayOutput
        {
            get;
            set;
        }

        /// <summary>Gets or sets append output.</summary>
        [DefaultValue(true)]
        [DisplayNameLocalized(typeof(Localization.DisplayNameRes), "Append_Output")]
        public bool AppendOutput
        {
            get;
            set;
        }

        /// <summary>Gets or sets the support file name.</summary>
        [DisplayNameLocalized(typeof(Localization.DisplayNameRes), "Support_File_Name")]
        [DefaultValue(true)]
        public bool SupportFileName
        {
            get;
            set;
        }

        /// <summary>Gets or sets the log file name.</summary>
        [DefaultValue(true)]
        [DisplayNameLocalized(typeof(Localization.DisplayNameRes), "Log_File_Name")]
        public bool LogFileName
        {
            get;
            set;
        }
        #endregion === ChangeableInPPS::Properties =======================

        /// <summary>
        /// Serves as a hash function for a specific type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // bool.GetHashCode is 1 for true and 0 for false. Each shift moves earlier flags one
            // bit left, so the eight flags form an 8-bit number with Paths as the top bit; all
            // true gives 255. Reordering these lines changes every hash.
            int code = 0;
            code += Paths.GetHashCode();
            code <<= 1;
            code += ScriptFileName.GetHashCode();
            code <<= 1;
            code += InputFileName.GetHashCode();
            code <<= 1;
            code += OutputFileName.GetHashCode();
            code <<= 1;
            code += DisplayOutput.GetHashCode();
            code <<= 1;
            code += AppendOutput.GetHashCode();
            code <<= 1;
            code += SupportFileName.GetHashCode();
            code <<= 1;
            code += LogFileName.GetHashCode();
            return code;
        }

        /// <summary>
        /// Clones the current instance of the class.
        /// </summary>
        /// <returns>The clone of the current instance of the class.</returns>
        public object Clone() 
        {
            // A shallow copy is complete here because every member is a bool value.
            return MemberwiseClone();
        }

    } // ChangeableInPPS class
}
