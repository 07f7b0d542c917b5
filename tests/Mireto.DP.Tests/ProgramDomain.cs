using System;
using System.Reflection;
using System.Resources;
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
            {
                s_domain = AppDomain.CreateDomain("Program", null, AppDomain.CurrentDomain.SetupInformation);
                s_domain.ExecuteAssembly(typeof(ProgramDomain).Assembly.Location);
            }
            s_domain.SetData(ERROR, null);
            s_domain.DoCallBack(new Body(body).Invoke);
            var error = (string)s_domain.GetData(ERROR);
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
                try
                {
                    m_body();
                }
                catch (Exception e)
                {
                    AppDomain.CurrentDomain.SetData(ERROR, e.ToString());
                }
            }
        }
    }
}
