using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Attributes;
using Xunit;

[assembly: AssemblyProduct("Mireto DP Tests")]
[assembly: AssemblyCompany("Mireto")]
[assembly: AssemblyShortCompany("MiretoTests")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0.0")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mireto.DP.Tests
{
    /// <summary>
    /// The program reads its identity (company, version, language) from the entry assembly. The
    /// tests run in a domain whose entry assembly is this exe, as the program runs in one whose
    /// entry assembly is the IDE's.
    /// </summary>
    public static class ProgramDomain
    {
        private const string ERROR = "TestError";
        private static AppDomain s_domain;

        public static void Main()
        {
        }

        /// <summary>Runs body (a lambda that captures nothing) inside the program's domain.</summary>
        public static void Run(CrossAppDomainDelegate body)
        {
            if (s_domain == null)
                s_domain = NewDomain();
            Run(s_domain, body);
        }

        private static AppDomain NewDomain()
        {
            AppDomain domain = AppDomain.CreateDomain("Program", null, AppDomain.CurrentDomain.SetupInformation);
            domain.ExecuteAssembly(typeof(ProgramDomain).Assembly.Location);
            // The program tells a deployable by an exe named unlike its assembly; the test host
            // is such an exe, but not a deployable.
            domain.DoCallBack(() => ApplicationSettings.IsDeployable = false);
            return domain;
        }

        private static void Run(AppDomain domain, CrossAppDomainDelegate body)
        {
            domain.SetData(ERROR, null);
            domain.DoCallBack(new Body(body).Invoke);
            var error = (string)domain.GetData(ERROR);
            if (error != null)
                throw new Xunit.Sdk.XunitException(error);
        }

        [Serializable]
        private class Body
        {
            private readonly CrossAppDomainDelegate m_body;

            public Body(CrossAppDomainDelegate body)
            {
                m_body = body;
            }

            public void Invoke()
            {
                var watchdog = new Watchdog();
                try
                {
                    // A main window closed by an earlier test leaves a quit message behind.
                    Application.DoEvents();
                    // An earlier test's solution, saved, closes without asking.
                    SolutionFile.Instance?.Save();
                    m_body();
                }
                catch (Exception e)
                {
                    AppDomain.CurrentDomain.SetData(ERROR, e.ToString());
                }
                finally
                {
                    // An error on the program's message loop is told first: the test's own
                    // failure follows from it.
                    if (watchdog.Error != null)
                        AppDomain.CurrentDomain.SetData(ERROR, watchdog.Error.ToString());
                    watchdog.Dispose();
                    // The next test starts with no window open: a main window left alive would
                    // answer its solution events.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        form.Dispose();
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Ends a test that would wait in vain: an error on the program's message loop, or the
        /// deadline, fails the test and closes the windows (a modal one with Cancel, again and
        /// again), so that every wait for a window or a dialog ends.
        /// </summary>
        private sealed class Watchdog : IDisposable
        {
            private const int DEADLINE = 120000;
            private readonly Timer m_timer = new Timer { Interval = DEADLINE };

            public Watchdog()
            {
                Application.ThreadException += OnThreadException;
                m_timer.Tick += (sender, e) => Fail(new TimeoutException("The test did not end within " + DEADLINE / 1000 + " s; open: " +
                    string.Join(", ", Application.OpenForms.Cast<Form>().Select(form => form.GetType().Name + " '" + form.Text + "'"))));
                m_timer.Start();
            }

            public Exception Error { get; private set; }

            private void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                Fail(e.Exception);
            }

            private void Fail(Exception error)
            {
                Error = Error ?? error;
                m_timer.Interval = 500;
                List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
                Form modal = forms.LastOrDefault(form => form.Modal);
                if (modal != null)
                    modal.DialogResult = DialogResult.Cancel;
                else
                    forms.ForEach(form => form.Dispose());
            }

            public void Dispose()
            {
                Application.ThreadException -= OnThreadException;
                m_timer.Dispose();
            }
        }
    }
}
