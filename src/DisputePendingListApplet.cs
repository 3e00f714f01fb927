/*
 * Shows the current user's pending disputes in a to-do list grid and lets them open child applets
 * to assign, resolve or view the selected disputes. InitializeToDoListGrid builds the columns and
 * fills the grid, and PopulateToDoListActionCommands decides which action buttons appear. Each
 * click handler first saves the grid id in applet state and then opens a child applet, passing it
 * the dispute keys of the selected rows. When the child applet closes, its close handler reads
 * that saved id back and reloads the grid. All loading goes through PopulatePendingDisputeGrid,
 * which prefers the live grid control and falls back to the grid state.
 */
using System;
using System.Collections;
using System.Web.UI.WebControls;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.Core.AccessControl;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
    public class DisputePendingListApplet : VisualApplet, IToDoList
    {
        #region Constants


        private const string m_DISPUTECOLLECTIONMoniker =       "Welririx.Billing.DisputeCollection";

        /// <summary>
        /// State key under which the click handlers store the grid id, so that the close handlers
        /// can find the same grid after the child applet returns.
        /// </summary>
        private const string m_SVGRIDID =                       "grdPendingDisputeToReviewList";
        private const string m_DISPUTEASSIGNAPPLETMoniker =     "Welririx.Billing.DisputeAssignApplet";
        private const string m_DISPUTERESOLVEAPPLETMoniker =    "Welririx.Billing.DisputeResolveApplet";
        private const string m_DISPUTEINFOVIEWERAPPLETMoniker = "Welririx.Billing.DisputeInfoViewerApplet";

        /// <summary>
        /// Ids of localized strings that DisplayMessage loads and shows when an action is clicked
        /// with no rows selected.
        /// </summary>
        private const string m_INVALIDSELECTIONFORASSIGN =      "INVALIDSelectionforASSIGN";
        private const string m_INVALIDSELECTIONFORRESOLVE =     "INVALIDSelectionforResolve";
        #endregion


        #region Result Codes local to the applet

        /// <summary>
        /// Numeric codes used as the code of error results raised by this applet; the code for a
        /// missing grid is the one that OnClickAssignPendingDispute reports.
        /// </summary>
        public struct ResultCodesApplet
        {
            #region General NULL parameters
            public static long NULLComponent = 0;
            #endregion General NULL parameters

            public static long FAILEDOperation = 1;
            public static long NOTFOUNDControl = 2; 
        }
        #endregion



        #region Initialize Methods

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result += base.SetDefaultValues();
            return result;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }
        #endregion

        #region Public Methods

        #region Load Default Views

        public override Result InitView()
        {
            Result result = Result.Success;
 

            return result;
        }


        #endregion

        #region Applet Initialization
        
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result += base.InitialLoad();
            return result;
        }


        #endregion

        #endregion

        #region IToDoList Interface implementations

        #region Evented Commands

        #region Handle Evented Commands

        #region Assign Button Click

        /// <summary>
        /// Opens the assign applet with the selected disputes
        /// </summary>
        public Result OnClickAssignPendingDispute(string p_sGridId)
        {
            Result result = Result.Success;
            // The id is saved before the child applet opens because OnDisputeAssignClose gets only
            // the callback arguments and must read the grid id back from state.
            this.SaveStateValue(m_SVGRIDID, p_sGridId);

            GridState myWelririxGrid = GetControlValueContaining(p_sGridId) as GridState;

            if (myWelririxGrid != null)
            {
                if (myWelririxGrid.SelectedRows.Count > 0)
                {
                    // Pass the keys of the disputes to be assigned.
                    ArrayList alList = new ArrayList();
                    foreach (GridState.GridRow disputereview in myWelririxGrid.SelectedRows)
                    {
                        // Every selected row adds its hidden key cell as an int, so selecting
                        // three rows passes a three-element list to the assign applet.
                        alList.Add(Converter.CastToInt(disputereview.Cells["gcDisputeKey"].Value));
                    }

                    // Call the Assign Dispute Applet
                    result += CallChildApplet(m_DISPUTEASSIGNAPPLETMoniker,
                        new EventDelegate(this.OnDisputeAssignClose),
                        alList);
                }
                else
                {
                    // Nothing has been selected
                    result += DisplayMessage(m_INVALIDSELECTIONFORASSIGN);
                }
            }
            else
            {
                // Unlike the resolve handler, a missing grid here adds an error result rather than
                // returning success silently.
                result += new Result(this, ResultCodesApplet.NOTFOUNDControl,
                    ResultSeverity.Error, "Could not find grid state in " + "OnClickAssignPendingDispute().");
            }

            return result;

        }
        #endregion Assign Button Click

        #region Assign Button Close

        public Result OnDisputeAssignClose(params object[] p_objControls)
        {
            Result result = Result.Success;

            String sGridId = Converter.CastToString(this.GetStateValue(m_SVGRIDID));

            // If no id was saved, the handler returns success without touching any grid.
            if (sGridId != null && sGridId != NullDefault.StringDefault)
            {
                //We have to get to the myWelririxGrid so that we can properly fill the grid.
                GridState myWelririxGrid = GetControlValueContaining(sGridId) as GridState;

                if (myWelririxGrid != null)
                {

                    result += PopulatePendingDisputeGrid(myWelririxGrid);

                    // Refresh and clearing the selection run only after a successful reload, so a
                    // failed load leaves the old rows and the selection in place.
                    if (result.IsSuccess)
                    {
                        result += myWelririxGrid.Refresh(true);
                        result += myWelririxGrid.ClearSelections();
                    }
                }
            }

            return result;

        }

        #endregion Assign Button Close

        #region Resolution Button Click

        public Result OnClickResolvePendingDispute(string p_sGridId)
        {
            Result result = Result.Success;

            this.SaveStateValue(m_SVGRIDID, p_sGridId);

            // If the control is missing or is not a GridState, the method returns success and
            // opens nothing.
            Object myUIControl = GetControlValueContaining(p_sGridId);

            if (myUIControl != null)
            {
                GridState myWelririxGrid = myUIControl as GridState;

                if (myWelririxGrid != null)
                {
                    if (myWelririxGrid.SelectedRows.Count > 0)
                    {
                        // Select the Dispute
                        ArrayList alList = new ArrayList();
                        foreach (GridState.GridRow disputereview in myWelririxGrid.SelectedRows)
                        {
                            alList.Add(Converter.CastToInt(disputereview.Cells["gcDisputeKey"].Value));
                        }

                        result += CallChildApplet(m_DISPUTERESOLVEAPPLETMoniker,
                            new EventDelegate(this.OnDisputeResolveClose),
                            alList);
                    }
                    else
                    {
                        // With nothing selected, a localized message is shown instead of opening
                        // the resolve applet.
                        result += DisplayMessage(m_INVALIDSELECTIONFORRESOLVE);
                    }
                }
            }

            return result;

        }

        #region Resolution Applet Close

        public Result OnDisputeResolveClose(params object[] p_objControls)
        {
            Result result = Result.Success;

            // Reads back the id saved by the click handler; because ZoomToDoListGrid also uses
            // this callback, closing the viewer reloads the grid too.
            String sGridId = Converter.CastToString(this.GetStateValue(m_SVGRIDID));

            if (sGridId != null && sGridId != NullDefault.StringDefault)
            {
                //We have to get to the myWelririxGrid so that we can properly fill the grid.
                GridState myWelririxGrid = GetControlValueContaining(sGridId) as GridState;

                if (myWelririxGrid != null)
                {

                    result += PopulatePendingDisputeGrid(myWelririxGrid);

                    if (result.IsSuccess)
                    {
                        // The grid is refreshed, with true passed as the argument, and its
                        // selections cleared only after the reload succeeds.
                        result += myWelririxGrid.Refresh(true);
                        result += myWelririxGrid.ClearSelections();
                    }
                }
            }
            return result;
        }
        #endregion Resolution Applet Close
        #endregion Resolution Button Click

        public Result ZoomToDoListGrid(string p_sGridId)
        {
            Result result = Result.Success;

            // Saves the grid id for OnDisputeResolveClose, which serves as this viewer's close
            // callback.
            this.SaveStateValue(m_SVGRIDID, p_sGridId);

            Object myController = GetControlValueContaining(p_sGridId);

            if (myController != null)
            {

                GridState myWelririxGrid = myController as GridState;
                // Only the first selected row is used, and its key value is passed as it is rather
                // than cast to int or wrapped in a list.
                if (myWelririxGrid != null && myWelririxGrid.SelectedRows.Count > 0)
                {
                    result += CallChildApplet(m_DISPUTEINFOVIEWERAPPLETMoniker,
                        new EventDelegate(this.OnDisputeResolveClose),
                        myWelririxGrid.SelectedRows[0].Cells["gcDisputeKey"].Value);

                } 
            }

            return result;
        }
        #endregion Handle Evented Commands

        #region Initialize Evented Commands

        /// <summary>
        /// Builds four columns in a fixed order: the hidden key, the dispute code, the submission
        /// date and the assignee. It then loads the data. A failure to load a column caption is
        /// added to the result, but the columns are still built.
        /// </summary>
        public Result InitializeToDoListGrid(Grid p_grid, IAccessUser p_user, System.Collections.Specialized.StringDictionary p_parameters)
        {
            Result result = Result.Success;

            #region Create Grid

            // Specify the Grid Id
            p_grid.ID = "grdPendingDisputes";

            // Clear the columns if there are already some
            p_grid.Columns.Clear();

            p_grid.Width = new Unit(60, UnitType.Percentage);

            // Certain Actions can be performed with multiple selections in the grid.
            p_grid.MultiSelect = true;
            p_grid.SortColumn = "gcDisputeKey";

            GridColumn gridColumn;

            // DisputeKey
            string strKey = NullDefault.StringDefault;
            result += ServerApplication.Strings.LoadLocalString(ref strKey, this, "gcDisputeKey");
            gridColumn = new GridColumn("gcDisputeKey", strKey);
            gridColumn.DataType = DataType.Number;
            // The key column is always hidden but still stores the value that the click handlers
            // read from each selected row.
            gridColumn.HideAlways = true;
            gridColumn.Bind = "Dispute.DisputeKey";
            p_grid.Columns.Add(gridColumn);

            // Marks the dispute key as the row key, so rows are identified by that key.
            p_grid.KeyColumn = "gcDisputeKey";


            // Dispute Code
            string strDisputeCode = NullDefault.StringDefault;
            result += ServerApplication.Strings.LoadLocalString(ref strDisputeCode, this, "gcDisputeCode");
            gridColumn = new GridColumn("gcDisputeCode", strDisputeCode);
            gridColumn.DataType = DataType.String;
            gridColumn.ToolTip = strDisputeCode;
            // Clicking a dispute code calls ZoomToDoListGrid, which uses the key column of the
            // row.
            gridColumn.ZoomColumn = "gcDisputeKey";
            gridColumn.ZoomRule = "ZoomToDoListGrid";
            gridColumn.Bind = "Dispute.DisputeCode.Code";
            p_grid.Columns.Add(gridColumn);


            // Submission Date
            string strSubmissionDate = NullDefault.StringDefault;
            result += ServerApplication.Strings.LoadLocalString(ref strSubmissionDate, this, "gcSubmissionDate");
            gridColumn = new GridColumn("gcSubmissionDate", strSubmissionDate);
            gridColumn.DataType = DataType.DateTime;
            gridColumn.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.DateMedium;
            gridColumn.ToolTip = strSubmissionDate;
            gridColumn.Bind = "Dispute.DisputeDateTime";
            p_grid.Columns.Add(gridColumn);

            // Assigned To
            string strAssignedTo = NullDefault.StringDefault;
            result += ServerApplication.Strings.LoadLocalString(ref strAssignedTo, this, "gcAssignedTo");
            gridColumn = new GridColumn("gcAssignedTo", strAssignedTo);
            gridColumn.DataType = DataType.String;
            gridColumn.ToolTip = strAssignedTo;
            gridColumn.Bind = "Dispute.AssignedTo.Name";
            // The assignee column is set to sort by name alphabetically, while the grid's default
            // sort stays on the key.
            gridColumn.SortMethod = GridColumnSortMethod.AZ;
            p_grid.Columns.Add(gridColumn);


            #endregion Create Grid

            // Null is passed because no grid state exists yet, so the data reaches the grid only
            // if FindControl finds it by id.
            result += PopulatePendingDisputeGrid(null);
            return result;
        }

        public Result OnValidate()
        {
            Result result = Result.Success;

            return result;
        }
        #endregion Initialize Evented Commands

        #region Applet Click Commands

        /// <summary>
        /// Each command pairs a caption with the name of the handler method that the click invokes.
        /// </summary>
        public Result PopulateToDoListActionCommands(MenuCommandCollection p_commands)
        {
            Result result = Result.Success;

            p_commands.Add(new MenuCommand("Assign", "OnClickAssignPendingDispute"));
            // Assign is always offered, but Resolve appears only for users who hold this access
            // right.
            if (this.CurrentUser.HasAccess(33349))
            {
                p_commands.Add(new MenuCommand("Resolve", "OnClickResolvePendingDispute"));
            }

            return result;
        }

        #endregion Applet Click Commands

        #endregion Evented Commands

        #region Command Line Access

        /// <summary>
        /// Refreshes the Grid Controller
        /// </summary>
        public Result UpdateToDoListGrid(string p_gridId, GridState p_gsState, IAccessUser p_user, System.Collections.Specialized.StringDictionary p_parameters)
        {
            Result result = Result.Success;
            // Reloads the grid through the same routine used after the child applets close.
            result += PopulatePendingDisputeGrid(p_gsState);
            return result;
        }
        #endregion Command Line Access
        #endregion IToDoList Interface implementations

        #region Private Methods

        /// <summary>
        /// Gets a new dispute collection for the current user and loads the pending disputes
        /// initiated by that user's employee id. If the load succeeds, the data goes to the grid
        /// control when it can be found, and otherwise to the given grid state. If the component
        /// cannot be created, it returns success and no data is loaded.
        /// </summary>
        private Result PopulatePendingDisputeGrid(GridState myWelririxGrid)
        {
            Result myResult = Result.Success;

            IDisputeCollection myDisputeColl = ServerApplication.NewComponent<IDisputeCollection>(this.CurrentUser);

            if (myDisputeColl != null)
            {
                // Load the Pending Disptue for the Current Employee
                myResult += myDisputeColl.LoadPendingDisputesInitiatedBy(this.CurrentUser.Employee.EmployeeID);

                if (myResult.IsSuccess)
                {
                    // A live grid control takes precedence, and the grid state argument is used
                    // only when no control with this id exists.
                    Grid myGrid = this.FindControl("grdPendingDisputes") as Grid;
                    if (myGrid != null)
                    {
                        myResult += myGrid.AddData(myDisputeColl);
                    }
                    else if (myWelririxGrid != null) // Lets try the gridstate.
                    {
                        // The result returned by the grid state's AddData is assigned to myResult,
                        // not added to it.
                        myResult = myWelririxGrid.AddData(myDisputeColl, false, false);
                    }
                }
            }

            return myResult;
        }

        /// <summary>
        /// Looks up the localized text for a message id and opens a message box only if the lookup
        /// succeeded and the text is not empty. When the string service is null, nothing is shown
        /// and success is returned.
        /// </summary>
        private Result DisplayMessage(String sMsgID)
        {
            Result result = Result.Success;
            string sMsg = null;
            if (ServerApplication.Strings != null)
            {
                result += ServerApplication.Strings.LoadLocalString(ref sMsg, this, sMsgID);
            }

            if (result.IsSuccess && sMsg != null && sMsg.Length > 0)
            {
                result += OpenMessageBox(sMsg);
            }
            return result;
        }
        #endregion Private Methods
    }
}
