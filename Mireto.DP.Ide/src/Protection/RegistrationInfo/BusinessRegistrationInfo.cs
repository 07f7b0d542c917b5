/*
 * Registration record for the business edition. It collects the buyer's name, company and postal
 * address, and presets the product description from resources and a purchase price of 1500.
 */
namespace Mireto.DP.Ide.Protection.RegistrationInfo
{
    public class BusinessRegistrationInfo : BaseRegistrationInfo
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CompanyName { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZipPostal { get; set; }

        public BusinessRegistrationInfo()
        {
            ProductDescr = ProtectionResources.DP_for_Business_Edition;
            PricePurchased = 1500;
        }
    }
}
