namespace Mireto.DP.Controls.Enums
{
    /// <summary>
    /// Define type of tree node.
    /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// Default value (0).
        /// </summary>
        Default = 0,
        /// <summary>
        /// Element of type a Solution.
        /// </summary>
        Solution = 1,
        /// <summary>
        /// Element of type a Project
        /// </summary>
        Project = 2,
        /// <summary>
        /// Element of type a File.
        /// </summary>
        File = 3,
        /// <summary>
        /// CheckBox element
        /// </summary>
        Check = 4,
        /// <summary>
        /// Element of type a Default, only folder.
        /// </summary>
        DefaultFolder = 5,
        /// <summary>
        /// Element of type a Scripts, only folder.
        /// </summary>
        ScriptFolder = 6,
        /// <summary>
        /// Element of type a Log, only folder.
        /// </summary>
        LogFolder = 7,
        /// <summary>
        /// Element of type a Input, only folder.
        /// </summary>
        InputFolder = 8,
        /// <summary>
        /// Element of type a Output, only folder.
        /// </summary>
        OutputFolder = 9,
        /// <summary>
        /// Element of type a Help, only folder.
        /// </summary>
        HelpFolder = 10,
        /// <summary>
        /// Element of type a Support, only folder.
        /// </summary>
        SupportFolder = 11,
        /// <summary>
        /// Element of type a Paths, only folder.
        /// </summary>
        PathsFolder = 12
    }
}
