namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// The IDE's main window as seen by the views and forms that open files or start runs in it.
    /// </summary>
    public interface IMainForm
    {
        /// <summary>Opens the file in an editor of the given kind.</summary>
        void OpenFile(string fileName, CodeType codeType);

        /// <summary>Opens the file in an editor chosen from its extension.</summary>
        void OpenFile(string fileName);

        /// <summary>Runs the open solution, with the debugger when <paramref name="debug"/> is true.</summary>
        void Run(bool debug);
    }
}
