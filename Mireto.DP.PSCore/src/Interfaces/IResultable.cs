namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// A dialog that hands back what the user chose.
    /// </summary>
    public interface IResultable<T>
    {
        T GetResult();
    }
}
