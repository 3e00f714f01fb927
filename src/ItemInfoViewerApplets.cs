/*
 * Each viewer applet keeps one Bill, LineItem or Payment in CompList under the type's short name.
 * SetDefaultValues creates that item through NewComponent by its full type name. The subclass's
 * InitView sets the item's key and opens the page through OpenView, and InitialLoad then loads the
 * item by that key through LoadItem. OpenView and InitialLoad find the item only after
 * SetDefaultValues has stored it.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.Billing
{
	/// <summary>
	/// Shows one bill, line item or payment read-only in its own page, opened with the item's key
	/// by the dispute applets; the page's Close button closes it.
	/// </summary>
	public abstract class ItemInfoViewerApplet<TItem> : ChildVisualApplet where TItem : class
	{
		#region Constants

		private const int m_WIDTH = 500;
		private const int m_HEIGHT = 360;
		private const string m_PAGETITLE = "PageTitle";

		#endregion

		#region Internal Applet ResultCodes

		private struct AppletResultCodes
		{
			public const long NULLComponent = 0;
		}

		#endregion

		#region Overrides

		protected override string PageUrl
		{
			// Swaps Applet for Page in the class name: BillInfoViewerApplet gives PagePath +
			// "/BillInfoViewerPage.aspx".
			get { return base.PagePath + "/" + GetType().Name.Replace("Applet", "Page") + ".aspx"; }
		}

		protected override Result SetDefaultValues()
		{
			Result rResult = Result.Success;

			rResult += base.SetDefaultValues();
			// Nothing is stored when NewComponent returns null or an object that is not a TItem;
			// OpenView then reports the NULLComponent error.
			if (NewComponent(typeof(TItem).FullName, CurrentUser) is TItem item)
				CompList.Add(item, typeof(TItem).Name);

			return rResult;
		}

		protected override Result InitialLoad()
		{
			Result rResult = Result.Success;

			rResult += base.InitialLoad();
			// The item is loaded only when the base load succeeded.
			if (rResult.IsSuccess)
				rResult += LoadItem(CompList.GetByID(typeof(TItem).Name) as TItem);

			return rResult;
		}

		#endregion

		#region Methods

		protected abstract Result LoadItem(TItem p_Item);

		/// <summary>
		/// Sets the item's key, then opens the page titled from the applet's string table.
		/// </summary>
		protected Result OpenView(Action<TItem> p_SetKey)
		{
			Result rResult = Result.Success;

			TItem item = CompList.GetByID(typeof(TItem).Name) as TItem;
			if (item != null)
			{
				p_SetKey(item);
				string sPageTitle = NullDefault.StringDefault;
				rResult += Strings.LoadLocalString(ref sPageTitle, this, m_PAGETITLE);
				// The window opens only when the page title was found in the applet's strings.
				if (rResult.IsSuccess)
					rResult += OpenModalWindow(PageUrl, m_WIDTH, m_HEIGHT, sPageTitle);
			}
			else
			{
				rResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "NULL " + typeof(TItem).Name + " object in COMPLIST in OpenView().");
			}

			return rResult;
		}

		#endregion
	}

	public class BillInfoViewerApplet : ItemInfoViewerApplet<Bill>
	{
		public Result InitView(int p_iBillKey) => OpenView(bill => bill.BillKey = p_iBillKey);

		protected override Result LoadItem(Bill p_Bill) => p_Bill.LoadByKey();
	}

	public class ManageLineItemInfoviewerApplet : ItemInfoViewerApplet<LineItem>
	{
		public Result InitView(long p_lLineItemKey) => OpenView(lineItem => lineItem.LineItemKey = p_lLineItemKey);

		protected override Result LoadItem(LineItem p_LineItem) => p_LineItem.LoadByKey();
	}

	public class PaymentInfoviewerApplet : ItemInfoViewerApplet<Payment>
	{
		public Result InitView(int p_iPaymentKey) => OpenView(payment => payment.PaymentKey = p_iPaymentKey);

		protected override Result LoadItem(Payment p_Payment) => p_Payment.LoadByKey();
	}
}
