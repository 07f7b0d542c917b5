/*
 * Empty attribute that can be placed on properties, fields and events.
 */
using System;

namespace Mireto.DP.PSCore.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
    public class IgnoreCompareAttribute : Attribute
    {
    }
}
