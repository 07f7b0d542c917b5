using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Mireto.DP.PSCore.Common.EventArguments
{
    /// <summary>
    /// Raised while a form saves its layout; handlers add their own elements, which are stored
    /// under the form's element of the workspace file.
    /// </summary>
    public class SavingParametersEventArgs : EventArgs
    {
        public SavingParametersEventArgs()
        {
            Elements = new List<XElement>();
        }

        public IList<XElement> Elements { get; private set; }
    }
}
