/*
 * Parse error with an optional MatchRegex that HandleStop passes to crash-dialog line
 * highlighting.
 */
using System;

namespace Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions
{
    public class EParse : Exception
    {
        public EParse(string message):base(message){}

        public string MatchRegex { get; set; }
    }
}
