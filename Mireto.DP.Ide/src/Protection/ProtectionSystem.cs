using System;
using Mireto.DP.Ide.Protection.EditionControlSystem.Config;
using Mireto.DP.Ide.Protection.EditionControlSystem;
using Mireto.DP.PSCore.Exceptions;

namespace Mireto.DP.Ide.Protection
{
    /// <summary>
    /// Represents the whole protection system
    /// </summary>
    public class ProtectionSystem
    {
        /// <summary>
        /// The basic edition unlocking system
        /// </summary>
        ECS_Proc_BUS m_bus;
        /// <summary>
        /// The public access property to the unlocking system
        /// </summary>
        public ECS_Proc_BUS BasicUnlockingSystem { get { return m_bus; } }

        /// <summary>
        /// The free edition unlocking system
        /// </summary>
        ECS_Proc_FUS m_fus;
        /// <summary>
        /// The public access property to the free system
        /// </summary>
        public ECS_Proc_FUS FreeUnlockingSystem { get { return m_fus; } }

        /// <summary>
        /// The features evaluation system
        /// </summary>
        ECS_Proc_FES m_fes;
        /// <summary>
        /// The public access property to the features system
        /// </summary>
        public ECS_Proc_FES FeaturesEveluationSystem { get { return m_fes; } }
     
        /// <summary>
        /// Protectin class constructor. Here all gets started
        /// </summary>
        private ProtectionSystem() { Initialize(); }

        /// <summary>
        /// System initialization
        /// </summary>
        private void Initialize()
        {
            ProtectionConfig pc;
            try
            {
                pc = ProtectionConfig.LoadOrNew();
            }
            catch (UnauthorizedAccessException)
            {
                // Only access-denied errors become a CommException; any other failure from
                // LoadOrNew passes up unchanged.
                throw new CommException();
            }

            // All three systems receive the same config object, so they read shared settings.
            m_fes = new ECS_Proc_FES(pc);
            m_bus = new ECS_Proc_BUS(pc);
            m_fus = new ECS_Proc_FUS(pc);
        }

        /// <summary>
        /// The private protection instance
        /// </summary>
        private static readonly ProtectionSystem m_instance;

        /// <summary>
        /// Access to the single protection system instance
        /// </summary>
        public static ProtectionSystem Instance { get { return m_instance; } }

        /// <summary>
        /// Runs once, on first use of the type. If Initialize throws, the runtime wraps the error
        /// in a TypeInitializationException and every later access to Instance rethrows it for the
        /// rest of the process.
        /// </summary>
        static ProtectionSystem() { m_instance = new ProtectionSystem(); }         
    }
}
