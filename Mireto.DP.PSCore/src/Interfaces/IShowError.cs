namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// Marks a class that reports errors through the ShowError extension methods of
    /// <see cref="Mireto.DP.PSCore.Extenders.ShowErrorExtention"/>.
    /// </summary>
    public interface IShowError
    {
    }
}
