/*
 * Reads bills, line items and payments from the database into plain objects. Each one is loaded by
 * setting its key property and calling LoadByKey, which returns NoDataFound when no row matches
 * and then leaves the other properties at their defaults. LineItem shares its SELECT prefix and
 * its Fill with LineItemCollection, so a single row and a list of rows are mapped the same way.
 * Pending states are stored per line item and status as the name of a LineItemPendingStateAction.
 * LineItemPendingStates reads them one at a time, and Bill.CheckPendingStatesForBill counts them
 * for a whole bill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.DataAccess;

namespace Welririx.Billing
{
	public enum LineItemPendingStatus { Undisputed, Disputed }

	public enum LineItemPendingStateAction { Ignore, Pending, Immediate }

	public enum DisputeAccess { ViewAccess = 33346 }

	public class Bill
	{
		private const string m_SELECT = "SELECT * FROM bills WHERE bill_key = @p0";
		/// <summary>
		/// The LEFT JOIN also returns line items with no state for the status, with a null action,
		/// so they count in the total but in neither of the other two counts.
		/// </summary>
		private const string m_PENDING_STATES = "SELECT s.action FROM line_items l LEFT JOIN line_item_pending_states s ON s.line_item_key = l.line_item_key AND s.status = @p1 WHERE l.bill_key = @p0";

		public int BillKey { get; set; } = NullDefault.IntDefault;
		public string Account { get; private set; } = NullDefault.StringDefault;
		public DateTime BillDate { get; private set; } = NullDefault.DateTimeDefault;
		public decimal Amount { get; private set; }

		public Result LoadByKey()
		{
			DataTable table = Database.Query(m_SELECT, BillKey);
			if (table.Rows.Count == 0)
				return Result.NoDataFound;
			Account = Converter.CastToString(table.Rows[0]["account"]);
			BillDate = Converter.CastToDateTime(table.Rows[0]["bill_date"]);
			// If the amount comes back as text, InvariantCulture parses it with a dot as the
			// decimal separator whatever the thread culture; a DBNull amount throws
			// InvalidCastException.
			Amount = Convert.ToDecimal(table.Rows[0]["amount"], CultureInfo.InvariantCulture);
			return Result.Success;
		}

		/// <summary>
		/// Counts the bill's line items, those whose action for p_Status is Immediate and those
		/// whose action is Pending.
		/// </summary>
		public Result CheckPendingStatesForBill(LineItemPendingStatus p_Status, ref int p_iLineItemCount, ref int p_iImmediateCount, ref int p_iPendingCount)
		{
			// The status goes in, and each action comes back, as an enum member name, and the
			// comparisons below are exact and case-sensitive. Example: items that are Immediate,
			// Pending and without a state give 3, 1 and 1; an Ignore action counts only in the
			// total.
			DataTable table = Database.Query(m_PENDING_STATES, BillKey, p_Status.ToString());
			p_iLineItemCount = table.Rows.Count;
			p_iImmediateCount = 0;
			p_iPendingCount = 0;
			foreach (DataRow row in table.Rows)
			{
				string sAction = Converter.CastToString(row["action"]);
				if (sAction == LineItemPendingStateAction.Immediate.ToString())
					p_iImmediateCount++;
				else if (sAction == LineItemPendingStateAction.Pending.ToString())
					p_iPendingCount++;
			}
			return Result.Success;
		}
	}

	public class LineItemSetup
	{
		public string Code { get; set; } = NullDefault.StringDefault;
	}

	public class LineItem
	{
		/// <summary>
		/// Ends in a space so that callers can append their WHERE clause; LineItemCollection builds
		/// on it too.
		/// </summary>
		internal const string m_SELECT = "SELECT * FROM line_items ";

		public long LineItemKey { get; set; } = NullDefault.LongDefault;
		public int BillKey { get; private set; } = NullDefault.IntDefault;
		public LineItemSetup LineItemSetup { get; } = new LineItemSetup();
		public string Description { get; private set; } = NullDefault.StringDefault;
		public string Type { get; private set; } = NullDefault.StringDefault;
		public string Service { get; private set; } = NullDefault.StringDefault;
		public decimal Amount { get; private set; }
		public decimal Paid { get; private set; }
		public bool Disputed { get; private set; }

		public Result LoadByKey()
		{
			DataTable table = Database.Query(m_SELECT + "WHERE line_item_key = @p0", LineItemKey);
			if (table.Rows.Count == 0)
				return Result.NoDataFound;
			Fill(table.Rows[0]);
			return Result.Success;
		}

		/// <summary>
		/// Shared by LoadByKey and LineItemCollection, so both map a row alike. Disputed is true
		/// only for a stored 1.
		/// </summary>
		internal void Fill(DataRow p_Row)
		{
			LineItemKey = Converter.CastToLong(p_Row["line_item_key"]);
			BillKey = Converter.CastToInt(p_Row["bill_key"]);
			LineItemSetup.Code = Converter.CastToString(p_Row["setup_code"]);
			Description = Converter.CastToString(p_Row["description"]);
			Type = Converter.CastToString(p_Row["type"]);
			Service = Converter.CastToString(p_Row["service"]);
			Amount = Convert.ToDecimal(p_Row["amount"], CultureInfo.InvariantCulture);
			Paid = Convert.ToDecimal(p_Row["paid"], CultureInfo.InvariantCulture);
			Disputed = Converter.CastToInt(p_Row["disputed"]) == 1;
		}
	}

	public interface ILineItemCollection : IEnumerable
	{
		Result LoadUnDisputedLineItems(int p_iBillKey);
	}

	public class LineItemCollection : BusinessComponent, ILineItemCollection
	{
		private List<LineItem> m_LineItems = new List<LineItem>();

		public Result LoadUnDisputedLineItems(int p_iBillKey)
		{
			// A new list is made on every call, so after a NoDataFound the collection is empty
			// rather than holding the last load; rows come in line_item_key order.
			m_LineItems = new List<LineItem>();
			foreach (DataRow row in Database.Query(LineItem.m_SELECT + "WHERE bill_key = @p0 AND disputed = 0 ORDER BY line_item_key", p_iBillKey).Rows)
			{
				LineItem lineItem = new LineItem();
				lineItem.Fill(row);
				m_LineItems.Add(lineItem);
			}
			return m_LineItems.Count > 0 ? Result.Success : Result.NoDataFound;
		}

		public IEnumerator GetEnumerator() => m_LineItems.GetEnumerator();
	}

	public class Payment
	{
		private const string m_SELECT = "SELECT * FROM payments WHERE payment_key = @p0";

		public int PaymentKey { get; set; } = NullDefault.IntDefault;
		public int BillKey { get; private set; } = NullDefault.IntDefault;
		public DateTime PaymentDate { get; private set; } = NullDefault.DateTimeDefault;
		public decimal Amount { get; private set; }

		public Result LoadByKey()
		{
			DataTable table = Database.Query(m_SELECT, PaymentKey);
			if (table.Rows.Count == 0)
				return Result.NoDataFound;
			BillKey = Converter.CastToInt(table.Rows[0]["bill_key"]);
			PaymentDate = Converter.CastToDateTime(table.Rows[0]["payment_date"]);
			Amount = Convert.ToDecimal(table.Rows[0]["amount"], CultureInfo.InvariantCulture);
			return Result.Success;
		}
	}

	public interface ILineItemPendingStates
	{
		Result GetLineItemPendingStateAction(LineItemPendingStatus p_Status, long p_lLineItemKey, out LineItemPendingStateAction p_Action);
	}

	public class LineItemPendingStates : BusinessComponent, ILineItemPendingStates
	{
		private const string m_SELECT = "SELECT action FROM line_item_pending_states WHERE line_item_key = @p0 AND status = @p1";

		/// <summary>
		/// The line item's action for p_Status; Ignore where none is set.
		/// </summary>
		public Result GetLineItemPendingStateAction(LineItemPendingStatus p_Status, long p_lLineItemKey, out LineItemPendingStateAction p_Action)
		{
			DataTable table = Database.Query(m_SELECT, p_lLineItemKey, p_Status.ToString());
			// Only the first matching row is read. Enum.Parse is case-sensitive here and throws
			// ArgumentException for text that names no member, so an empty or unknown action fails
			// rather than reading as Ignore.
			p_Action = table.Rows.Count == 0 ? LineItemPendingStateAction.Ignore
				: (LineItemPendingStateAction)Enum.Parse(typeof(LineItemPendingStateAction), Converter.CastToString(table.Rows[0]["action"]));
			return Result.Success;
		}
	}
}
