/*
 * Drives the console host through the text commands a user would type: logging in as a seeded
 * employee, opening an applet or to-do list, setting fields, picking from popups and answering
 * message boxes. Each test then checks the rendered screen and the rows the jobs wrote. The
 * constructor gives every test a new database file and builds the host on it, so seeded disputes 1
 * to 4 and line items 1001 to 1005 are the starting state. Run stops at the first command that
 * leaves host errors and returns only the last screen; Value reads one cell back for the data
 * checks.
 */
using System;
using Welririx.Core.DataAccess;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// Each job driven through the console host's commands, on the test's own rows.
	/// </summary>
	public class JobTests
	{
		private readonly Host m_Host;

		public JobTests()
		{
			TestDatabase.Create(TestDatabase.m_PEOPLE);
			// The host must be built after Create, since Create is what points Database.File at
			// the new file.
			m_Host = new Host(Database.File);
		}

		private string Run(params string[] p_aLines)
		{
			string sScreen = null;
			foreach (string sLine in p_aLines)
			{
				sScreen = m_Host.Run(sLine);
				// The failure message carries the command and its screen, so a failing step shows
				// where it stopped.
				Assert.True(m_Host.Errors.Count == 0, sLine + "\n" + sScreen);
			}
			return sScreen;
		}

		/// <summary>
		/// Reads the first cell of the first row as a string, so counts come back as text such as
		/// "4".
		/// </summary>
		private static string Value(string p_sSql) => Convert.ToString(Database.Query(p_sSql).Rows[0][0]);

		[Fact]
		public void AssignFromDisputesIRaisedReloadsTheList()
		{
			// E1 raised the unresolved disputes 1 and 3, so the list has two rows and row 2 is
			// dispute 3, assigned to Di E Fox; the empty column between code and name is expected.
			string sScreen = Run("login E1", "todo DisputePendingListApplet");
			Assert.Contains("2 | DUP |  | Di E Fox", sScreen);
			Assert.DoesNotContain("3 |", sScreen);

			// After saving, the list reloads and row 2 shows the new assignee.
			sScreen = Run("select 2", "command Assign", "set ebAssignTo E3", "click btnSave");

			Assert.Contains("2 | DUP |  | Cy D Ray", sScreen);
			Assert.Equal("E3", Value("SELECT assigned_to FROM disputes WHERE dispute_key = 3"));
		}

		[Fact]
		public void AssignPickedFromTheSearchReloadsTheReviewList()
		{
			// E2's review list holds dispute 1, raised by Ann B Lee.
			string sScreen = Run("login E2", "todo DisputePendingToReviewListApplet");
			Assert.Contains("1 | DUP |  | Ann B Lee", sScreen);

			// Picking E4 in the search popup fills the name field before saving; once saved,
			// dispute 1 no longer belongs to E2 and drops off the reloaded list.
			sScreen = Run("select 1", "command Assign", "popup ebAssignTo", "pick E4");
			Assert.Contains("ebAssignedToFullName = Di E Fox", sScreen);
			sScreen = Run("click btnSave");

			Assert.Contains("Window: DisputePendingToReviewListApplet", sScreen);
			Assert.DoesNotContain("1 | DUP", sScreen);
			Assert.Equal("E4", Value("SELECT assigned_to FROM disputes WHERE dispute_key = 1"));
		}

		[Fact]
		public void ListAllIsOfferedToSupervisorsOnlyAndListsTheirReportsDisputes()
		{
			// E2 has no reports, so the command is not offered; E1 supervises E2 and E3, so List
			// All shows disputes 1 and 2 assigned to them but not dispute 3, assigned to E4.
			Assert.DoesNotContain("List All", Run("login E2", "todo DisputePendingToReviewListApplet"));

			string sScreen = Run("login E1", "todo DisputePendingToReviewListApplet", "command List All");

			Assert.Contains("1 | DUP |  | Ann B Lee | Bob C Kim", sScreen);
			Assert.Contains("2 | DUP |  | Bob C Kim | Cy D Ray", sScreen);
			Assert.DoesNotContain("Di E Fox", sScreen);
			// Refresh keeps the List All rows instead of going back to E1's own list.
			Assert.Contains("2 | DUP |  | Bob C Kim | Cy D Ray", Run("refresh"));
		}

		[Fact]
		public void AssignsEveryDisputeGiven()
		{
			// Keys 1 and 2 are both passed to one assign window, whose date field defaults to
			// today.
			string sScreen = Run("login E1", "open DisputeAssignApplet 1 2");
			Assert.Contains("ebAssignedOn = " + DateTime.Now.ToString("yyyy-MM-dd"), sScreen);

			sScreen = Run("set ebAssignTo E4", "click btnSave");

			Assert.DoesNotContain("Window:", sScreen);
			// DISTINCT collapses the two rows to a single E4 only if both were assigned.
			Assert.Equal("E4", Value("SELECT group_concat(DISTINCT assigned_to) FROM disputes WHERE dispute_key IN (1, 2)"));
		}

		[Fact]
		public void AssignToAnUnknownEmployeeShowsInvalidEmployeeIdAndKeepsTheWindow()
		{
			// E9 is not among the seeded employees.
			string sScreen = Run("login E1", "open DisputeAssignApplet 1", "set ebAssignTo E9", "click btnSave");

			Assert.Contains("ebAssignTo = E9  !! The employee ID is not valid.", sScreen);
			Assert.Contains("Window: Assign Dispute", sScreen);
			// The refused save leaves dispute 1 with its seeded assignee.
			Assert.Equal("E2", Value("SELECT assigned_to FROM disputes WHERE dispute_key = 1"));
		}

		[Fact]
		public void ResolvesWithAPickedResolutionWithoutLogging()
		{
			string sScreen = Run("login E1", "open DisputeResolveApplet 1");
			Assert.Contains("ebResolvedByFullName = Ann B Lee", sScreen);

			// NOFIX's last seed column is NULL, so no log row is expected; saving the resolution
			// also clears the disputed flag on line item 1002.
			sScreen = Run("popup ebResolution", "pick NOFIX", "set htcResolutionComments Checked.", "click btnSave");

			Assert.DoesNotContain("Window:", sScreen);
			Assert.Equal("NOFIX|E1|Checked.|0", Value("SELECT d.resolution || '|' || d.resolved_by || '|' || d.comments || '|' || l.disputed FROM disputes d JOIN line_items l ON l.line_item_key = d.line_item_key WHERE d.dispute_key = 1"));
			Assert.Equal("0", Value("SELECT COUNT(*) FROM dispute_log"));
		}

		[Fact]
		public void AResolutionPickedAfterARefusedCodeResolvesAndWritesItsLog()
		{
			// XX is refused as soon as it is entered; the later pick must still go through.
			Assert.Contains("ebResolution = XX  !! The resolution code is not valid.", Run("login E1", "open DisputeResolveApplet 1 2", "set ebResolution XX"));

			Assert.DoesNotContain("Window:", Run("popup ebResolution", "pick FIX", "click btnSave"));
			// FIX carries AUD in its seed row, so one audit row is written for each of the two
			// disputes, logged by the user who resolved them.
			Assert.Equal("2", Value("SELECT COUNT(*) FROM dispute_log WHERE log_type = 'AUD' AND entry = 'Resolved FIX' AND logged_by = 'E1'"));
		}

		[Fact]
		public void RaisesAPaymentDispute()
		{
			// The dashes leave bill and line item empty, giving a payment dispute on 501 raised by
			// the logged-in E2.
			string sScreen = Run("login E2", "open ManageDisputeApplet - - 501");
			Assert.Contains("Window: Dispute Payment", sScreen);
			Assert.Contains("ebDisputedByFullName = Bob C Kim", sScreen);

			// WRONG's seed row names E2, which the assignee field takes as its default.
			sScreen = Run("set ebReason WRONG");
			Assert.Contains("ebAssignedToDesc = Bob C Kim", sScreen);
			sScreen = Run("set ebDisputedBy E3", "click btnSave");

			Assert.DoesNotContain("Window:", sScreen);
			// The assignee stays E2 while the disputer was changed to E3; the new row is key 5,
			// and WRONG's AUD log type gives one log row.
			Assert.Equal("501|WRONG|E2|E3", Value("SELECT payment_key || '|' || reason || '|' || assigned_to || '|' || disputed_by FROM disputes WHERE dispute_key = 5"));
			Assert.Equal("1", Value("SELECT COUNT(*) FROM dispute_log WHERE dispute_key = 5"));
		}

		[Fact]
		public void AFutureDisputeDateIsRefused()
		{
			// A date after today is refused, and no row is added beyond the four seeded disputes.
			string sScreen = Run("login E2", "open ManageDisputeApplet - - 501", "set ebDisputedOn 2099-01-01", "click btnSave");

			Assert.Contains("ebDisputedOn = 2099-01-01  !! The dispute date cannot be later than today.", sScreen);
			Assert.Equal("4", Value("SELECT COUNT(*) FROM disputes"));
		}

		[Fact]
		public void AnsweringYesToThePendingWarningLetsAPendingLineItemBeDisputedAndNoDoesNot()
		{
			// Line item 1004 has a Pending state, so the window opens with a warning; answering No
			// makes the save refuse it.
			Assert.Contains("This line item is pending", Run("login E2", "open ManageDisputeApplet - 1004 -"));
			string sScreen = Run("answer No", "set ebReason DUP", "click btnSave");
			Assert.Contains("some line items of the bill could not be disputed", sScreen);
			Assert.Equal("0", Value("SELECT COUNT(*) FROM disputes WHERE line_item_key = 1004"));

			// OK closes the message box before the window is opened again; answering Yes this time
			// lets the same save add the dispute.
			sScreen = Run("answer OK", "open ManageDisputeApplet - 1004 -", "answer Yes", "set ebReason DUP", "click btnSave");

			Assert.DoesNotContain("Window:", sScreen);
			Assert.Equal("1", Value("SELECT COUNT(*) FROM disputes WHERE line_item_key = 1004"));
		}

		[Fact]
		public void DisputesTheSelectedLineItemsAndListsThoseRefused()
		{
			// Bill 101 has pending items, so a warning comes first; the list leaves out the
			// already disputed 1002 (EQP), and row 1 is 1001.
			string sScreen = Run("login E1", "open DisputeLineItemsApplet 101 - -");
			Assert.Contains("Some line items of this bill are pending", sScreen);
			sScreen = Run("answer Yes");
			Assert.Contains("1 | SVC | Service fee", sScreen);
			Assert.DoesNotContain("EQP", sScreen);

			sScreen = Run("popup ebDisputedBy", "pick E3", "popup ebAssignedTo", "pick E4");
			Assert.Contains("ebDisputedByFullName = Cy D Ray", sScreen);
			Assert.Contains("ebAssignedToDesc = Di E Fox", sScreen);
			// Three rows are selected; LATE (1003) has an Immediate state, so it is refused and
			// named in the message, while 1001 and 1004 are saved with the picked people; keys
			// above 4 exclude the seeded disputes.
			sScreen = Run("set ebReason DUP", "select 1 2 3", "click btnSave");

			Assert.Contains("Unable to dispute line item: LATE.", sScreen);
			Assert.DoesNotContain("Window:", sScreen);
			Assert.Equal("1001,1004", Value("SELECT group_concat(line_item_key) FROM disputes WHERE dispute_key > 4 AND disputed_by = 'E3' AND assigned_to = 'E4'"));
		}

		[Fact]
		public void SavingLineItemDisputesWithNoRowSelectedShowsSelectLineItemsAndKeepsTheBill()
		{
			// Bill 102 has only line item 1005.
			string sScreen = Run("login E1", "open DisputeLineItemsApplet 102 - -", "set ebReason DUP", "click btnSave");

			Assert.Contains("Message box: Select at least one line item to dispute.", sScreen);
			Assert.Contains("Window: Dispute Line Items", sScreen);
			// After the message the window still holds bill 102, whose row 1 opens through zoom.
			Assert.Contains("1 | SVC", Run("answer OK", "zoom 1", "click btnClose"));
		}

		[Fact]
		public void EditsAndResolvesADisputeInItsViewer()
		{
			// The viewer opens read-only, with fields disabled until Edit.
			string sScreen = Run("login E1", "open DisputeInfoViewerApplet 1");
			Assert.Contains("lblDisputeTypeName = Line Item", sScreen);
			Assert.Contains("ebAssignedToName = Bob C Kim  (disabled)", sScreen);

			// Saving writes the assignee and comments and sets the fields back to disabled.
			sScreen = Run("click btnEdit", "set ebAssignedTo E3", "set htcDisputeComments Called the customer.", "click btnSave");
			Assert.Contains("ebAssignedToName = Cy D Ray", sScreen);
			Assert.Contains("htcDisputeComments = Called the customer.  (disabled)", sScreen);
			Assert.Equal("E3|Called the customer.", Value("SELECT assigned_to || '|' || comments FROM disputes WHERE dispute_key = 1"));

			// Resolved by defaults to the logged-in Ann B Lee, and once the dispute is resolved
			// the Resolve label is hidden.
			sScreen = Run("click lblResolve", "set ebResolution NOFIX", "click btnSave");

			Assert.Contains("ebResolution = NOFIX", sScreen);
			Assert.Contains("ebResolvedByName = Ann B Lee", sScreen);
			Assert.Contains("lblResolve = Resolve  (hidden)", sScreen);
		}

		[Fact]
		public void ItemViewersOpenOnTheDisputedItemAndTheLineItemsReloadOnClose()
		{
			// Clicking the type label opens the line item viewer on the disputed item, 1002.
			string sScreen = Run("login E1", "open DisputeInfoViewerApplet 1", "click lblDisputeTypeName");
			Assert.Contains("Window: Line Item (ManageLineItemInfoviewerApplet)", sScreen);
			Assert.Contains("ebLineItemCode = EQP  (disabled)", sScreen);

			// Two closes leave both viewers; answering No to the pending warning still opens the
			// list, and zoom 1 opens 1001.
			sScreen = Run("click btnClose", "click btnClose", "open DisputeLineItemsApplet 101 - -", "answer No", "zoom 1");
			Assert.Contains("ebLineItemKey = 1001", sScreen);
			// Marking 1001 disputed behind the window shows that closing the viewer reloads the
			// list, which then drops SVC.
			Database.Execute("UPDATE line_items SET disputed = 1 WHERE line_item_key = 1001");
			sScreen = Run("click btnClose");

			Assert.Contains("Window: Dispute Line Items", sScreen);
			Assert.DoesNotContain("SVC", sScreen);
		}
	}
}
