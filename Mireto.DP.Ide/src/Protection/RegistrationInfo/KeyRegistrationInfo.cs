/*
 * Registration record for a user who already holds a key: it carries the Key text and a fixed
 * product description.
 */
namespace Mireto.DP.Ide.Protection.RegistrationInfo
{
    public class KeyRegistrationInfo : BaseRegistrationInfo
    {
        public string Key { get; set; }

        public KeyRegistrationInfo()
        {
            ProductDescr = "Have Key";
        }
    }
}
