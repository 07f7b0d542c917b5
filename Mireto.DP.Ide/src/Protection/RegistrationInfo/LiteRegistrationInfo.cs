/*
 * Registration record for the basic edition that presets its resource description and a purchase
 * price of 500.
 */
namespace Mireto.DP.Ide.Protection.RegistrationInfo
{
    public class LiteRegistrationInfo : BaseRegistrationInfo
    {
        public LiteRegistrationInfo()
        {
            ProductDescr = ProtectionResources.DP_Basic_Edition;
            PricePurchased = 500;
        }
    }
}
