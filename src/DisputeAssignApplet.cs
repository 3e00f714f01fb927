/*
 * Opens a modal page for assigning one or more disputes to an employee and keeps the selected
 * dispute keys in state between requests. InitView checks access, loads the page title, opens the
 * modal window and stores the keys; InitialLoad reads them back and fills the controls. One
 * writable dispute component, created in SetDefaultValues and kept in CompList, holds the chosen
 * employee ID and assignment date. OnClickSave validates that employee, then reuses the same
 * component to load, re-stamp and update each stored key in turn, and closes the view only if
 * every step succeeded.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Resources;

namespace Welririx.Billing
{
	/// 	<summary>
	/// This Applet provides functionality to assign a dispute or multiple disputes to an employee.
	/// </summary>
	public class DisputeAssignApplet : ChildVisualApplet
	{
        #region Constructors

        #endregion

		#region Manifests

        // AppletResultCodes
        private struct AppletResultCodes
        {
            /// <summary>
            /// Codes carried by the error Results this applet creates, telling apart a missing
            /// component, a failed load and a failed message display.
            /// </summary>
            public const Int64 NULLComponent    = 0;
            public const Int64 NOTFOUNDControl  = 1;
            public const Int64 NOTFOUNDData     = 2;
            public const Int64 FAILEDLoad       = 3;
            public const Int64 FAILEDOperation  = 4;
        }

        #endregion

		#region Members

        // Pages
		private const string m_PAGE = "DisputeAssignPage.aspx";

        // Components
        private const string m_DISPUTE              = "Dispute";
        /// <summary>
        /// Monikers passed to NewComponent to create the dispute held in CompList and the employee
        /// used by ValidateEmployee.
        /// </summary>
        private const string m_DISPUTE_MONIKER      = "Welririx.Billing.Dispute";
        private const string m_EMPLOYEE_MONIKER = "Welririx.Resources.Employee";

        // Page attributes
        private const int m_WIDTH                       = 607;
        /// <summary>
        /// Passed with PageUrl to OpenModalWindow in InitView as the modal window's size.
        /// </summary>
        private const int m_HEIGHT                      = 417;

        // Messages
        private const string m_PAGE_TITLE           = "PageTitle";        
        
        // Component Attributes
        private const string m_ASSIGNED_TO_FULL_NAME_EDIT_BOX    = "ebAssignedToFullName";
        /// <summary>
        /// These control IDs match the protected EditBox fields declared on DisputeAssignPage.
        /// </summary>
        private const string m_ASSIGNED_TO_EDIT_BOX             = "ebAssignTo";
        private const string m_ASSIGNED_ON_EDIT_BOX             = "ebAssignedOn";
        private const string m_ASSIGN_DISPUTE_HTMLComments      = "htcAssignDispute";

        // State values
        private const string m_SV_DISPUTE_KEYS_ARRAY_LIST      = "DisputeKeys";

        // Query Params
        private const string m_INVALID_EMPLOYEE_ID      = "InvalidEmployeeId";

        #endregion

		#region Events
     
        #endregion

		#region Overrides

        // PageUrl
        protected override String PageUrl
        {
            get
            {
                // InitView opens this URL as the modal page.
                return PagePath + "/" + m_PAGE;
            }
        }
       
        // SetDefaultValues
        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;
            // Results accumulate with +=, so the base defaults run first and any failure from them
            // skips creating the dispute.
            res += base.SetDefaultValues();

            if (res.IsSuccess)
            {
                // Create a Writable Dispute object in the Applet's COMPLIST
                IDispute dispute = NewComponent(m_DISPUTE_MONIKER, CurrentUser) as IDispute;
                // If the component cannot be created as an IDispute, nothing is registered, and
                // later lookups under m_DISPUTE report a NULLComponent error.
                if (dispute != null)
                {
                    // Registered under the "Dispute" ID, which every later lookup in this applet
                    // uses.
                    CompList.Add(dispute, m_DISPUTE);
                }
            }

            return res;	
        }

        // CleanUpStateSettings
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Drops the stored dispute keys so a later opening starts without the previous
            // selection.
            ClearStateValue(m_SV_DISPUTE_KEYS_ARRAY_LIST);
        }

        #endregion

        #region Actions

        // InitView
        public Result InitView(ArrayList p_alDisputeKey)
        {
            // Returns Success without opening anything when the user lacks access, so a caller
            // sees the same result as for a real open.
            Result res = Result.Success;

            // Without access, don't bother opening Modal View (child Applet)
            if (!CurrentUser.HasAccess(33347))
                return res;

            // Retrieve page title string
            string sPageTitle = NullDefault.StringDefault;
            // The title is looked up by resource key with no format arguments.
            res += ServerApplication.Strings.LoadLocalString(ref sPageTitle, this, m_PAGE_TITLE, new string[0]);

            if (res.IsSuccess)
            {
                // Open Page In ModalView (Child Applet view)
                res += OpenModalWindow(PageUrl, m_WIDTH, m_HEIGHT, sPageTitle);

                // Keys are saved only after the window opened successfully; InitialLoad of the
                // modal page reads them back from state.
                if (res.IsSuccess)
                    SaveStateValue(m_SV_DISPUTE_KEYS_ARRAY_LIST, p_alDisputeKey);
            }

            return res;
        }

        // InitialLoad
		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			res += base.InitialLoad();

			// Only runs after a successful base load; the keys stored by InitView are passed on to
			// fill the controls.
			if (res.IsSuccess)
			{
                // Retrieve State Values
                ArrayList alDisputeKey = GetStateValue(m_SV_DISPUTE_KEYS_ARRAY_LIST) as ArrayList;

                
                // SetControlValues
                res += SetControlValues(alDisputeKey);
            }
			
			return res;
        }

        // OnClickSave
        public Result OnClickSave()
        {
			Result res = Result.Success;

            // Failed page validation returns Success without saving, and the modal view stays
            // open.
            if (!ValidatePageControls())
                return res;

            // Save new Dispute attributes to DB
            IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
            if (dispute != null)
            {
                bool bIsValidEmployee = NullDefault.BoolDefault;
                // Besides setting the flag, this refreshes the full-name box or shows the
                // invalid-ID message beside ebAssignTo; an invalid employee saves nothing.
                res += ValidateEmployee(dispute.AssignedTo.EmployeeID, out bIsValidEmployee);

                if (bIsValidEmployee)
                { 
                    // Copied before the loop because each LoadByKey replaces the component's
                    // fields with the stored dispute's values.
                    string   sEmployeeId   = dispute.AssignedTo.EmployeeID;
                    DateTime dtAssignedOn = dispute.AssignedDateTime;

                    // Retrieve State Values
                    ArrayList alDisputeKey = GetStateValue(m_SV_DISPUTE_KEYS_ARRAY_LIST) as ArrayList;

                    // The single component is reused for every key, and each element must unbox to
                    // Int32. For keys {12, 15}, dispute 12 is loaded, given the employee and date,
                    // and updated, then dispute 15 the same way.
                    foreach (Int32 iDisputeKey in alDisputeKey)
                    {
                        dispute.DisputeKey = iDisputeKey;
                        Result resLoad = dispute.LoadByKey();
                        // A failed load adds both its own result and a FAILEDLoad error, but the
                        // loop still goes on with the remaining keys.
                        res += resLoad;
                        if (resLoad.IsSuccess)
                        {
                             // Set AssignedTo object back - Load resets the component objects
                            dispute.AssignedTo.EmployeeID = sEmployeeId;
                            dispute.AssignedDateTime = dtAssignedOn;
                            res += dispute.Update();
                        }
                        else
                        {
                            res += new Result(this, AppletResultCodes.FAILEDLoad, ResultSeverity.Error, "Unable to load data in OnClickSave().");
                        }
                    }

                    // The view closes only when validation, every load and every update succeeded;
                    // otherwise it stays open with the accumulated errors.
                    if (res.IsSuccess)
                        res += CloseModalView(true);
                }
            }
            else
            {
                res += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnClickSave().");
            }

            return res;
        }

        // OnClickAssignToPopup
		public Result OnClickAssignToPopup()
		{
			Result res = Result.Success;
			// OnAssignToPopupClose is registered as the callback that receives the search result.
			res += OpenGenericSearchWindow(new EventDelegate(OnAssignToPopupClose), true, true);
            return res;
		}

        // OnAssignToPopupClose
        public Result OnAssignToPopupClose(params object[] p_objGState)
        {
            Result res = Result.Success;

            // The grid state arrives as the first argument; a null or empty argument list is
            // ignored and returns Success.
            if (p_objGState != null && p_objGState.Length > 0)
            {
                GridState gs = p_objGState[0] as GridState;
                if (gs != null)
                {
                    IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
                    if (dispute != null)
                    {
                        // Cell 0 of the first selected row is taken as the employee ID; the
                        // displayed name joins cells 2, 3 and 1 with spaces. Only the ID is stored
                        // here, and it is checked against the database at save time.
                        dispute.AssignedTo.EmployeeID = Converter.CastToString(gs.SelectedRows[0].Cells[0].Value);

                        res += SetControlValueContaining(m_ASSIGNED_TO_FULL_NAME_EDIT_BOX,
                            gs.SelectedRows[0].Cells[2].Value + " " + gs.SelectedRows[0].Cells[3].Value + " " + gs.SelectedRows[0].Cells[1].Value);
                    }
                    else
                    {
                        res += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnAssignToPopupClose().");
                    }
                }
            }

            return res;
        }

        #endregion

        #region Methods

        //SetControlValues
        private Result SetControlValues(ArrayList p_alDisputeKey)
        {
			// With one key, that dispute is loaded to show its assignee and its assignment date,
			// or the current time when the date equals the null default. With several keys there
			// is no single assignee, so only the date is set to now. With zero keys, no control is
			// set.
			Result res = Result.Success;
			
            IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
            if (dispute != null)
            {
                if (p_alDisputeKey.Count == 1)
                {
                    dispute.DisputeKey = Converter.CastToInt(p_alDisputeKey[0]);
                    res += dispute.LoadByKey();
                    if (res.IsSuccess)
                    {
                        res += SetControlValue(m_ASSIGNED_TO_FULL_NAME_EDIT_BOX, dispute.AssignedTo.Name);

                        if (res.IsSuccess)
                        {
                            if (dispute.AssignedDateTime != NullDefault.DateTimeDefault)
                                res += SetControlValue(m_ASSIGNED_ON_EDIT_BOX, dispute.AssignedDateTime);
                            else
                                res += SetControlValue(m_ASSIGNED_ON_EDIT_BOX, DateTime.Now);
                        }
                    }
                    else
                    {
                        res += new Result(this, AppletResultCodes.FAILEDLoad, ResultSeverity.Error, "Unable to load data in SetControlValues().");
                    }
                }
                else if (p_alDisputeKey.Count > 1)
                {
                    res += SetControlValue(m_ASSIGNED_ON_EDIT_BOX, DateTime.Now);
                }
            }
			else
			{
                res += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "NULL Dispute object in COMPLIST in SetControlValues().");
			}

            return res;
        }

        // DisplayMessage
        private Result DisplayMessage(string p_sMsgID, string p_sControlID)
        {
            Result res = Result.Success;

            string sMessage = NullDefault.StringDefault;
            res += ServerApplication.Strings.LoadLocalString(ref sMessage, this, p_sMsgID);

            if (res.IsSuccess)
            {
                // An empty control ID shows the message as a warning box; otherwise it is attached
                // as a validation message to the control's decorated name.
                if (p_sControlID.Equals(NullDefault.StringDefault))
                {
                    res += OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.Warning);
                }
                else
                {
                    res += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_sControlID), sMessage));
                }

                // Any failure while displaying adds a FAILEDOperation error.
                if (!res.IsSuccess)
                {
                    res += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Display Message failed in DisplayMessage().");
                }
            }
            else
            {
                res += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
            }

            return res;
        }

        // ValidateEmployee
        private Result ValidateEmployee(string p_sEmployeeId, out bool p_bIsValidEmployeeID)
        {
            Result res = Result.Success;

            // The flag starts false and becomes true only when the load succeeds and finds a row.
            p_bIsValidEmployeeID = NullDefault.BoolDefault;

            IEmployee emp = ServerApplication.NewComponent(m_EMPLOYEE_MONIKER, CurrentUser) as IEmployee;
            if (emp != null)
            {
                emp.EmployeeID = p_sEmployeeId;

                res += emp.LoadByID();

                if (res.IsSuccess)
                {
                    // A missing employee still counts as a successful load, so no data found has
                    // to be checked separately from IsSuccess.
                    if (!res.IsNoDataFound)
                    {
                        p_bIsValidEmployeeID = true;
                        // On success the full-name box is refreshed with the name held in the
                        // database.
                        res += SetControlValueContaining(m_ASSIGNED_TO_FULL_NAME_EDIT_BOX, emp.Name);
                    }
                    else
                    {
                        p_bIsValidEmployeeID = false;
                        res += DisplayMessage(m_INVALID_EMPLOYEE_ID, m_ASSIGNED_TO_EDIT_BOX);
                    }
                }
                else
                {
                    res += new Result(this, AppletResultCodes.FAILEDLoad, ResultSeverity.Error, "Unable to load data in OnChangeAssignedTo().");
                }
            }
			else
			{
                res += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Null Dispute object in COMPLIST in OnChangeAssignedTo().");
			}

            return res;
        }

        #endregion

    }
}
