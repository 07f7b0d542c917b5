/*
 * Represents one parsed script line as a node that links to other lines through Prev, Next,
 * BeginLine, ElseLine and EndLine, and carries its command, parameter and comparison data. CopyTo
 * builds a new node by assigning each field from an existing one.
 */
#region using directives
using System;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
#endregion

namespace Mireto.DP.Core.Infrastructure.ScriptUnits
{
    public class TScriptLine
    {
        public TScriptLine BeginLine;
        public TParseCmd   Command;
        public TScriptLine ElseLine;
        public TScriptLine EndLine;
        public TParm       FirstParm;
        public TParm       FunctionTarget;
        public TValue      IfComparator;
        public TParm       IfComparatorOne;
        public TParm       IfComparatorTwo;
        public Boolean     IfTrue;
        public Int32       LineNumber;
        public TScriptLine Next;
        public Int32       NumParms;
        public TScriptLine Prev;
    
        /// <summary>
        /// Returns a shallow copy: the TValue and TScriptLine fields point at the same objects as
        /// the source. The copy is not spliced into the list, so its Prev and Next reach the
        /// source's neighbours, which still point at the source.
        /// </summary>
        public static TScriptLine CopyTo(TScriptLine FromObject)
        {
            // A null source gives null rather than an empty line.
            if (FromObject == null)
                return null;

            var oResult = new TScriptLine
                               {
                                    LineNumber =        FromObject.LineNumber,
                                    IfComparator =      FromObject.IfComparator,
                                    IfComparatorOne =   FromObject.IfComparatorOne,
                                    IfComparatorTwo =   FromObject.IfComparatorTwo,
                                    IfTrue =            FromObject.IfTrue,
                                    FunctionTarget =    FromObject.FunctionTarget,
                                    Command =           FromObject.Command,
                                    NumParms =          FromObject.NumParms,
                                    FirstParm =         FromObject.FirstParm,
                                    BeginLine =         FromObject.BeginLine,
                                    ElseLine =          FromObject.ElseLine,
                                    EndLine =           FromObject.EndLine,
                                    Prev =              FromObject.Prev,
                                    Next =              FromObject.Next
                    
                               };
            return oResult;
        }
    }
}
