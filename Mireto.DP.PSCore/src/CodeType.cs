namespace Mireto.DP.PSCore
{
    /// <summary>
    /// Kind of a file: chooses the editor mode, the file filter and the node kind in the
    /// solution tree.
    /// </summary>
    public enum CodeType
    {
        Unknown,
        Code,
        Script,
        Data,
        GlobalData,
        Design,
        Output,
        OutputFile,
        LogFile,
        SupportFile,
        CsvFile,
        JavaScript,
        PerlScript,
        PowerShell,
        Pars4ScriptFile,
        ParseEngineFile,
        Project,
        ProjectFile,
        SolutionFile
    }
}
