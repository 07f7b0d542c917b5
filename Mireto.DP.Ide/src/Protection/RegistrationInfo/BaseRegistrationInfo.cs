/*
 * Abstract holder for registration request data; the constructor sets a fixed email subject and a
 * zero trial price. Derived types alone can set EmailSubject and ProductDescr.
 */
namespace Mireto.DP.Ide.Protection.RegistrationInfo
	{
	public abstract class BaseRegistrationInfo
		{
	    public string Email { get; set; }
	    public string EmailSubject { get; protected set; }

	    public string ProductCode { get; set; }
	    public string ProductDescr { get; protected set; }

	    public double PriceTrial { get; set; }
	    public double PricePurchased { get; set; }
		public string SerialNumber { get; set; }

	    protected BaseRegistrationInfo()
		{
		    EmailSubject = "Registration Request";
		    PriceTrial = 0.0;
		}
		}
	}
