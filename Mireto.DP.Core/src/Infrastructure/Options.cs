/*
 * Copies three option settings out of the engine into Option objects and later hands them back.
 * Initialize builds each of the three properties from Engine.OptionX, OptionY or OptionZ and the
 * matching caption, enable flag and hint in Engine.EngineInfo, then returns the same instance so
 * the call can be chained. UpdateEngine must run after Initialize, since it calls into those
 * properties. It passes the engine fields and the Script.Cfg enable flags by ref, so each Option
 * can assign to them.
 */
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;

namespace Mireto.DP.Core.Infrastructure
{
    public class Options
    {
        // public globals

        public Option X { get; private set; }

        public Option Y { get; private set; }

        public Option Z { get; private set; }

        public Options Initialize()
        {
            X = new Option("OptionX", Engine.EngineInfo.CaptionX,
                           Engine.EngineInfo.EnableOptionX,
                           Engine.OptionX, Engine.EngineInfo.HintX);

            Y = new Option("OptionY", Engine.EngineInfo.CaptionY,
                           Engine.EngineInfo.EnableOptionY,
                           Engine.OptionY, Engine.EngineInfo.HintY);

            Z = new Option("OptionZ", Engine.EngineInfo.CaptionZ,
                           Engine.EngineInfo.EnableOptionZ,
                           Engine.OptionZ, Engine.EngineInfo.HintZ);

            return this;
        }

        public void UpdateEngine()
        {
            X.UpdateEngine(ref Engine.OptionX, ref Engine.EngineInfo.CaptionX,
                           ref Engine.EngineInfo.EnableOptionX,
                           ref Script.Cfg.EnableOptionX, ref Engine.EngineInfo.HintX);

            Y.UpdateEngine(ref Engine.OptionY, ref Engine.EngineInfo.CaptionY,
                           ref Engine.EngineInfo.EnableOptionY,
                           ref Script.Cfg.EnableOptionY, ref Engine.EngineInfo.HintY);

            Z.UpdateEngine(ref Engine.OptionZ, ref Engine.EngineInfo.CaptionZ,
                           ref Engine.EngineInfo.EnableOptionZ,
                           ref Script.Cfg.EnableOptionZ, ref Engine.EngineInfo.HintZ);
        }
    }
}
