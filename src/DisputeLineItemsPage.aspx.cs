/*
 * Declares the controls of the add-dispute page that DisputeLineItemsApplet opens as a modal
 * window. The applet finds several of these controls by string IDs equal to the field names, so
 * renaming a field breaks those lookups.
 */
namespace Welririx.Billing
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// Add Dispute Pagelet
	/// </summary>
	public class DisputeLineItemsPage : Welririx.UI.Web.Controls.Page
	{
        #region Variables
        ////////////////////////////////////////////////////////////////////////
        // Services Webcontrols 
        ////////////////////////////////////////////////////////////////////////
        protected HtmlForm			form1;

        protected NavigationBar		navBar;
    
        ////////////////////////////////////////////////////////////////////////
        // Services Buttons 
        ////////////////////////////////////////////////////////////////////////
        protected Button			btnSave;

        protected Button			btnSpacer;

        protected Button			btnClose;

        ////////////////////////////////////////////////////////////////////////
        // Pagelet specific Controls 
        ////////////////////////////////////////////////////////////////////////
        protected GroupArea			gaDispute;

        /// <summary>
        /// The applet shows validation messages beside ebReason, ebDisputedOn, ebAssignedTo and
        /// ebDisputedBy by these IDs.
        /// </summary>
        protected EditBox           ebReason;

        protected EditBox           ebAssignedTo;

        protected EditBox           ebDisputedOn;

        protected EditBox			ebDisputedBy;        
        
        /// <summary>
        /// Filled with the loaded employee's name after an assigned-to change or a reason-popup
        /// selection.
        /// </summary>
        protected EditBox			ebAssignedToDesc;
        
        protected EditBox			ebReasonDesc;

        /// <summary>
        /// Set to the current user's name on first load, and reset whenever the disputed-by value
        /// changes.
        /// </summary>
        protected EditBox			ebDisputedByFullName;
        
        protected GroupArea			gaLineItems;

        /// <summary>
        /// On save, one dispute is added per selected row, keyed by that row's LineItemKey cell;
        /// with no selection, a message is shown instead.
        /// </summary>
        protected Grid               gdLineItems;

        protected GridColumn		gcLineItem;
        
        protected GridColumn		gcDescription;
        
        protected GridColumn		gcType;
        
        protected GridColumn		gcService;
        
        protected GridColumn		gcAmount;
        
        protected GridColumn		gcPaid;
        
        protected GroupArea			gaComments;

        protected HTMLComments		Comments;

        #endregion	

		/// <summary>
		/// Empty handler; the applet drives all of the page's behaviour.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
