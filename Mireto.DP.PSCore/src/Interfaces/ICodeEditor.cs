namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// Marks a code editor window.
    /// </summary>
    public interface ICodeEditor
    {
    }
}
