/*
 * Holds a license key as five fixed-width text fields plus a free-length LIC tail, and converts it
 * to and from a dashed text form. Each fixed field's setter left-pads with spaces and then
 * truncates to its width. Once all five fields are set, UserShowingVLK is always 30 characters: 8,
 * 2, 5, 6 and 5, joined by four dashes. ToString appends a dash, LIC and a trailing '\0'. Parse
 * reads the fields back at fixed offsets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Mireto.DP.PSCore;

namespace Mireto.DP.Ide.Protection
{
    public class VisibleLicenseKey
    {
        private string m_CID;
        public String CID
        {
            get { return m_CID; }
            // PadLeft followed by Substring keeps exactly 8 characters: "123" becomes five spaces
            // plus "123", and "123456789" becomes "12345678".
            set { m_CID = value.PadLeft(8).Substring(0, 8); }
        }

        private string m_DID;
        public String DID
        {
            get { return m_DID; }
            set { m_DID = value.PadLeft(2).Substring(0, 2); }
        }

        private string m_LID;
        public String LID
        {
            get { return m_LID; }
            set { m_LID = value.PadLeft(5).Substring(0,5); }
        }

        private string m_DIL;
        public String DIL
        {
            get { return m_DIL; }
            set { m_DIL = value.PadLeft(6).Substring(0,6); }
        }

        private string m_FSET;
        public String FSET
        {
            get { return m_FSET; }
            set { m_FSET = value.PadLeft(5).Substring(0,5); }
        }

        private string m_LIC;
        public String LIC
        {
            get { return m_LIC; }
            set { m_LIC = value; }
        }

        [Bindable(false)]
        public String UserShowingVLK
        {
            get { return String.Format("{0}-{1}-{2}-{3}-{4}", CID, DID, LID, DIL, FSET); }
        }

        public VisibleLicenseKey()
        {
            DID = "00";
            LID = "00001";
            // Issue date as yyMMdd, six characters to match DIL's width. CID and LIC are left
            // null.
            DIL = DateTime.Now.ToString("yyMMdd");
            FSET = "00001";
        }

        public override string ToString()
        {
            return String.Format("{0}-{1}\0", UserShowingVLK, LIC);
        }

        public static VisibleLicenseKey Parse(string s)
        {
            if (s == null)
                throw new ArgumentNullException("s");
            IList<string> props;
            try
            {
                // Offsets follow the 30-character layout: characters 8, 11, 17, 24 and 30 are
                // separators and are skipped without being checked. LIC is everything after offset
                // 30, so text produced by ToString keeps its trailing '\0', and a 30-character
                // input gives an empty LIC.
                props = new List<string>(6) {s.Substring(0, 8),
                                             s.Substring(9, 2),
                                             s.Substring(12, 5),
                                             s.Substring(18, 6),
                                             s.Substring(25, 5),
                                             s.Length > 30 ? s.Substring(31) : string.Empty
                                             };
            }
            catch
            {
                // Any Substring failure, such as input shorter than 30 characters, becomes a
                // FormatException.
                throw new FormatException("s is not in the correct format");
            }
            var returnVal = new VisibleLicenseKey { CID = props[0],
                                                    DID = props[1],
                                                    LID = props[2],
                                                    DIL = props[3],
                                                    FSET = props[4],
                                                    LIC = props[5]
                                                    };
            return returnVal;
        }

        public static bool TryParse(string s, out VisibleLicenseKey key)
        {
            try
            {
                key = Parse(s);
            }
            catch(ArgumentNullException)
            {
                // On failure key is a default instance, not null.
                key = new VisibleLicenseKey();
                return false;
            }
            catch(FormatException)
            {
                key = new VisibleLicenseKey();
                return false;
            }
            return true;
        }
    }
}
