/*
 * Exception carrying only a message; unlike EParse, it has no MatchRegex.
 */
using System;

namespace Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions
{
    public class EParseStop : Exception
    {
        public EParseStop(string message):base(message){}
    }
}
