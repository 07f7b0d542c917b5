/*
 * Describes one script command or function: its name, whether it is a function, an intro year, a
 * minimum parameter count and its command type flags. All three constructors end in the
 * five-argument one, and the Boolean form first turns its two switches into flags.
 */
using System;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
    public struct CmdSpecs
    {
        public uint IntroYear;
        public int MinParms;
        public string Name;
        readonly CommandTypeFlags m_commandTypeFlags;
        readonly bool m_isFunc;

        public CommandTypeFlags CommandTypeFlags
        {
            get { return m_commandTypeFlags; }
        }

        public bool IsFunc
        {
            get { return m_isFunc; }
        }

        /// <summary>
        /// Builds the flags by OR-ing: both true gives Advanced | Binary, and both false leaves
        /// None.
        /// </summary>
        static CommandTypeFlags ParamsToFlags(bool isAdvanced, bool isBinary)
        {
            var flags = CommandTypeFlags.None;
            if (isAdvanced) flags |= CommandTypeFlags.Advanced;
            if (isBinary) flags |= CommandTypeFlags.Binary;
            return flags;
        }

        public CmdSpecs(string name, bool isFunc, uint introYear, int minParms, CommandTypeFlags commandTypeFlags)
        {
            Name = name;
            IntroYear = introYear;
            MinParms = minParms;
            m_isFunc = isFunc;
            m_commandTypeFlags = commandTypeFlags;
        }

        /// <summary>
        /// Passes CommandTypeFlags.None, so a command built here is neither Advanced nor Binary.
        /// </summary>
        [Obsolete("Creator: AMorrow. Use CmdSpecs(string, bool, int, int, CommandTypeFlags) instead of this constructor")]
        public CmdSpecs(string name, bool isFunc, uint introYear, int minParms)
            : this(name, isFunc, introYear, minParms, CommandTypeFlags.None)
        {
        }

        public CmdSpecs(string name, bool isFunc, uint introYear, int minParms, bool isAdvanced, bool isBinary)
            : this(name, isFunc, introYear, minParms, ParamsToFlags(isAdvanced, isBinary))
        {
        }
    }
}
