/*
 * Declares the server controls of the dispute page that ManageDisputeApplet opens as a modal
 * window; Page_Load does nothing, so the applet does all filling and checking.
 */
namespace Welririx.Billing
{
	using System;

	using Welririx.UI.Web;
	using Welririx.Core;
	using Welririx.Core.Business;

	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Summary description for ManageDisputePage.
	/// </summary>
	public class ManageDisputePage : Page
	{
		#region Controls Declaration

		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected Welririx.UI.Web.Controls.NavigationBar	navBar;
		protected Welririx.UI.Web.Controls.Button			btnSave;
		protected Welririx.UI.Web.Controls.Button			btnSpacer;
		protected Welririx.UI.Web.Controls.Button			btnClose;
		
		/// <summary>
		/// The edit box field names match the control IDs held in the applet's constants, so
		/// renaming one means changing the other.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupArea	gaDispute;
		protected Welririx.UI.Web.Controls.EditBox			ebReason;
		protected Welririx.UI.Web.Controls.EditBox			ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox			ebDisputedOn;
		protected Welririx.UI.Web.Controls.EditBox			ebDisputedBy;
		protected Welririx.UI.Web.Controls.EditBox			ebAssignedToDesc;
		protected Welririx.UI.Web.Controls.EditBox			ebReasonDesc;
		protected Welririx.UI.Web.Controls.EditBox			ebDisputedByFullName;

		protected Welririx.UI.Web.Controls.GroupArea	gaComments;
		protected Welririx.UI.Web.Controls.HTMLComments		Comments;

		#endregion


		#region Page Loading
		/// <summary>
		/// Left empty; values reach the controls through the applet.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		
		}
		#endregion

	}

}
