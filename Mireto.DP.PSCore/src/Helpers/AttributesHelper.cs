/*
 * Extension method that resolves a member's display text from DisplayNameAttribute, falling back
 * to the member's own name.
 */
using System.Reflection;
using System.ComponentModel;

namespace Mireto.DP.PSCore.Helpers
{
    public static class AttributesHelper
    {
        public static string GetDisplayName(this MemberInfo fi)
        {
            string _return = null;
            // A null member yields null rather than throwing.
            if (fi == null) return _return;
            //Get the DisplayNameAttribute associated w/ this member
            DisplayNameAttribute[] namesAtrr =
                (DisplayNameAttribute[])fi.GetCustomAttributes(typeof(DisplayNameAttribute), true);
            // The search includes inherited attributes, and an empty result falls back to fi.Name.
            if (namesAtrr != null && namesAtrr.Length > 0)
            {
                //Return the last instance of the attribute
                _return = namesAtrr[namesAtrr.Length - 1].DisplayName;
            }
            else _return = fi.Name;
            return _return;
        }
    }
}
