using Mireto.DP.Core.Helpers;

namespace Mireto.DP.Core.Infrastructure
{
    /// <summary>
    /// One engine option (X, Y or Z): its caption, hint, whether the script enables it, and the
    /// value the user gives.
    /// </summary>
    public class Option
    {
        public Option(string name, string caption, bool enabled, string value, string hint)
        {
            Name = name;
            CurrentCaption = caption;
            Enabled = enabled;
            Value = value;
            Hint = hint;
        }

        public string Name { get; private set; }

        public string CurrentCaption { get; set; }

        public bool Enabled { get; set; }

        public string Value { get; set; }

        public string Hint { get; set; }

        /// <summary>
        /// Writes the option into the engine's fields and the script's $CfgEnableOption flag ("Y"/"N").
        /// </summary>
        public void UpdateEngine(ref string value, ref string caption, ref bool enabled,
                                 ref string cfgEnable, ref string hint)
        {
            value = Value;
            caption = CurrentCaption;
            enabled = Enabled;
            cfgEnable = Strings.BooleanToYN(Enabled);
            hint = Hint;
        }
    }
}
