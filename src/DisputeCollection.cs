/*
 * Loads lists of disputes by joining Dispute's SELECT with a WHERE and an ORDER BY. Each public
 * loader passes its clause and values to Load, which fills a new Dispute for each row and gives it
 * this collection's User. A null or empty resolution code counts as pending.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.DataAccess;

namespace Welririx.Billing
{
	public interface IDisputeCollection : IEnumerable
	{
		IDispute this[int p_iIndex] { get; }

		Result LoadPendingDisputesInitiatedBy(string p_sEmployeeID);
		Result LoadPendingDisputesAssignedTo(string p_sEmployeeID);
		Result LoadAllPendingDisputesAssignedTo(ArrayList p_alEmployeeIDs, string p_sSupervisorID);
		Result LoadDisputedBillItem(int p_iBillKey);
		Result LoadDisputedLineItem(long p_lLineItemKey);
		Result LoadDisputedPayment(int p_iPaymentKey);
	}

	/// <summary>
	/// Disputes loaded together; the disputes of one item come pending first, newest first.
	/// </summary>
	public class DisputeCollection : BusinessComponent, IDisputeCollection
	{
		private const string m_PENDING = "(d.resolution IS NULL OR d.resolution = '')";
		/// <summary>
		/// Pending lists run oldest first, by ascending dispute_key.
		/// </summary>
		private const string m_PENDING_ORDER = " AND " + m_PENDING + " ORDER BY d.dispute_key";
		/// <summary>
		/// Pending rows come first because the pending test sorts true above false in DESC, then
		/// the newest key: keys 5 resolved, 7 pending and 9 resolved come out as 7, 9, 5.
		/// </summary>
		private const string m_ITEM_ORDER = " ORDER BY " + m_PENDING + " DESC, d.dispute_key DESC";

		private List<Dispute> m_Disputes = new List<Dispute>();

		public IDispute this[int p_iIndex] => m_Disputes[p_iIndex];

		public Result LoadPendingDisputesInitiatedBy(string p_sEmployeeID) => Load("WHERE d.disputed_by = @p0" + m_PENDING_ORDER, p_sEmployeeID);

		public Result LoadPendingDisputesAssignedTo(string p_sEmployeeID) => Load("WHERE d.assigned_to = @p0" + m_PENDING_ORDER, p_sEmployeeID);

		public Result LoadAllPendingDisputesAssignedTo(ArrayList p_alEmployeeIDs, string p_sSupervisorID)
		{
			// Copies the caller's IDs and adds the supervisor at the end. Two IDs give @p0 and
			// @p1, with @p2 for the supervisor; an empty list still matches the supervisor's
			// disputes.
			ArrayList values = new ArrayList(p_alEmployeeIDs) { p_sSupervisorID };
			return Load("WHERE d.assigned_to IN (" + string.Join(", ", Enumerable.Range(0, values.Count).Select(i => "@p" + i)) + ")" + m_PENDING_ORDER, values.ToArray());
		}

		public Result LoadDisputedBillItem(int p_iBillKey) => Load("WHERE d.bill_key = @p0" + m_ITEM_ORDER, p_iBillKey);

		public Result LoadDisputedLineItem(long p_lLineItemKey) => Load("WHERE d.line_item_key = @p0" + m_ITEM_ORDER, p_lLineItemKey);

		public Result LoadDisputedPayment(int p_iPaymentKey) => Load("WHERE d.payment_key = @p0" + m_ITEM_ORDER, p_iPaymentKey);

		public IEnumerator GetEnumerator() => m_Disputes.GetEnumerator();

		private Result Load(string p_sWhere, params object[] p_aValues)
		{
			m_Disputes = new List<Dispute>();
			foreach (DataRow row in Database.Query(Dispute.m_SELECT + p_sWhere, p_aValues).Rows)
			{
				// Sharing User lets each dispute's Log record who acted.
				Dispute dispute = new Dispute { User = User };
				dispute.Fill(row);
				m_Disputes.Add(dispute);
			}
			return m_Disputes.Count > 0 ? Result.Success : Result.NoDataFound;
		}
	}
}
