namespace Welririx.Billing
{
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Read-only page of one bill, opened by BillInfoViewerApplet.
	/// </summary>
	public class BillInfoViewerPage : Page
	{
		protected EditBox ebBillKey;
		protected EditBox ebAccount;
		protected EditBox ebBillDate;
		protected EditBox ebAmount;
		protected Button btnClose;
	}

	/// <summary>
	/// Read-only page of one line item, opened by ManageLineItemInfoviewerApplet.
	/// </summary>
	public class ManageLineItemInfoviewerPage : Page
	{
		protected EditBox ebLineItemKey;
		protected EditBox ebBillKey;
		protected EditBox ebLineItemCode;
		protected EditBox ebDescription;
		protected EditBox ebType;
		protected EditBox ebService;
		protected EditBox ebAmount;
		protected EditBox ebPaid;
		protected EditBox ebDisputed;
		protected Button btnClose;
	}

	/// <summary>
	/// Read-only page of one payment, opened by PaymentInfoviewerApplet.
	/// </summary>
	public class PaymentInfoviewerPage : Page
	{
		protected EditBox ebPaymentKey;
		protected EditBox ebBillKey;
		protected EditBox ebPaymentDate;
		protected EditBox ebAmount;
		protected Button btnClose;
	}
}
