namespace Welririx.Billing
{
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Read-only page of one bill, opened by BillInfoViewerApplet.
	/// </summary>
	public class BillInfoViewerPage : Page
	{
		protected EditBox ebBillKey, ebAccount, ebBillDate, ebAmount;
		protected Button btnClose;
	}

	/// <summary>
	/// Read-only page of one line item, opened by ManageLineItemInfoviewerApplet.
	/// </summary>
	public class ManageLineItemInfoviewerPage : Page
	{
		protected EditBox ebLineItemKey, ebBillKey, ebLineItemCode, ebDescription, ebType, ebService, ebAmount, ebPaid, ebDisputed;
		protected Button btnClose;
	}

	/// <summary>
	/// Read-only page of one payment, opened by PaymentInfoviewerApplet.
	/// </summary>
	public class PaymentInfoviewerPage : Page
	{
		protected EditBox ebPaymentKey, ebBillKey, ebPaymentDate, ebAmount;
		protected Button btnClose;
	}
}
