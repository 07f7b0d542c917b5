namespace Mireto.DP.PSCore
{
    /// <summary>
    /// Whether a file box browses with an open or a save dialog.
    /// </summary>
    public enum FileDialogMode
    {
        Open,
        Save
    }
}
