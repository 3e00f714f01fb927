/*
 * Exercises the dispute and bill rules directly against a new database seeded with the shared
 * people rows, so each test starts from the same four disputes and five line items. Helpers build
 * a line item dispute raised by E1 and assigned to E2. The tests then call Add, Resolve, the
 * pending loads and CheckPendingStatesForBill, and check both the returned results and the rows
 * left behind. Add reports a refusal only through its ref flag and still returns success, so the
 * tests assert both.
 */
using System;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Xunit;

namespace Welririx.Billing.Tests
{
	public class BusinessRulesTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own database file.
		/// </summary>
		public BusinessRulesTests()
		{
			TestDatabase.Create(TestDatabase.m_PEOPLE);
		}

		private static Dispute NewDispute(int p_iBillKey, long p_lLineItemKey, int p_iPaymentKey)
		{
			Dispute dispute = new Dispute();
			dispute.Bill.BillKey = p_iBillKey;
			dispute.LineItem.LineItemKey = p_lLineItemKey;
			dispute.Payment.PaymentKey = p_iPaymentKey;
			dispute.DisputeCode.Code = "DUP";
			dispute.AssignedTo.EmployeeID = "E2";
			dispute.DisputedBy.EmployeeID = "E1";
			dispute.DisputeDateTime = DateTime.Now;
			return dispute;
		}

		/// <summary>
		/// Success is asserted first because a refused line item still returns success; only the
		/// ref flag tells whether it was added.
		/// </summary>
		private static bool Add(long p_lLineItemKey, bool p_bIncludeWarned)
		{
			bool bAdded = false;
			Assert.True(NewDispute(1, p_lLineItemKey, 1).Add(p_bIncludeWarned, false, ref bAdded).IsSuccess);
			return bAdded;
		}

		[Fact]
		public void LineItemIsRefusedWhenDisputedImmediateOrPendingWithoutWarning()
		{
			// 1002 is seeded already disputed and 1003 has an Immediate pending state, so both are
			// refused even with the warning accepted; 1004 is only Pending, so it is refused when
			// the first argument is false and goes in when it is true.
			Assert.False(Add(1002, true));
			Assert.False(Add(1003, true));
			Assert.False(Add(1004, false));
			// The refused 1004 keeps its disputed flag at 0; the call with true sets the flag and
			// writes exactly one dispute row.
			Assert.Equal(0, TestDatabase.Count("SELECT disputed FROM line_items WHERE line_item_key = 1004"));
			Assert.True(Add(1004, true));
			Assert.Equal(1, TestDatabase.Count("SELECT disputed FROM line_items WHERE line_item_key = 1004"));
			Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM disputes WHERE line_item_key = 1004"));
		}

		[Fact]
		public void BillDisputeWithARefusedLineItemIsNotAddedWhileItsOtherItemsAre()
		{
			// Line item key 1 with bill 101 disputes the whole bill; bAdded starts true to show
			// that the call itself clears it.
			Dispute dispute = NewDispute(101, 1, 1);
			bool bAdded = true;

			Assert.True(dispute.Add(true, false, ref bAdded).IsSuccess);

			// The bill's dispute row is kept although one item was refused; 1002 counts because it
			// was seeded disputed, and 1003 gets neither the flag nor a row.
			Assert.False(bAdded);
			Assert.Equal(101, TestDatabase.Count("SELECT bill_key FROM disputes WHERE dispute_key = @p0", dispute.DisputeKey));
			Assert.Equal(new long[] { 1001, 1002, 1004 }, new long[] { 1001, 1002, 1003, 1004 }.Where(key => TestDatabase.Count("SELECT disputed FROM line_items WHERE line_item_key = @p0", key) == 1));
			Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM disputes WHERE line_item_key = 1003"));
		}

		[Fact]
		public void PaymentDisputeIsAddedAndLoggedWithItsKeySet()
		{
			// Payment 501 with line item 1; the new dispute takes key 5, after the four seeded
			// rows.
			Dispute dispute = NewDispute(1, 1, 501);
			bool bAdded = false;

			Assert.True(dispute.Add(false, true, ref bAdded).IsSuccess);

			Assert.True(bAdded);
			Assert.Equal(5, dispute.DisputeKey);
			Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM dispute_log WHERE dispute_key = 5 AND entry = 'Disputed'"));
		}

		[Fact]
		public void ResolveWritesTheResolutionAndClearsTheDisputedFlagWithoutLogging()
		{
			// Dispute 1 is the unresolved one on line item 1002.
			Dispute dispute = new Dispute { DisputeKey = 1 };
			Assert.True(dispute.LoadByKey().IsSuccess);
			dispute.Resolution.Code = "NOFIX";
			dispute.ResolvedBy.EmployeeID = "E1";
			dispute.ResolutionComments = " checked";

			// NOFIX is seeded with a NULL last column, unlike FIX, and with false passed no log
			// row is expected; on reload the description comes from resolution_reasons and the
			// leading space of the comments is kept.
			Assert.True(dispute.Resolve(false).IsSuccess);

			Assert.Equal(0, TestDatabase.Count("SELECT disputed FROM line_items WHERE line_item_key = 1002"));
			Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM dispute_log"));
			Assert.True(dispute.LoadByKey().IsSuccess);
			Assert.Equal("No change", dispute.Resolution.Description);
			Assert.Equal(" checked", dispute.Comments);
		}

		[Fact]
		public void PendingLoadsReturnTheUnresolvedDisputesOfDisputerAssigneeAndTeam()
		{
			DisputeCollection disputes = new DisputeCollection();

			// Dispute 4 is resolved, so E1's initiated disputes are 1 and 3 and E2's assigned ones
			// only 1; the load over E2 and E3 gives 1 and 2, and index 1 is dispute 2, assigned to
			// E3.
			disputes.LoadPendingDisputesInitiatedBy("E1");
			Assert.Equal(new[] { 1, 3 }, disputes.Cast<IDispute>().Select(dispute => dispute.DisputeKey));
			disputes.LoadPendingDisputesAssignedTo("E2");
			Assert.Equal(new[] { 1 }, disputes.Cast<IDispute>().Select(dispute => dispute.DisputeKey));
			disputes.LoadAllPendingDisputesAssignedTo(new ArrayList { "E2", "E3" }, "E1");
			Assert.Equal(new[] { 1, 2 }, disputes.Cast<IDispute>().Select(dispute => dispute.DisputeKey));
			Assert.Equal("Cy D Ray", disputes[1].AssignedTo.Name);
		}

		[Fact]
		public void CheckPendingStatesForBillCountsItemsImmediateAndPending()
		{
			Bill bill = new Bill { BillKey = 101 };
			int iCount = 0, iImmediate = 0, iPending = 0;

			// Bill 101 has four line items; for the Disputed status 1003 is Immediate and 1004
			// Pending, while 1004's Undisputed row is not counted.
			Assert.True(bill.CheckPendingStatesForBill(LineItemPendingStatus.Disputed, ref iCount, ref iImmediate, ref iPending).IsSuccess);

			Assert.Equal(new[] { 4, 1, 1 }, new[] { iCount, iImmediate, iPending });
		}

		[Fact]
		public void LoadOfAMissingKeyReportsNoDataFound()
		{
			// A missing key still counts as success, with the no-data flag set alongside it.
			Result res = new Dispute { DisputeKey = 99 }.LoadByKey();

			Assert.True(res.IsSuccess);
			Assert.True(res.IsNoDataFound);
		}
	}
}
