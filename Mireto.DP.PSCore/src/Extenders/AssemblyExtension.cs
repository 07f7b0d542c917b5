using System;
using System.Reflection;

namespace Mireto.DP.PSCore.Extenders
{
    public static class AssemblyExtension
    {
        /// <summary>
        /// Returns the assembly's attribute of type <typeparamref name="T"/>, or null when the
        /// assembly does not carry one.
        /// </summary>
        public static T GetAttribute<T>(this Assembly assembly)
            where T : Attribute
        {
            return (T) Attribute.GetCustomAttribute(assembly, typeof(T));
        }
    }
}
