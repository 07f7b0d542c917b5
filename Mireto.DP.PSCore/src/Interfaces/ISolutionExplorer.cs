namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// Marks the view that shows the open solution's tree.
    /// </summary>
    public interface ISolutionExplorer
    {
    }
}
