using System;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Mireto.DP.PSCore.Attributes
{
    /// <summary>
    /// Represents a localized display name attribute for member or event.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method |
        AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
    public class DisplayNameLocalizedAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayNameLocalizedAttribute"/> class.
        /// </summary>
        /// <param name="resourceManagerProvider">The type that has the resource 
        /// manager and supports specific language;</param>
        /// <param name="resourceKey">The lookup key for data resource.</param>
        public DisplayNameLocalizedAttribute(Type resourceManagerProvider, string resourceKey) :
            base(LookupResource(resourceManagerProvider, resourceKey))
        {
        }

        /// <summary>
        /// Runs inside the base constructor call. It takes the first non-public static
        /// ResourceManager property of the provider type, which is how generated resource classes
        /// expose theirs.
        /// </summary>
        private static string LookupResource(Type resourceManagerProvider, string resourceKey)
        {
            foreach (PropertyInfo staticProperty in resourceManagerProvider.GetProperties(
                BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (staticProperty.PropertyType == typeof(ResourceManager))
                {
                    ResourceManager resourceManager = (ResourceManager)
                        staticProperty.GetValue(null, null);
                    // ResourceManager.GetString returns null for an unknown key, which then
                    // becomes the display name.
                    return resourceManager.GetString(resourceKey);
                }
            }
            // With no such property, the key itself is shown as the display name.
            return resourceKey;
        }

    } // DisplayNameLocalizedAttribute class
}
