using System;
using System.IO;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Forms;
using Mireto.DP.Core.Helpers;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Core.Infrastructure
{
	/// <summary>
	/// Singleton
	/// </summary>
	public class CrashAndStop
	{
		public static char AutoClose = Char.MinValue;
		public static string CrashMsg = string.Empty;
		public static string ErrorStepFull = string.Empty;
		public static string InterfaceName = "PI";
		public static string InterfaceVersion = string.Empty;
		public static string ScriptVersion = string.Empty;

		/// <summary>
		/// This variable is used to remember that only the first line of the report will be 
		/// begin with a heading (horizontal line and phrase 'Error details'), others begin 
		/// with other heading (horizontal line only). 
		/// </summary>
		private static bool first_hdg;

		public static TfrmCrashAndStop frmCrashAndStop;

		/// <summary>
		/// The first heading of a report gets no leading blank line. Every later heading gets one,
		/// which separates the sections.
		/// </summary>
		public static void HandleStop_heading(string title, TextWriter f)
		{
			if (first_hdg)
				first_hdg = false;
			else
				f.WriteLine();
			f.WriteLine(Strings.Pad("", 'L', '-', 80));
			f.WriteLine(title);
			f.WriteLine(Strings.Pad("", 'L', '-', 80));
			f.WriteLine();
		}

		public static void HandleStop_showdot(string descrip, string info, TextWriter f)
		{
			// Empty values are left out, so a section may print only its heading.
			if (info != "")
				f.WriteLine(Strings.Dotted(descrip, info));
			// show non-empty fields
		}

		/// <summary>
		/// Global subroutine to produce error messages to output file
		/// acceptable to PGM. Accepts parameters and flags used by
		/// Method: HandleStop
		/// </summary>
		/// <param name="msg">Error message to show to user if not nil</param>
		public static void HandleStop(EParse msg)
		{
			HandleStop(msg, false);
		}

		/// <summary>
		/// Calls HandleStop with parameter which creates EParse structure
		/// </summary>
		/// <param name="msg">A message for user</param>
		public static void HandleStop(string msg)
		{
			HandleStop(new EParse(msg));
		}

		/// <summary>
		/// Calls HandleStop with parameter which creates EParse structure
		/// </summary>
		/// <param name="msg">A message for user</param>
		/// <param name="crash"></param>
		public static void HandleStop(string msg, bool crash)
		{
			HandleStop(new EParse(msg), crash);
		}

		public static void ErrorFileCreation(Exception msg, TEngineError tEngineError)
		{
            // The table is indexed by the enum's numeric value. The Test field of that entry
            // decides whether the diagnostic section is written.
            TEngineErrorInfo errKnownError = Engine.EngineErrors[(int)tEngineError];
            TextWriter f;
            FileInfo fi;

		    try
		    {
                fi = new FileInfo(Always.PathOrMyDir(Engine.EngineInfo.ErrMsgFname));
		        // CreateText overwrites any earlier report at this path.
		        f = fi.CreateText();
		    }
		    catch (Exception e)
		    {
                // If the report cannot be created, the method returns with no report, and
                // HandleStop still goes on to show the message.
                Logger.Write(e);    // we cannot create a file for writing. not our problem if it is out of disk or something
                return;
            }
			using (f)
			{

				// Error Details is written only when there is a non-empty message, so a report can
				// begin with File Information.
				if (msg != null && !string.IsNullOrEmpty(msg.Message))
				{
					HandleStop_heading(string.Format("Error Details ({0} {1})", DateTime.Today, DateTime.Now), f);
					f.WriteLine(msg);
				}

				HandleStop_heading("File Information", f);

				f.WriteLine(Strings.Dotted("Input File Name", Engine.ActualIFN));
	            // A read count of "0" or "" is left out of the report.
	            if (Engine.ReadLines != "0" && Engine.ReadLines != "")
	                f.WriteLine(Strings.Dotted("Records Read", Engine.ReadLines));
                f.WriteLine(Strings.Dotted("Output File Name", Engine.ActualOFN));

                if (errKnownError.Test != TEngineError.EE_None)
                {
                    if (Engine.ScriptStepName == "") ErrorStepFull = Engine.StepName;
                    else ErrorStepFull = Engine.ErrorLineScript == 0 ? string.Format("Script {0}", Engine.ScriptStepName) : 
						string.Format("Script line {0}", Engine.ErrorLineScript);

                    HandleStop_heading("Diagnostic Description", f);
                    HandleStop_showdot("Error category", errKnownError.Category, f);
                    HandleStop_showdot("Description", errKnownError.Description, f);
                    HandleStop_showdot("Error code", errKnownError.ErrorLevel.ToString(), f);
                    HandleStop_showdot("Processing step", ErrorStepFull, f);
                    // This is always written, because "On" and "Off" are never empty.
                    HandleStop_showdot("Test mode", Engine.TestMode ? "On" : "Off", f);
                }

				HandleStop_heading("Program Information", f);
				HandleStop_showdot("Project", Engine.EngineInfo.ParsingProject, f);
				HandleStop_showdot("Serial Number", Engine.EngineInfo.PgmSerialNumber, f);
				HandleStop_showdot("Program Version", Engine.EngineInfo.ProgramVersion, f);
				HandleStop_showdot("Data Parse Engine", Engine.Version, f);
				HandleStop_showdot("Engine Extensions", EnginePlus.Version, f);
				HandleStop_showdot("Scripting Engine", ScriptVersion, f);
				HandleStop_showdot("User Interface", string.Format("{0} ({1})", InterfaceVersion, InterfaceName),
								   f);
			}
		}

		/// <summary>
		/// Global subroutine to produce error messages to output file
		/// acceptable to PGM. Accepts parameters and flags used by
		/// Method: HandleStop
		/// </summary>
		/// <param name="msg">Error message to show to user</param>
		/// <param name="crash">TRUE if this is not a graceful exit, FALSE if this reports an error</param>
		public static void HandleStop(EParse msg, bool crash)
		{
			// This sets up Strings.Dotted before the report uses it for every dotted line.
			Strings.DottedConfig(26, '.', 0);
			// Must be reset before the file is written, or the first heading of this report would
			// get a leading blank line.
			first_hdg = true;
            // The report is written before any early return, so it exists even with AutoClose 'A'
            // or a null message.
            ErrorFileCreation(msg, Engine.EngineError);
			if (AutoClose == 'A')
				return;
			if (msg == null)
				return;

			if (!crash)
				Always.Hey(msg.Message);
			else
			{
				if (Engine.EngineError == TEngineError.EE_EngineCancel)
				{
					// A cancel shows a box only when there is a message, so an empty message ends
					// silently.
					if (!string.IsNullOrEmpty(msg.Message)) Always.Hey(msg.Message); // doesn't run foreach for info messages
				}
				else
				{

					CrashMsg = msg.Message;

	                // Shows the modal crash form owned by the main form, and highlights lines in
	                // the current script file that match MatchRegex.
	                Func<BaseCommonForm, System.Windows.Forms.DialogResult> showCrashAndStop = bcform =>
	                {
		                System.Windows.Forms.DialogResult result;
		                using (frmCrashAndStop = new TfrmCrashAndStop())
		                {
							frmCrashAndStop.HighlightLinesArgs = new HighlightLinesEventArgs(msg.MatchRegex, Script.ActualSFN);
			                result = frmCrashAndStop.ShowDialog(bcform);
		                }
		                return result;
	                };

	                BaseCommonForm form = CoreMainForm.Instance;
	                // Invoke runs the dialog on the main form's thread when called from another
	                // thread. If there is no main form, the dialog opens without an owner.
	                if (form != null && form.InvokeRequired)
		                form.Invoke(new System.Windows.Forms.MethodInvoker(() => showCrashAndStop(form)));
	                else showCrashAndStop(form);
				}
			}
		}
	}
}
