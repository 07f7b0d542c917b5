namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// The licence privileges that the core reads without knowing the IDE's licence classes.
    /// </summary>
    public interface IDpPrivileges
    {
        /// <summary>Largest input file, in bytes, that runs without asking.</summary>
        long MaxInputFileSize { get; }

        bool AdvancedCommandsEnabled { get; }

        bool BinaryCommandsEnabled { get; }

        /// <summary>The licence type's name, as the update list names the editions.</summary>
        string LicenseTypeText { get; }

        /// <summary>Key used for encrypted scripts; null when there is none.</summary>
        string KeyForScrambling { get; }
    }
}
