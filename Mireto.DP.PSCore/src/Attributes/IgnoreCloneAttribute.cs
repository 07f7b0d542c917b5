using System;

namespace Mireto.DP.PSCore.Attributes
{
    /// <summary>
    /// Represents an attribute used to ignore members 
    /// when ICloneable interface is implemented.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
    public class IgnoreCloneAttribute : Attribute
    {
    } // IgnoreCloneAttribute class
}
