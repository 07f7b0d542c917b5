/*
 * Opening sets Engine.OutCSVFirst, optionally calls Engine.LogMsgInit, and sets the CSV separator
 * to a comma. Closing calls Engine.LogMsgDone.
 */
#define TRACER

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
     public class EnginePlus
    {
        public const string Version = "1.10.00";

        public static void OpenEnginePlus()
        {
            // The parameterless overload always opens the log message file.
            OpenEnginePlus(true);
        }

        public static void OpenEnginePlus(bool open_logmsgfile)
        {
			Engine.OutCSVFirst = true;

            if (open_logmsgfile)
            {
	            Engine.LogMsgInit();
            }
            Engine.OutCSVSepChar = ",";
		}

		public static void CloseEnginePlus()
		{
			Engine.LogMsgDone();
		}

		public EnginePlus()
		{
		}
	}
}
