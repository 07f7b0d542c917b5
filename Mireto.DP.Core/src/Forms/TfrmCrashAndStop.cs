/*
 * Shows a fixed dialog describing the engine's current error. On load, FormShow fills the labels
 * from the Engine.EngineErrors entry selected by Engine.EngineError, the current script line and
 * CrashAndStop.CrashMsg, and restores the saved window placement; the placement is saved again on
 * close. If any MessageRaised subscriber exists, a dot-aligned text report is built from the
 * labels and raised together with the script line, file and HighlightLinesArgs.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.Core.Localization;
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Core.Forms
{
    public partial class TfrmCrashAndStop : BaseCommonForm
    {
        /// <summary>
        /// Static, so subscribers receive reports from every instance; add and remove lock on the
        /// type so concurrent subscriptions don't overwrite each other.
        /// </summary>
        private static EventHandler<CrashAndStopEventArgs> form_MessageRaised;

        /// <summary>
        /// Passed along with MessageRaised on the next FormShow, then reset to null.
        /// </summary>
        public HighlightLinesEventArgs HighlightLinesArgs;
        public static event EventHandler<CrashAndStopEventArgs> MessageRaised
        {
            add
            {
                lock (typeof (TfrmCrashAndStop))
                {
                    form_MessageRaised = (EventHandler<CrashAndStopEventArgs>) Delegate.Combine(form_MessageRaised, value);
                }
            }
            remove
            {
                lock (typeof (TfrmCrashAndStop))
                {
                    form_MessageRaised = (EventHandler<CrashAndStopEventArgs>) Delegate.Remove(form_MessageRaised, value);
                }
            }
        }

        public TfrmCrashAndStop()
        {
            InitializeComponent();
        }

        public void FormShow(object sender)
        {
            Text = String.Format(CrashAndStopRes.FormCaption, Engine.EngineInfo.ParsingProject);
            Always.GetINIWindow(this);
            // Engine.EngineError is cast to int and used as the table index.
            TEngineErrorInfo errorInfo = Engine.EngineErrors[(int) Engine.EngineError];
            lblErrorCategory.Text = errorInfo.Category;
            lblErrorDescription.Text = errorInfo.Description;
            lblErrorCode.Text = errorInfo.ErrorLevel.ToString();
            lblStep.Text = String.Format(CrashAndStopRes.Step_Script_Line_Descr, Script.ScrLineNum);
            // Each NUL character becomes a space before it is displayed and included in the
            // report.
            memMsg.Text = CrashAndStop.CrashMsg.Replace('\0', ' ');
            if (form_MessageRaised != null)
            {
                StringBuilder errorMessage = new StringBuilder();
                // Captions are padded with dots to 21 characters plus a space, so values line up;
                // e.g. "Code " (5 characters) gets 16 dots, while a caption of 21 or more
                // characters gets none.
                errorMessage.Append((Label2.Text + " ").PadRight(21, '.') + " ");
                errorMessage.AppendLine(lblErrorCategory.Text);
                errorMessage.Append((String.Format(CrashAndStopRes.Error_Log, Label4.Text)).PadRight(21, '.') + " ");
                errorMessage.AppendLine(lblErrorDescription.Text);
                errorMessage.Append((Label3.Text + " ").PadRight(21, '.') + " ");
                errorMessage.AppendLine(lblErrorCode.Text);
                errorMessage.Append((Label5.Text + " ").PadRight(21, '.') + " ");
                errorMessage.AppendLine(lblStep.Text);
                errorMessage.Append(CrashAndStopRes.Error_Message_Log.PadRight(21, '.') + " ");
                errorMessage.AppendLine(memMsg.Text);
                form_MessageRaised(this, new CrashAndStopEventArgs(new DebuggerEventArgs((new TScriptLine {LineNumber= Script.ScrLineNum}), Script.ActualSFN), new MessageEventArgs(errorMessage.ToString()), HighlightLinesArgs
                    ));
            }
            // Cleared so highlight data from this report isn't sent again with a later one.
            HighlightLinesArgs = null;
        }

        public void FormClose(object sender, EventArgs _e1)
        {
            Always.PutINIWindow(this);
        }

        public void btnOKClick(object sender, EventArgs _e1)
        {
            DialogResult = DialogResult.OK;
        }

        private void TfrmCrashAndStop_Load(object sender, EventArgs e)
        {
            // Fills the dialog before it first appears; the sender is not used.
            FormShow(null);
            Activate();
        }
    }
}
