using Mireto.DP.PSCore.Common;

namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// A class whose instances are kept in an XML file through an <see cref="InstanceSaver{T}"/>.
    /// </summary>
    public interface IInstanceSaver<T>
        where T : class, IInstanceSaver<T>, new()
    {
        InstanceSaver<T> InstanceSaver { get; }
    }
}
