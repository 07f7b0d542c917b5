using System;
using System.Xml.Linq;

namespace Mireto.DP.PSCore.Common.EventArguments
{
    /// <summary>
    /// Raised while a form restores its layout; <see cref="Item"/> is the form's element of the
    /// workspace file, holding the elements saved through <see cref="SavingParametersEventArgs"/>.
    /// </summary>
    public class RestoringParametersEventArgs : EventArgs
    {
        public RestoringParametersEventArgs(XElement item)
        {
            Item = item;
        }

        public XElement Item { get; private set; }
    }
}
