using System;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.Billing
{
	/// <summary>
	/// Shows one bill, line item or payment read-only in its own page, opened with the item's key
	/// by the dispute applets; the page's Close button closes it.
	/// </summary>
	public abstract class ItemInfoViewerApplet : ChildVisualApplet
	{
		#region Constants

		private const int m_WIDTH = 500;
		private const int m_HEIGHT = 360;
		private const string m_PAGETITLE = "PageTitle";

		#endregion

		#region Internal Applet ResultCodes

		protected struct AppletResultCodes
		{
			public const long NULLComponent = 0;
		}

		#endregion

		#region Overrides

		protected override string PageUrl
		{
			get { return base.PagePath + "/" + GetType().Name.Replace("Applet", "Page") + ".aspx"; }
		}

		protected override Result InitialLoad()
		{
			Result rResult = Result.Success;

			rResult += base.InitialLoad();
			if (rResult.IsSuccess)
				rResult += LoadItem();

			return rResult;
		}

		#endregion

		#region Methods

		protected abstract Result LoadItem();

		protected Result OpenView()
		{
			Result rResult = Result.Success;

			string sPageTitle = NullDefault.StringDefault;
			rResult += Strings.LoadLocalString(ref sPageTitle, this, m_PAGETITLE);
			if (rResult.IsSuccess)
				rResult += OpenModalWindow(PageUrl, m_WIDTH, m_HEIGHT, sPageTitle);

			return rResult;
		}

		protected Result NullComponent(string p_sMethod)
		{
			return new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "NULL item object in COMPLIST in " + p_sMethod + "().");
		}

		#endregion
	}

	public class BillInfoViewerApplet : ItemInfoViewerApplet
	{
		private const string m_BILL = "Bill";
		private const string m_BILLMoniker = "Welririx.Billing.Bill";

		protected override Result SetDefaultValues()
		{
			Result rResult = Result.Success;
			rResult += base.SetDefaultValues();
			if (NewComponent(m_BILLMoniker, CurrentUser) is Bill bill)
				CompList.Add(bill, m_BILL);
			return rResult;
		}

		public Result InitView(int p_iBillKey)
		{
			Bill bill = CompList.GetByID(m_BILL) as Bill;
			if (bill == null)
				return NullComponent("InitView");
			bill.BillKey = p_iBillKey;
			return OpenView();
		}

		protected override Result LoadItem()
		{
			Bill bill = CompList.GetByID(m_BILL) as Bill;
			return bill != null ? bill.LoadByKey() : NullComponent("LoadItem");
		}
	}

	public class ManageLineItemInfoviewerApplet : ItemInfoViewerApplet
	{
		private const string m_LINEITEM = "LineItem";
		private const string m_LINEITEMMoniker = "Welririx.Billing.LineItem";

		protected override Result SetDefaultValues()
		{
			Result rResult = Result.Success;
			rResult += base.SetDefaultValues();
			if (NewComponent(m_LINEITEMMoniker, CurrentUser) is LineItem lineItem)
				CompList.Add(lineItem, m_LINEITEM);
			return rResult;
		}

		public Result InitView(long p_lLineItemKey)
		{
			LineItem lineItem = CompList.GetByID(m_LINEITEM) as LineItem;
			if (lineItem == null)
				return NullComponent("InitView");
			lineItem.LineItemKey = p_lLineItemKey;
			return OpenView();
		}

		protected override Result LoadItem()
		{
			LineItem lineItem = CompList.GetByID(m_LINEITEM) as LineItem;
			return lineItem != null ? lineItem.LoadByKey() : NullComponent("LoadItem");
		}
	}

	public class PaymentInfoviewerApplet : ItemInfoViewerApplet
	{
		private const string m_PAYMENT = "Payment";
		private const string m_PAYMENTMoniker = "Welririx.Billing.Payment";

		protected override Result SetDefaultValues()
		{
			Result rResult = Result.Success;
			rResult += base.SetDefaultValues();
			if (NewComponent(m_PAYMENTMoniker, CurrentUser) is Payment payment)
				CompList.Add(payment, m_PAYMENT);
			return rResult;
		}

		public Result InitView(int p_iPaymentKey)
		{
			Payment payment = CompList.GetByID(m_PAYMENT) as Payment;
			if (payment == null)
				return NullComponent("InitView");
			payment.PaymentKey = p_iPaymentKey;
			return OpenView();
		}

		protected override Result LoadItem()
		{
			Payment payment = CompList.GetByID(m_PAYMENT) as Payment;
			return payment != null ? payment.LoadByKey() : NullComponent("LoadItem");
		}
	}
}
