/*
 * Keeps one dispute against a bill, a line item or a payment in the disputes table, together with
 * the disputed flag on line_items and an optional dispute_log entry. A Dispute is loaded by
 * DisputeKey through LoadByKey, or row by row through Fill from DisputeCollection; both use the
 * m_SELECT join of reason, resolution and setup code. Add writes new rows through AddLineItem and
 * Insert, which overwrite DisputeKey with each new key, and Log writes against whatever DisputeKey
 * holds at that moment. Resolve writes the resolution and clears the disputed flags, using the
 * item keys already on the object.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.DataAccess;
using Welririx.Resources;

namespace Welririx.Billing
{
	public interface IDispute
	{
		int DisputeKey { get; set; }
		Bill Bill { get; }
		LineItem LineItem { get; }
		Payment Payment { get; }
		DisputeReason DisputeCode { get; }
		IEmployee AssignedTo { get; }
		DateTime AssignedDateTime { get; set; }
		IEmployee DisputedBy { get; }
		DateTime DisputeDateTime { get; set; }
		IDisputeResolutionReason Resolution { get; }
		IEmployee ResolvedBy { get; }
		DateTime ResolutionDateTime { get; set; }
		string Comments { get; set; }
		string ResolutionComments { get; set; }

		Result LoadByKey();
		Result Update();
		Result Add(bool p_bIncludeWarnedLineItems, bool p_bIsLog, ref bool p_bAdded);
		Result Resolve(bool p_bIsLog);
		Result CopyFrom(IDispute p_Dispute);
	}

	/// <summary>
	/// A dispute of a bill, a line item or a payment; the other two keys hold
	/// EntryPoints.NoKeyProvided. A pending dispute has no resolution.
	/// </summary>
	public class Dispute : BusinessComponent, IDispute
	{
		#region Members

		/// <summary>
		/// The LEFT JOINs keep disputes that have no resolution, an unknown reason or no line item.
		/// The trailing space lets callers append a WHERE clause, and internal lets
		/// DisputeCollection reuse it.
		/// </summary>
		internal const string m_SELECT = "SELECT d.*, r.description AS reason_description, r.log_type AS reason_log_type, r.assigned_to AS reason_assigned_to, "
			+ "s.description AS resolution_description, s.log_type AS resolution_log_type, l.setup_code FROM disputes d "
			+ "LEFT JOIN dispute_reasons r ON r.code = d.reason LEFT JOIN resolution_reasons s ON s.code = d.resolution "
			+ "LEFT JOIN line_items l ON l.line_item_key = d.line_item_key ";
		private const string m_INSERT = "INSERT INTO disputes (bill_key, line_item_key, payment_key, reason, assigned_to, assigned_on, disputed_by, disputed_on, comments) "
			+ "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)";
		private const string m_UPDATE = "UPDATE disputes SET reason = @p1, assigned_to = @p2, assigned_on = @p3, disputed_by = @p4, disputed_on = @p5, comments = @p6 WHERE dispute_key = @p0";
		private const string m_RESOLVE = "UPDATE disputes SET resolution = @p1, resolved_by = @p2, resolved_on = @p3, resolution_comments = @p4, comments = comments || @p4 WHERE dispute_key = @p0";
		/// <summary>
		/// The OR clears the flag on the dispute's own line item and on every line item of its
		/// bill, so resolving a bill dispute frees all of that bill's line items.
		/// </summary>
		private const string m_CLEAR_DISPUTED = "UPDATE line_items SET disputed = 0 WHERE line_item_key = @p0 OR bill_key = @p1";
		private const string m_SET_DISPUTED = "UPDATE line_items SET disputed = 1 WHERE line_item_key = @p0";
		private const string m_LINE_ITEM_DISPUTED = "SELECT disputed FROM line_items WHERE line_item_key = @p0";
		private const string m_BILL_LINE_ITEMS = "SELECT line_item_key FROM line_items WHERE bill_key = @p0 ORDER BY line_item_key";
		private const string m_LOG = "INSERT INTO dispute_log (dispute_key, log_type, logged_by, logged_on, entry) VALUES (@p0, @p1, @p2, @p3, @p4)";

		/// <summary>
		/// Keys greater than this count as given; Add tests the bill key first, then the line item
		/// key.
		/// </summary>
		private const int m_NO_KEY = (int)EntryPoints.NoKeyProvided;

		#endregion

		#region Properties

		public int DisputeKey { get; set; } = NullDefault.IntDefault;
		/// <summary>
		/// Starting with empty objects lets Insert and Update read DisputeCode.Code,
		/// AssignedTo.EmployeeID and the like before anything is loaded; Fill replaces them with
		/// new instances.
		/// </summary>
		public Bill Bill { get; private set; } = new Bill();
		public LineItem LineItem { get; private set; } = new LineItem();
		public Payment Payment { get; private set; } = new Payment();
		public DisputeReason DisputeCode { get; private set; } = new DisputeReason();
		public IEmployee AssignedTo { get; private set; } = new Employee();
		public DateTime AssignedDateTime { get; set; } = NullDefault.DateTimeDefault;
		public IEmployee DisputedBy { get; private set; } = new Employee();
		public DateTime DisputeDateTime { get; set; } = NullDefault.DateTimeDefault;
		public IDisputeResolutionReason Resolution { get; private set; } = new DisputeResolutionReason();
		public IEmployee ResolvedBy { get; private set; } = new Employee();
		public DateTime ResolutionDateTime { get; set; } = NullDefault.DateTimeDefault;
		public string Comments { get; set; } = NullDefault.StringDefault;
		public string ResolutionComments { get; set; } = NullDefault.StringDefault;

		#endregion

		#region Methods

		public Result LoadByKey()
		{
			DataTable table = Database.Query(m_SELECT + "WHERE d.dispute_key = @p0", DisputeKey);
			if (table.Rows.Count == 0)
				return Result.NoDataFound;
			Fill(table.Rows[0]);
			return Result.Success;
		}

		/// <summary>
		/// Only the key is taken from p_Dispute and the rest is read back from the database, so
		/// changes on p_Dispute that were never saved are not copied.
		/// </summary>
		public Result CopyFrom(IDispute p_Dispute)
		{
			DisputeKey = p_Dispute.DisputeKey;
			return LoadByKey();
		}

		public Result Update()
		{
			Database.Execute(m_UPDATE, DisputeKey, DisputeCode.Code, AssignedTo.EmployeeID, AssignedDateTime, DisputedBy.EmployeeID, DisputeDateTime, Comments);
			return Result.Success;
		}

		/// <summary>
		/// Adds the dispute of a bill (and of each of its line items), a line item or a payment.
		/// p_bAdded is false when a line item was refused: already disputed, Immediate for
		/// Disputed, or Pending without p_bIncludeWarnedLineItems.
		/// </summary>
		public Result Add(bool p_bIncludeWarnedLineItems, bool p_bIsLog, ref bool p_bAdded)
		{
			Result res = Result.Success;

			// A bill dispute writes one row for the bill, then one for each of its line items.
			// Insert and AddLineItem overwrite DisputeKey, so the bill row's key is saved here and
			// put back afterwards. The bill row stays written even when line items are refused.
			if (Bill.BillKey > m_NO_KEY)
			{
				res += Insert(Bill.BillKey, m_NO_KEY, m_NO_KEY, p_bIsLog);
				int iBillDisputeKey = DisputeKey;
				p_bAdded = true;
				foreach (DataRow row in Database.Query(m_BILL_LINE_ITEMS, Bill.BillKey).Rows)
				{
					bool bLineItemAdded = NullDefault.BoolDefault;
					res += AddLineItem(Converter.CastToLong(row["line_item_key"]), p_bIncludeWarnedLineItems, p_bIsLog, ref bLineItemAdded);
					// Every line item is still tried after a refusal, but p_bAdded ends false once
					// any one is refused. A bill with no line items leaves it true.
					p_bAdded = p_bAdded && bLineItemAdded;
				}
				DisputeKey = iBillDisputeKey;
			}
			else if (LineItem.LineItemKey > m_NO_KEY)
			{
				res += AddLineItem(LineItem.LineItemKey, p_bIncludeWarnedLineItems, p_bIsLog, ref p_bAdded);
			}
			else
			{
				// Reached whenever neither the bill key nor the line item key is above m_NO_KEY.
				res += Insert(m_NO_KEY, m_NO_KEY, Payment.PaymentKey, p_bIsLog);
				p_bAdded = true;
			}

			return res;
		}

		public Result Resolve(bool p_bIsLog)
		{
			Result res = Result.Success;

			// The dispute and item keys come from this object as LoadByKey or Fill set them; on a
			// fresh Dispute they still hold their defaults.
			Database.Execute(m_RESOLVE, DisputeKey, Resolution.Code, ResolvedBy.EmployeeID, ResolutionDateTime, ResolutionComments);
			Database.Execute(m_CLEAR_DISPUTED, LineItem.LineItemKey, Bill.BillKey);
			if (p_bIsLog)
			{
				// The resolution is reloaded by its code so the log gets that reason's own log
				// type; a code with no row adds NoDataFound to res and keeps the old log type.
				res += Resolution.LoadByKey();
				res += Log(Resolution.LogType.Code, "Resolved " + Resolution.Code);
			}

			return res;
		}

		internal void Fill(DataRow p_Row)
		{
			DisputeKey = Converter.CastToInt(p_Row["dispute_key"]);
			// Only keys and joined columns are set; the bill, line item and payment rows
			// themselves are not loaded.
			Bill = new Bill { BillKey = Converter.CastToInt(p_Row["bill_key"]) };
			LineItem = new LineItem { LineItemKey = Converter.CastToLong(p_Row["line_item_key"]) };
			LineItem.LineItemSetup.Code = Converter.CastToString(p_Row["setup_code"]);
			Payment = new Payment { PaymentKey = Converter.CastToInt(p_Row["payment_key"]) };
			DisputeCode = new DisputeReason { Code = Converter.CastToString(p_Row["reason"]), Description = Converter.CastToString(p_Row["reason_description"]) };
			DisputeCode.LogType.Code = Converter.CastToString(p_Row["reason_log_type"]);
			// The reason's default assignee gets only its ID here and is not loaded, unlike the
			// three employees below.
			DisputeCode.AssignedTo.EmployeeID = Converter.CastToString(p_Row["reason_assigned_to"]);
			Resolution = new DisputeResolutionReason { Code = Converter.CastToString(p_Row["resolution"]), Description = Converter.CastToString(p_Row["resolution_description"]) };
			Resolution.LogType.Code = Converter.CastToString(p_Row["resolution_log_type"]);
			AssignedTo = LoadEmployee(p_Row["assigned_to"]);
			DisputedBy = LoadEmployee(p_Row["disputed_by"]);
			ResolvedBy = LoadEmployee(p_Row["resolved_by"]);
			AssignedDateTime = Converter.CastToDateTime(p_Row["assigned_on"]);
			DisputeDateTime = Converter.CastToDateTime(p_Row["disputed_on"]);
			ResolutionDateTime = Converter.CastToDateTime(p_Row["resolved_on"]);
			Comments = Converter.CastToString(p_Row["comments"]);
			ResolutionComments = Converter.CastToString(p_Row["resolution_comments"]);
		}

		/// <summary>
		/// An ID equal to NullDefault.StringDefault gives an unloaded Employee; any other ID costs
		/// one LoadByID, up to three per dispute in a collection load.
		/// </summary>
		private static IEmployee LoadEmployee(object p_objEmployeeID)
		{
			IEmployee employee = new Employee { EmployeeID = Converter.CastToString(p_objEmployeeID) };
			if (employee.EmployeeID != NullDefault.StringDefault)
				employee.LoadByID();
			return employee;
		}

		/// <summary>
		/// The line_items row must exist exactly once, so an unknown key is refused. The pending
		/// action is read before that check. An accepted item gets its dispute row and then
		/// disputed = 1, which makes a repeat Add refuse it.
		/// </summary>
		private Result AddLineItem(long p_lLineItemKey, bool p_bIncludeWarnedLineItems, bool p_bIsLog, ref bool p_bAdded)
		{
			Result res = Result.Success;

			LineItemPendingStateAction action = LineItemPendingStateAction.Ignore;
			res += new LineItemPendingStates().GetLineItemPendingStateAction(LineItemPendingStatus.Disputed, p_lLineItemKey, out action);
			DataTable table = Database.Query(m_LINE_ITEM_DISPUTED, p_lLineItemKey);

			p_bAdded = table.Rows.Count == 1 && Converter.CastToInt(table.Rows[0]["disputed"]) == 0
				&& action != LineItemPendingStateAction.Immediate
				&& (action != LineItemPendingStateAction.Pending || p_bIncludeWarnedLineItems);
			if (p_bAdded)
			{
				res += Insert(m_NO_KEY, p_lLineItemKey, m_NO_KEY, p_bIsLog);
				Database.Execute(m_SET_DISPUTED, p_lLineItemKey);
			}

			return res;
		}

		private Result Insert(int p_iBillKey, long p_lLineItemKey, int p_iPaymentKey, bool p_bIsLog)
		{
			// DisputeKey becomes the value Database.Execute returns for the insert, and the Log
			// call that follows writes against it. The row takes the reason, assignee, dates and
			// comments currently on this object.
			DisputeKey = (int)Database.Execute(m_INSERT, p_iBillKey, p_lLineItemKey, p_iPaymentKey, DisputeCode.Code, AssignedTo.EmployeeID, AssignedDateTime,
				DisputedBy.EmployeeID, DisputeDateTime, Comments);
			return p_bIsLog ? Log(DisputeCode.LogType.Code, "Disputed") : Result.Success;
		}

		private Result Log(string p_sLogType, string p_sEntry)
		{
			// logged_by is null when no User is set; DisputeCollection copies its User onto each
			// dispute it loads. The time is the local clock, not the dispute's dates.
			Database.Execute(m_LOG, DisputeKey, p_sLogType, User == null ? null : User.Employee.EmployeeID, DateTime.Now, p_sEntry);
			return Result.Success;
		}

		#endregion
	}
}
