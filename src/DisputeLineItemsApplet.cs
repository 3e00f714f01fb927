namespace Welririx.Billing
{
    using System;
    using System.Configuration;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.AccessControl;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.Resources;

    /// <summary>
    /// Summary description for DisputeLineItemsApplet.
    /// </summary>
    public class DisputeLineItemsApplet : Welririx.UI.Web.ChildVisualApplet
    {

        #region Constants

        // StateValues

        private const string m_SVIncludeWarnedLineItem = "IncludeWarnedLineItem";

        // Component Keys

        private const string m_DISPUTE = "Dispute";
        private const string m_LINEITEM = "LineItem";
        private const string m_LINEITEMS = "LineItemCollection";
        private const string m_BILL = "Bill";
        private const string m_BILLKEY = "";

        // Default dimensions

        private const int m_WIDTH = 640;
        private const int m_HEIGHT = 632;

        // Component monikers 

        private const string m_DISPUTEREASONSMoniker = "Welririx.Billing.DisputeReasonCollection";
        private const string m_DISPUTE_Moniker = "Welririx.Billing.Dispute";
        private const string m_DISPUTEREASONMoniker = "Welririx.Billing.DisputeReason";

        private const string m_LINEITEM_Moniker = "Welririx.Billing.LineItem";
        private const string m_BILL_Moniker = "Welririx.Billing.Bill";
        private const string m_LINEITEMCOLLECTIONMoniker = "Welririx.Billing.LineItemCollection";

        // Child applet monikers 

        private const string m_LINEITEMINFOVIEWERAPPLETMoniker = "Welririx.Billing.ManageLineItemInfoviewerApplet";
        private const string m_EMPLOYEECOLLECTIONMoniker = "Welririx.Resources.EmployeeCollection";

        // Page definition 

        private const string m_Page = "/DisputeLineItemsPage.aspx";

        // Control keys 

        private const string m_DISPUTEDBYFULLNAMEEditBox = "ebDisputedByFullName";
        private const string m_ASSIGNTOEditBox = "ebAssignedTo";
        private const string m_ASSIGNTODESCEditBox = "ebAssignedToDesc";
        private const string m_REASONEditBox = "ebReason";
        private const string m_DISPUTEDONEditBox = "ebDisputedOn";
        private const string m_DISPUTEDBYEditBox = "ebDisputedBy";
        private const string m_LINEITEMGRIDControl = "gdLineItems";

        private const string m_PAGETITLE = "PageTitle";
        private const string m_INVALIDDATE = "InvalidDate";
        private const string m_UNABLETODISPUTELINEITEMS = "UnableToDisputeLineitems";
        private const string m_SELECTLINEITEMS = "SelectLineItems";
        private const string m_INVALIDEMPLOYEEID = "InvalidEmployeeId";
        private const string m_INVALIDREASONCODE = "InvalidReasonCode";


        // AppletSpecific Errors ID Constants 

        private struct AppletResultCodes
        {
            public const long NULLComponent = 0;
            public const long NOTFOUNDCONTROL = 1;
            public const long NotFoundData = 2;
            public const long FAILEDLoad = 3;
            public const long FAILEDOperation = 4;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the Page filename, pagelets specify RelativeURL
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + m_Page;
            }
        }

        /// <summary>
        /// Set default values defined in the native implementation
        /// </summary>
        /// <returns>Result of action</returns>
        /// <see cref="Welririx.UI.Web.ChildVisualApplet.SetDefaultValues"/>
        protected override Result SetDefaultValues()
        {
            Result rReturnValue = Result.Success;
            rReturnValue += base.SetDefaultValues();
            // Set the default value of IncludeWarnedLineItems state to false
            SaveStateValue(m_SVIncludeWarnedLineItem, false);
            IDispute iDispute;
            if (rReturnValue.IsSuccess)
            {
                iDispute = NewComponent(m_DISPUTE_Moniker, CurrentUser) as IDispute;
                if (iDispute != null)
                    CompList.Add(iDispute, m_DISPUTE);
            }
            ILineItemCollection iLineItemCollection = NewComponent(m_LINEITEMCOLLECTIONMoniker, CurrentUser) as ILineItemCollection;
            if (iLineItemCollection != null)
                CompList.Add(iLineItemCollection, m_LINEITEMS);
            return rReturnValue;
        }

        protected override void CleanUpStateSettings()
        {
            // The warned-items flag is removed together with the base state when this applet's
            // state is cleaned up.
            base.CleanUpStateSettings();
            ClearStateValue(m_SVIncludeWarnedLineItem);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize the Add Dispute AppletPage by setting the Value in
        /// CompList that is required for populating dynamic content,
        /// Ensures that the Component is valid and initialized before
        /// OpenModalWindow
        /// </summary>
        /// <param name="p_iBillKey">BillKey Value</param>
        /// <param name="p_iLineItemKey">LineItemKey Value</param>
        /// <param name="p_iPaymentKey">PaymentKey Value</param>
        /// <returns>Result for whether the method succeed or fail</returns>
        public Result InitView(int p_iBillKey, long p_iLineItemKey, int p_iPaymentKey)
        {
            Result rReturnValue = Result.Success;
            // Without this access right nothing opens and Success is still returned.
            if (CurrentUser.HasAccess(33347))
            {
                string strTitle = NullDefault.StringDefault;
                IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
                if (iDispute != null)
                {
                    // The default int value means no bill was given, so the bill key on the
                    // dispute is left as it is.
                    if (p_iBillKey != NullDefault.IntDefault)
                        iDispute.Bill.BillKey = p_iBillKey;

                    ServerApplication.Strings.LoadLocalString(ref strTitle, this, m_PAGETITLE);
                    rReturnValue += OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, strTitle);
                }
                else
                    rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null Dispute Object in InitView()");
            }
            return rReturnValue;
        }

        /// <summary>
        /// This function is called during the page load of the LayoutPage
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        protected override Result InitialLoad()
        {
            Result rReturnValue = Result.Success;
            // Calling Base InitialLoad to check for the AccessID of the CurrentUser
            rReturnValue += base.InitialLoad();
            if (rReturnValue.IsSuccess)
            {
                // Check Undisputed line Items
                rReturnValue += LoadUnDisputedLineitems();
                if (rReturnValue.IsSuccess)
                {
                    // Populate Disputed by control using currentuser
                    IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
                    if (iDispute != null)
                    {
                        //Created Date
                        iDispute.DisputeDateTime = DateTime.Now;
                        //Created By
                        iDispute.DisputedBy.EmployeeID = CurrentUser.Employee.EmployeeID;
                        // Load Full name of Disputedby based on EmpId
                        rReturnValue += iDispute.DisputedBy.LoadByKey();
                        if (rReturnValue.IsSuccess)
                            rReturnValue += SetControlValueContaining(m_DISPUTEDBYFULLNAMEEditBox, iDispute.DisputedBy.Name);
                    }
                    else
                        rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null Dispute Object in InitialLoad()");
                }
                if (rReturnValue.IsSuccess)
                    rReturnValue += CheckPendingStatesBeforeProcessingDispute();
            }
            return rReturnValue;
        }

        /// <summary>
        /// This event should be called when save is clicked
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnSaveClick()
        {
            Result rReturnValue = Result.Success;
            bool bNotify = NullDefault.BoolDefault;
            bool bDispute = NullDefault.BoolDefault;
            string strAlreadyDisputed = NullDefault.StringDefault;
            string strMsg = NullDefault.StringDefault;
            string strInfo = NullDefault.StringDefault;
            if (ValidatePageControls())
            {
                IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;

                if (iDispute != null)
                {
                    //Check the disputeon, it should not be greater than the current system date
                    if (iDispute.DisputeDateTime > DateTime.Now)
                        rReturnValue += DisplayMessage(m_INVALIDDATE, m_DISPUTEDONEditBox);
                    else
                    {
                        //set the disputeby value if not set through ui
                        if (iDispute.DisputedBy.EmployeeID == NullDefault.StringDefault)
                        {
                            iDispute.DisputedBy.EmployeeID = CurrentUser.Employee.EmployeeID;
                            rReturnValue += iDispute.DisputedBy.Load();
                        }

                        //check reason code is setup to Notify
                        if (rReturnValue.IsSuccess)
                        {
                            // A non-blank log type on the reason code is what turns on
                            // notification for each added dispute.
                            if (iDispute.DisputeCode.LogType.Code.Trim() != NullDefault.StringDefault)
                                bNotify = true;
                        }
                        GridState gsLineItems = GetControlValueContaining(GetDecoratedName(m_LINEITEMGRIDControl)) as GridState;
                        if (gsLineItems != null)
                        {
                            if (gsLineItems.SelectedRows.Count > 0)
                            {
                                //Setting the values which are not available in UI
                                iDispute.Payment.PaymentKey = 1;
                                iDispute.Bill.BillKey = 1;
                                // Cast without a null check: the flag must already have been saved
                                // by SetDefaultValues, otherwise unboxing null throws.
                                bool bIncludeWarnedLineItems = (bool)GetStateValue(m_SVIncludeWarnedLineItem);
                                foreach (GridState.GridRow row in gsLineItems.SelectedRows)
                                {
                                    // Reset for every row so that one row's outcome cannot mark
                                    // the next row as disputed.
                                    bDispute = NullDefault.BoolDefault;
                                    iDispute.LineItem.LineItemKey = Converter.CastToLong(row.Cells.GetByInternalColumnID("LineItemKey").Value);
                                    iDispute.AssignedDateTime = DateTime.Now;
                                    // The line item is loaded before each Add so that its setup
                                    // code is available for the already-disputed list built below.
                                    rReturnValue += iDispute.LineItem.LoadByKey();
                                    if (rReturnValue.IsSuccess)
                                    {
                                        // The same dispute object is reused for every selected
                                        // row; only the line item key and assigned time change
                                        // between calls.
                                        rReturnValue += iDispute.Add(bIncludeWarnedLineItems, bNotify, ref bDispute);
                                        // A false flag after Add means the item was not disputed;
                                        // its setup code is collected with a trailing comma, for
                                        // example "A,B,".
                                        if (!bDispute)
                                            strAlreadyDisputed = strAlreadyDisputed + iDispute.LineItem.LineItemSetup.Code + ",";
                                    }
                                    else
                                        rReturnValue += new Result(this, AppletResultCodes.FAILEDLoad, ResultSeverity.Critical, "Unable to add Dispute record for the selected lineitem in OnSaveClick()");
                                }
                                // Several codes pick the "s" suffix argument; a single code passes
                                // an empty suffix, so the message reads as singular.
                                if (strAlreadyDisputed.Length > 0)
                                {
                                    //Trim ',' at the at the end
                                    string[] strLineItem = strAlreadyDisputed.TrimEnd(',').Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (strLineItem.Length > 1)
                                        ServerApplication.Strings.LoadLocalString(ref strInfo, this, m_UNABLETODISPUTELINEITEMS, new string[] { "s", strAlreadyDisputed.TrimEnd(',') });
                                    else
                                        ServerApplication.Strings.LoadLocalString(ref strInfo, this, m_UNABLETODISPUTELINEITEMS, new string[] { string.Empty, strAlreadyDisputed.TrimEnd(',') });
                                    if (strInfo.Length > 0)
                                        strMsg = string.Format(strInfo, strAlreadyDisputed);

                                    //if there are lineitems already disputed open messagebox
                                    rReturnValue += OpenMessageBox(strMsg, CmdShowMessageBox.MessageBoxButton.Ok);
                                }
                                // The modal view closes only when every row and the message box
                                // succeeded; any failure keeps the page open.
                                if (rReturnValue.IsSuccess)
                                    rReturnValue += CloseModalView(true);
                            }
                            else
                                rReturnValue += DisplayMessage(m_SELECTLINEITEMS, NullDefault.StringDefault);
                        }
                    }
                }
                else
                    rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null Dispute Object in OnSaveClick()");
            }
            return rReturnValue;
        }

        /// <summary>
        /// Event raised when user clicks on the reason code popup button,
        /// Create GenericSearch Control and Open it in the same page
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnClickReasonPopup()
        {
            Result rReturnValue = Result.Success;
            rReturnValue += OpenGenericSearchWindow(new EventDelegate(OnReasonPopupClose), true, true);
            return rReturnValue;
        }

        /// <summary>
        /// Event raised when user clicks on the assigned to popup button,
        /// Create GenericSearch Control and Open it in the same page  
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnClickAssignToPopup()
        {
            Result rReturnValue = Result.Success;
            rReturnValue += OpenGenericSearchWindow(new EventDelegate(OnAssignToPopupClose), true, true);
            return rReturnValue;
        }

        /// <summary>
        /// Event raised when user clicks on the disputed by popup button,
        /// Create GenericSearch Control and Open it in the same page
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnClickDisputedByPopup()
        {
            Result rReturnValue = Result.Success;
            rReturnValue += OpenGenericSearchWindow(new EventDelegate(OnDisputedByClose), true, true);
            return rReturnValue;
        }

        /// <summary>
        /// This Event is raised when the user has selected a disputedy from the popup
        /// </summary>
        /// <param name="objParam">Multiple objects received from the Event to read GridState</param>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnDisputedByClose(params object[] objParam)
        {
            Result rReturnValue = Result.Success;
            if (objParam != null && objParam.Length > 0)
            {
                GridState gsEmp = objParam[0] as GridState;
                // The as-cast result is used without a null check, so the first argument must be a
                // GridState.
                if (gsEmp.SelectedRows.Count > 0)
                {
                    IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
                    if (iDispute != null)
                    {
                        iDispute.DisputedBy.EmployeeID = Converter.CastToString(gsEmp.SelectedRows[0].Cells.GetByInternalColumnID("EmployeeID").Value);
                        rReturnValue += iDispute.DisputedBy.LoadByKey();
                        rReturnValue += SetControlValueContaining(m_DISPUTEDBYFULLNAMEEditBox, iDispute.DisputedBy.Name);
                    }
                    else
                        rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null Dispute Object in OnDisputedByClose()");
                }
            }
            return rReturnValue;
        }

        /// <summary>
        /// This Event is raised when the user has selected an assigned to from the popup
        /// </summary>
        /// <param name="objParam">Multiple objects received from the Event to read GridState</param>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnAssignToPopupClose(params object[] objParam)
        {
            Result rReturnValue = Result.Success;
            if (objParam != null && objParam.Length > 0)
            {
                GridState gsEmp = objParam[0] as GridState;
                // Same rule as OnDisputedByClose: the first argument has to be a GridState that
                // has a selection.
                if (gsEmp.SelectedRows.Count > 0)
                {
                    IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
                    if (iDispute != null)
                    {
                        iDispute.AssignedTo.EmployeeID = Converter.CastToString(gsEmp.SelectedRows[0].Cells.GetByInternalColumnID("EmployeeID").Value);
                        rReturnValue += iDispute.AssignedTo.LoadByKey();
                        rReturnValue += SetControlValueContaining(m_ASSIGNTODESCEditBox, iDispute.AssignedTo.Name);
                    }
                    else
                        rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null Dispute Object in OnAssignToPopupClose()");
                }
            }
            return rReturnValue;
        }

        /// <summary>
        /// This Event is raised when the user has selected a reason code from the popup
        /// </summary>
        /// <param name="objgState">Multiple objects received from the Event to read GridState</param>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnReasonPopupClose(params object[] objgState)
        {
            Result rReturnValue = Result.Success;
            if (objgState != null && objgState.Length > 0)
            {
                GridState gsCode = objgState[0] as GridState;
                if (gsCode != null && gsCode.SelectedRows.Count > 0)
                {
                    IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
                    if (iDispute != null)
                    {
                        //Fill the Disputed Code property
                        iDispute.DisputeCode.Code = Converter.CastToString(gsCode.SelectedRows[0].Cells.GetByInternalColumnID("Code").Value);
                        iDispute.DisputeCode.Description = Converter.CastToString(gsCode.SelectedRows[0].Cells.GetByInternalColumnID("Description").Value);
                        rReturnValue += iDispute.DisputeCode.LoadByKey();
                        //Fill Assignedto Key
                        string strEmployeeKey = Converter.CastToString(gsCode.SelectedRows[0].Cells.GetByInternalColumnID("AssignedTo").Value);
                        // A reason code with no default assignee falls back to the current user as
                        // the assignee.
                        if (strEmployeeKey != NullDefault.StringDefault)
                        {
                            iDispute.AssignedTo.EmployeeID = strEmployeeKey;
                            rReturnValue += iDispute.AssignedTo.LoadByKey();
                        }
                        else
                        {
                            iDispute.AssignedTo.EmployeeID = CurrentUser.Employee.EmployeeID;
                            rReturnValue += iDispute.AssignedTo.LoadByKey();
                        }
                        //If all are success Display the EmployeeFullName in the UI,
                        //with the use of AssignedToDesc EditBox
                        if (rReturnValue.IsSuccess)
                            rReturnValue += SetControlValueContaining(m_ASSIGNTODESCEditBox, iDispute.AssignedTo.Name);
                        // Set only after the reason code and assignee have been filled in.
                        PerformToWindow = true;
                    }
                    else
                        rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null Dispute Object in OnReasonPopupClose()");
                }
            }
            return rReturnValue;
        }

        /// <summary>
        /// Event raised when user clicks  on the LineItem Code in the linetitemsgrid
        /// to view the ManageLineItem InfoviewerPage to drill down the selected record
        /// </summary>
        /// <param name="p_iLineItemKey">LineItemKey tp drilldown into InfoViewer Page</param>
        /// <returns>Result for whether the method succeeds or fail</returns>
		public Result OnClickLineItemCode(long p_iLineItemKey)
		{
			Result					rReturnValue = Result.Success;
			
			// Setup new Child applet and retrieve the ID number
			rReturnValue += CallChildApplet(m_LINEITEMINFOVIEWERAPPLETMoniker, new EventDelegate(OnLineItemInfoviewerClose),
				                            p_iLineItemKey);

			return rReturnValue;
		}

        /// <summary>
        /// This Event is raised when the LineItem InfoviewerPage is closed,
        /// reloads the undisputed lineitems
        /// </summary>
        /// <param name="param">Multiple objects received from the Event</param>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnLineItemInfoviewerClose(params object[] param)
        {
            Result rReturnValue = Result.Success;
            rReturnValue += LoadUnDisputedLineitems();
            return rReturnValue;
        }

        /// <summary>
        /// This Event is raised when the user has changed the value of AssignedTo in the UI
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnChangeAssignedTo()
        {
            Result rReturnValue = Result.Success;
            IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
            if (iDispute != null)
            {
                rReturnValue += iDispute.AssignedTo.LoadByKey();
                if (rReturnValue.IsSuccess)
                {
                    // A successful load that found no row counts as an invalid employee ID and
                    // shows a message next to the edit box.
                    if (!rReturnValue.IsNoDataFound)
                        rReturnValue += SetControlValueContaining(m_ASSIGNTODESCEditBox, iDispute.AssignedTo.Name);
                    else
                        rReturnValue += DisplayMessage(m_INVALIDEMPLOYEEID, m_ASSIGNTOEditBox);
                }
            }
            else
                rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null component Dispute object in OnChangeAssignedTo().");
            return rReturnValue;
        }

        /// <summary>
        /// This Event is raised when the user has changed the value of DisputedBy in the UI
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnChangeDisputedBy()
        {
            Result rReturnValue = Result.Success;
            IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
            if (iDispute != null)
            {
                rReturnValue += iDispute.DisputedBy.LoadByKey();
                if (rReturnValue.IsSuccess)
                {
                    // A missing employee marks the Disputed By box as invalid rather than failing
                    // the call.
                    if (!rReturnValue.IsNoDataFound)
                        rReturnValue += SetControlValueContaining(m_DISPUTEDBYFULLNAMEEditBox, iDispute.DisputedBy.Name);
                    else
                        rReturnValue += DisplayMessage(m_INVALIDEMPLOYEEID, m_DISPUTEDBYEditBox);
                }
            }
            else
                rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null component Dispute object in OnChangeDisputedBy().");
            return rReturnValue;
        }

        /// <summary>
        /// This Event is raised when the user has changed the value of Reason in the UI
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnChangeReason()
        {
            Result rReturnValue = Result.Success;
            IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
            if (iDispute != null)
            {
                rReturnValue += iDispute.DisputeCode.LoadByKey();
                if (rReturnValue.IsSuccess)
                {
                    // A reason code that was not found is reported next to the Reason box.
                    if (rReturnValue.IsNoDataFound)
                        rReturnValue += DisplayMessage(m_INVALIDREASONCODE, m_REASONEditBox);
                }
            }
            else
                rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null component Dispute object in OnChangeReason().");
            return rReturnValue;
        }

        /// <summary>
        /// Callback event for the CmdShowMessageBox command in this Applet
        /// </summary>
        /// <param name="buttons">selection of user from the message box</param>
        /// <returns>Result for whether the method succeeds or fail</returns>
        public Result OnCloseWarningMessage(params object[] buttons)
        {
            Result rReturnValue = Result.Success;
            // The first element is read without a length check, so at least one argument is
            // expected.
            if (buttons[0] != null)
            {
                // User clicked the "Yes" button
                if (Converter.CastToString(buttons[0]).Equals("Yes"))
                    SaveStateValue(m_SVIncludeWarnedLineItem, true);
                // User clicked the "No" button
                else if (Converter.CastToString(buttons[0]).Equals("No"))
                    SaveStateValue(m_SVIncludeWarnedLineItem, false);
            }
            return rReturnValue;
        }

        /// <summary>
        /// This method loads the undisputed lineitems in the grid for the Bill
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        private Result LoadUnDisputedLineitems()
        {
            Result rReturnValue = Result.Success;
            IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
            if (iDispute != null)
            {
                ILineItemCollection iLineItem = CompList.GetByID(m_LINEITEMS) as ILineItemCollection;
                if (iLineItem != null)
                {
                    // Reloads from the bill key held on the dispute, then refreshes the grid so it
                    // shows the current undisputed items.
                    rReturnValue += iLineItem.LoadUnDisputedLineItems(iDispute.Bill.BillKey);
                    if (rReturnValue.IsSuccess)
                    {
                        GridState gsDisputeLineitems = GetControlValueContaining(GetDecoratedName(m_LINEITEMGRIDControl)) as GridState;
                        if (gsDisputeLineitems != null)
                            rReturnValue += gsDisputeLineitems.Refresh(true);
                    }
                }
            }
            else
                rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null Dispute Object in LoadUnDisputedLineitems()");
            return rReturnValue;
        }

        /// <summary>
        /// This method is to set error message for controls or display an Alert Message Box.
        /// </summary>
        /// <param name="p_sMsgID">The key to access the resource</param>
        /// <param name="p_sControlID">Indicates the control that should display the message</param>
        /// <returns>Result for whether the method succeeds or fail</returns>
        private Result DisplayMessage(string p_sMsgID, string p_sControlID)
        {
            Result rReturnValue = Result.Success;
            string strMessage = NullDefault.StringDefault;
            // Load the message from resource
            rReturnValue += ServerApplication.Strings.LoadLocalString(ref strMessage, this, p_sMsgID);
            // If sucessfully loaded the message
            if (rReturnValue.IsSuccess)
            {
                // If no control is specified, open an Alert Message Box
                if (p_sControlID.Equals(NullDefault.StringDefault))
                    rReturnValue += OpenMessageBox(strMessage, CmdShowMessageBox.MessageBoxType.Alert);
                // If control is specified, display the message next to the control
                else
                    rReturnValue += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_sControlID), strMessage));
                if (!rReturnValue.IsSuccess)
                    rReturnValue += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Critical, "Display Message failed in DisplayMessage().");
            }
            else
                rReturnValue += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Critical, "Unable to read resource file in DisplayMessage().");
            return rReturnValue;
        }

        /// <summary>
        /// If past-due or non-assigned line items exist for the dispute bill then warn the user
        /// </summary>
        /// <returns>Result for whether the method succeeds or fail</returns>
        private Result CheckPendingStatesBeforeProcessingDispute()
        {
            Result rReturnValue = Result.Success;
            //stores result returned by financial.checkpendingstate
            bool bResult = NullDefault.BoolDefault;
            string strWarningMsg = NullDefault.StringDefault;
            string strWarningTitle = NullDefault.StringDefault;
            IDispute iDispute = CompList.GetByID(m_DISPUTE) as IDispute;
            if (iDispute != null)
            {
                //Call CheckPendingState functions for the Bill
                if (iDispute.Bill.BillKey > 1)
                {
                    //stores no of undisputed lineitems
                    int iUnDisputedCount = NullDefault.IntDefault;
                    //stores no of overdue lineitems
                    int iOverdueCount = NullDefault.IntDefault;
                    //stores no of pending lineitems
                    int iPendingCount = NullDefault.IntDefault;

                    rReturnValue += iDispute.Bill.LoadByKey();

                    //checkpendingstates
                    if (rReturnValue.IsSuccess)
                        rReturnValue += iDispute.Bill.CheckPendingStatesForBill(LineItemPendingStatus.Undisputed, ref iUnDisputedCount, ref iOverdueCount, ref iPendingCount);

                    //if pending lineitems found display warning message to user
                    //asking whether to continue or discontinue the payment and remove the item
                    if (rReturnValue.IsSuccess && iPendingCount > 0)
                    {
                        bResult = true;
                        rReturnValue += ServerApplication.Strings.LoadLocalString(ref strWarningMsg, this, "WarningForDisputedBill");
                    }

                }

                if (bResult)
                {
                    rReturnValue += ServerApplication.Strings.LoadLocalString(ref strWarningTitle, this, "WarningTitle");
                    rReturnValue += OpenMessageBox(strWarningMsg, CmdShowMessageBox.MessageBoxType.Confirm,
                        strWarningTitle, string.Empty, new EventDelegate(OnCloseWarningMessage), CmdShowMessageBox.MessageBoxButton.YesNo);
                }

            }
            else
                rReturnValue += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Critical, "Null component Dispute in CheckPendingStatesBeforeProcessingDispute().");
            return rReturnValue;
        }

        #endregion
    }
}
