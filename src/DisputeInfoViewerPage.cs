/*
 * Declares the controls of a dispute viewer page as protected fields. Page_Load is empty, so this
 * class adds no behaviour of its own beyond the base InfoViewerPage.
 */
namespace Welririx.Billing
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.AccessControl;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Resources;
	
	/// <summary>
	/// Summary description for DisputeInfoViewerPage.
	/// </summary>
	public class DisputeInfoViewerPage : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		protected NavigationBar navbarAssignDispute;
		
		protected Button btnEdit;
		
		protected Button btnSave;
		
		protected Button btnCancel;
		
		protected Button btnSpacer;
		
		protected Button btnClose;

		protected GroupArea gaDisputeInformation;

		protected Label lblType;

		protected Label lblDisputeTypeName;

		protected EditBox ebReason;

		protected EditBox ebAssignedOn;

		protected EditBox ebAssignedTo;

		protected EditBox ebDisputedOn;

		protected EditBox ebDisputedBy;

		protected EditBox ebResolution;

		protected EditBox ebResolvedOn;

		protected EditBox ebResolvedBy;

		protected GroupArea gaComments;

		/// <summary>
		/// Comments for the dispute are shown in their own group area, gaComments, apart from the
		/// dispute fields above.
		/// </summary>
		protected HTMLComments htcDisputeComments;

		protected EditBox ebReasonDescription;

		protected EditBox ebAssignedToName;

		protected EditBox ebDisputedByName;

		protected EditBox ebResolvedByName;

		protected Label lblResolve;
		
		/// <summary>
		/// Nothing runs here on load, so any values these controls show must come from the base
		/// page or the page's own setup.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
