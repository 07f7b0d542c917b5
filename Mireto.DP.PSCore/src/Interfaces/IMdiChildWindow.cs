namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// Marks a window that can be shown inside the main window's MDI workspace.
    /// </summary>
    public interface IMdiChildWindow
    {
    }
}
