/*
 * Lists pending disputes in a to-do grid and lets the user assign, resolve or view them through
 * child applets. The grid starts with disputes assigned to the current employee, and supervisors
 * can switch to the disputes of every employee they supervise. The chosen mode is kept in the
 * SVLIST state value ("List" or "ListAll") and the grid ID in SVGRIDID. The child applets' close
 * callbacks and UpdateToDoListGrid read both to reload the same grid in the same mode. Each
 * handler creates a new IDisputeCollection, loads it, then binds it to the grid, and skips later
 * steps once the combined Result is no longer a success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.DataAccess;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing {
  public class DisputePendingToReviewListApplet : VisualApplet, IToDoList {
    #region Private Constants
    /// <summary>
    /// Monikers of the child applets opened by assign, resolve and zoom; each call registers a
    /// close callback on this applet that reloads the grid.
    /// </summary>
    private const string DISPUTEASSIGNAPPLETMoniker = "Welririx.Billing.DisputeAssignApplet";
    private const string DISPUTERESOLVEAPPLETMoniker = "Welririx.Billing.DisputeResolveApplet";
    private const string DISPUTEINFOVIEWERAPPLETMoniker = "Welririx.Billing.DisputeInfoViewerApplet";

    /// <summary>
    /// Used both as the state key holding the ID of the grid last acted on and as the fixed ID that
    /// InitializeToDoListGrid gives the grid.
    /// </summary>
    private const string SVGRIDID = "grdPendingDisputeToReviewList";
    private const string SVACTIONPERFORM = "List";

    /// <summary>
    /// SVLIST is at once the state key and the value meaning own disputes, while SVLISTALL is the
    /// value meaning all supervised employees; the reload paths branch on which value is stored.
    /// </summary>
    private const string SVLIST = "List";
    private const string SVLISTALL = "ListAll";

    /// <summary>
    /// Message IDs that DisplayMessage turns into localized text when assign or resolve is clicked
    /// with no row selected.
    /// </summary>
    private const string INVALIDSELECTIONFORASSIGN = "INVALIDSelectionforASSIGN";
    private const string INVALIDSELECTIONFORRESOLVE = "INVALIDSelectionforResolve";
    #endregion

    #region Applet Methods/Events
    protected override Result SetDefaultValues() {
      Result result = Result.Success;
      result += base.SetDefaultValues();
      return result;
    }
    /// <summary>
    /// Clears the two state keys this applet writes, in addition to whatever the base class clears.
    /// </summary>
    protected override void CleanUpStateSettings() {
      base.CleanUpStateSettings();
      this.ClearStateValue(SVGRIDID);
      this.ClearStateValue(SVLIST);
    }
    /// <summary>
    /// Sets own-disputes mode as the starting value that the close callbacks and UpdateToDoListGrid
    /// read.
    /// </summary>
    public override Result InitView() {
      Result result = Result.Success;
      this.SaveStateValue(SVLIST, SVLIST);
      return result;
    }
    protected override Result InitialLoad() {
      Result result = Result.Success;
      result += base.InitialLoad();
      return result;
    }
    #endregion

    #region UI Methods/Events
    /// <summary>
    /// Loads the disputes pending for the current employee into the named grid and records
    /// own-disputes mode; if the ID does not resolve to a GridState, nothing happens and success is
    /// returned.
    /// </summary>
    public Result OnClickListPendingDisputeToReview(string gridId) {
      Result result = Result.Success;
      GridState disputesListGrid = this.GetControlValueContaining(gridId) as GridState;

      if (disputesListGrid != null) {
        // AddData runs only after a successful load, and Refresh only after successful binding.
        IDisputeCollection disputes = NewComponent<IDisputeCollection>(this.CurrentUser);
        if (disputes != null) {
          result += ListUnresolvedDisputes(disputes);

          if (result.IsSuccess) {
            result += disputesListGrid.AddData(disputes);

            if (result.IsSuccess) result += disputesListGrid.Refresh(refresh: true);
          }
        }
        else {
          result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "DisputeCollection component is null in OnClickListPendingDisputeToReview().");
        }
        // The mode is saved whenever the grid was found, even if loading or binding failed.
        this.SaveStateValue(SVLIST, SVLIST);
      }
      return result;
    }
    /// <summary>
    /// Supervisor variant: loads the disputes of the current employee and of the employees returned
    /// for them as supervisor, then records ListAll mode.
    /// </summary>
    public Result OnClickListAllPendingDisputeToReview(string gridId) {
      Result result = Result.Success;
      GridState disputesListGrid = this.GetControlValueContaining(gridId) as GridState;

      if (disputesListGrid != null) {
        IDisputeCollection disputes = NewComponent<IDisputeCollection>(this.CurrentUser);
        if (disputes != null) {
          result += ListAllUnresolvedDisputes(disputes);

          if (result.IsSuccess) {
            result += disputesListGrid.AddData(disputes);

            if (result.IsSuccess) result += disputesListGrid.Refresh(refresh: true);
          }
        }
        else {
          result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "DisputeCollection component is null in OnClickListAllPendingDisputeToReview().");
        }
        this.SaveStateValue(SVLIST, SVLISTALL);
      }
      return result;
    }
    public Result OnClickAssignPendingDispute(string gridId) {
      Result result = Result.Success;

      // The grid ID is saved first so that OnDisputeAssignClose can find the grid after the assign
      // applet closes.
      this.SaveStateValue(SVGRIDID, gridId);

      GridState pendingDisputes = this.GetControlValueContaining(gridId) as GridState;
      if (pendingDisputes != null) {
        if (pendingDisputes.SelectedRows.Count > 0) {  // Call to Assign applet
          // Collects the hidden gcDisputeKey of each selected row as an int, e.g. selected rows
          // with keys 12 and 40 give an ArrayList {12, 40}, which is passed as the single argument
          // to the assign applet.
          ArrayList selectedDisputes = new ArrayList();
          foreach (GridState.GridRow row in pendingDisputes.SelectedRows) {
            selectedDisputes.Add(Converter.CastToInt(row.Cells["gcDisputeKey"].Value));
          }

          result += this.CallChildApplet(DISPUTEASSIGNAPPLETMoniker, new EventDelegate(OnDisputeAssignClose), new Object[] { selectedDisputes });
        }
        else {
          // With no selection, no child applet opens; a localized message is shown instead.
          result += this.DisplayMessage(INVALIDSELECTIONFORASSIGN);
        }
      }
      else {
        result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Could not find grid state in OnClickAssignPendingDispute().");
      }

      return result;
    }
    /// <summary>
    /// Close callback for the assign applet; its arguments are ignored. It reloads the grid saved
    /// under SVGRIDID in the stored mode, and if the stored value matches neither mode, no load
    /// runs before AddData.
    /// </summary>
    public Result OnDisputeAssignClose(params object[] controls) {
      Result result = Result.Success;

      string gridId = Converter.CastToString(this.GetStateValue(SVGRIDID));
      // NullDefault.StringDefault counts as no saved grid, so there is nothing to refresh.
      if ((gridId != null) && (gridId != NullDefault.StringDefault)) {
        GridState currentGrid = this.GetControlValueContaining(gridId) as GridState;
        if (currentGrid != null) {
          string SVLISTState = Converter.CastToString(this.GetStateValue(SVLIST));

          IDisputeCollection disputes = NewComponent<IDisputeCollection>(this.CurrentUser);
          if (disputes != null) {
            if (SVLISTState == SVLIST) {
              result += LoadUnresolvedDisputes(disputes);
            }
            else if (SVLISTState == SVLISTALL) {
              result += ListAllUnresolvedDisputes(disputes);
            }

            if (result.IsSuccess) {
              result += currentGrid.AddData(disputes);
              if (result.IsSuccess) result += currentGrid.Refresh(refresh: true);
            }
          }
          else {
            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "DisputeCollection component is null in OnDisputeAssignClose().");
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Follows the same flow as assign, but if the control is missing or is not a GridState it
    /// returns success without a message or error Result.
    /// </summary>
    public Result OnClickResolvePendingDispute(string gridId) {
      Result result = Result.Success;

      this.SaveStateValue(SVGRIDID, gridId);

      Object element = this.GetControlValueContaining(gridId);
      if (element != null) {
        GridState pendingDisputes = element as GridState;

        if (pendingDisputes != null) {
          if (pendingDisputes.SelectedRows.Count > 0) {  // Call to Resolve applet
            ArrayList selectedDisputes = new ArrayList();
            foreach (GridState.GridRow row in pendingDisputes.SelectedRows) {
              selectedDisputes.Add(Converter.CastToInt(row.Cells["gcDisputeKey"].Value));
            }

            result += this.CallChildApplet(DISPUTERESOLVEAPPLETMoniker, new EventDelegate(OnDisputeResolveClose), new Object[] { selectedDisputes });
          }
          else {
            result += this.DisplayMessage(INVALIDSELECTIONFORRESOLVE);
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Also serves as the close callback of the info viewer opened by ZoomToDoListGrid, so closing
    /// that viewer reloads the grid the same way.
    /// </summary>
    public Result OnDisputeResolveClose(params object[] controls) {
      Result result = Result.Success;

      string gridId = Converter.CastToString(this.GetStateValue(SVGRIDID));
      if ((gridId != null) && (gridId != NullDefault.StringDefault)) {
        GridState currentGrid = this.GetControlValueContaining(gridId) as GridState;
        if (currentGrid != null) {
          string SVLISTState = Converter.CastToString(this.GetStateValue(SVLIST));

          IDisputeCollection disputes = NewComponent<IDisputeCollection>(this.CurrentUser);
          if (disputes != null) {
            if (SVLISTState == SVLIST) {
              result += LoadUnresolvedDisputes(disputes);
            }
            else if (SVLISTState == SVLISTALL) {
              result += ListAllUnresolvedDisputes(disputes);
            }

            if (result.IsSuccess) {
              result += currentGrid.AddData(disputes);
              if (result.IsSuccess) result += currentGrid.Refresh(refresh: true);
            }
          }
          else {
            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "DisputeCollection component is null in OnDisputeResolveClose().");
          }
        }
      }
      return result;
    }
    #endregion

    #region IToDoList Methods
    /// <summary>
    /// Builds the to-do grid's columns and fills it with the current employee's pending disputes;
    /// the grid gets the fixed ID SVGRIDID, multi-select, and sorting on the key column.
    /// </summary>
    public Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters) {
      Result result = Result.Success;
      // The component is created for the passed user, but the load below filters by the
      // CurrentUser employee ID.
      IDisputeCollection disputes = NewComponent<IDisputeCollection>(user);
      if (disputes != null) {
        grid.ID = SVGRIDID;
        grid.Width = new Unit(75, UnitType.Percentage);

        // Columns are cleared first so that initializing an existing grid again does not add a
        // second set.
        grid.Columns.Clear();
        grid.MultiSelect = true;
        grid.SortColumn = "gcDisputeKey";
        GridColumn column;

        // Dispute Key
        string columnHeader = NullDefault.StringDefault;
        result += ServerApplication.Strings.LoadLocalString(ref columnHeader, this, "gcDisputeKey");
        column = new GridColumn("gcDisputeKey", columnHeader);
        column.DataType = DataType.Integer;
        // The key column is hidden but still bound; KeyColumn, the zoom rule and the selection
        // handlers all read DisputeKey from its gcDisputeKey cells.
        column.HideAlways = true;
        column.Bind = "DisputeKey";
        grid.Columns.Add(column);
        grid.KeyColumn = "gcDisputeKey";

        // Dispute Code
        columnHeader = NullDefault.StringDefault;
        result += ServerApplication.Strings.LoadLocalString(ref columnHeader, this, "gcDisputeCode");
        column = new GridColumn("gcDisputeCode", columnHeader);
        column.DataType = DataType.Text;
        // Clicking a code calls ZoomToDoListGrid, which opens the info viewer for the first
        // selected row's key.
        column.ZoomColumn = "gcDisputeKey";
        column.ZoomRule = "ZoomToDoListGrid";
        column.Bind = "DisputeCode.Code";
        grid.Columns.Add(column);

        //Dispute Submission Date
        columnHeader = NullDefault.StringDefault;
        result += ServerApplication.Strings.LoadLocalString(ref columnHeader, this, "gcSubmissionDate");
        column = new GridColumn("gcSubmissionDate", columnHeader);
        column.DataType = DataType.Date;
        column.Format = EditBox.TextFormats.AbbreviatedDateTime;
        column.ToolTip = columnHeader;
        column.Bind = "DisputeDateTime";
        grid.Columns.Add(column);

        //Dispute Submitted By
        columnHeader = NullDefault.StringDefault;
        result += ServerApplication.Strings.LoadLocalString(ref columnHeader, this, "gcSubmittedBy");
        column = new GridColumn("gcSubmittedBy", columnHeader);
        column.DataType = DataType.Text;
        column.ToolTip = columnHeader;
        column.Bind = "DisputedBy.Name";
        column.SortMethod = GridColumnSortMethod.AZ;
        grid.Columns.Add(column);

        //Dispute Assigned To
        columnHeader = NullDefault.StringDefault;
        result += ServerApplication.Strings.LoadLocalString(ref columnHeader, this, "gcAssignedTo");
        column = new GridColumn("gcAssignedTo", columnHeader);
        column.DataType = DataType.Text;
        column.ToolTip = columnHeader;
        // Only supervisors see Assigned To, and they are also the only users offered List All.
        column.HideAlways = !user.Employee.IsSupervisor;
        column.Bind = "AssignedTo.Name";
        column.SortMethod = GridColumnSortMethod.AZ;
        grid.Columns.Add(column);

        // This path always loads own-disputes mode, whatever mode is saved; result already
        // includes the header lookups, so their outcome also gates AddData.
        result += LoadUnresolvedDisputes(disputes);
        if (result.IsSuccess) {
          result += grid.AddData(disputes);
        }
      }
      else {
        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "DisputeCollection component is null in InitializeToDoListGrid().");
      }
      return result;
    }

    public Result OnValidate() {
      Result result = Result.Success;
      return result;
    }

    /// <summary>
    /// Builds the grid's command menu: List comes first as the double-click default, List All is
    /// added only for supervisors, Assign is always added, and Resolve only when
    /// CurrentUser.HasAccess passes for that access number.
    /// </summary>
    public Result PopulateToDoListActionCommands(MenuCommandCollection commands) {
      Result result = Result.Success;
      // Default command on double-click of the row
      MenuCommand defaultCommand = new MenuCommand("List", "OnClickListPendingDisputeToReview");
      commands.Add(defaultCommand);
      if (this.CurrentUser.Employee.IsSupervisor) {
        defaultCommand = new MenuCommand("List All", "OnClickListAllPendingDisputeToReview");
        commands.Add(defaultCommand);
      }

      // Dispute grid action commands
      MenuCommand assign = new MenuCommand("Assign", "OnClickAssignPendingDispute");
      commands.Add(assign);
      if (this.CurrentUser.HasAccess(33349)) {
        MenuCommand resolve = new MenuCommand("Resolve", "OnClickResolvePendingDispute");
        commands.Add(resolve);
      }

      return result;
    }

    /// <summary>
    /// Saves the grid ID, then opens the info viewer with the first selected row's gcDisputeKey
    /// value as stored, without the int cast used by assign and resolve; with no selection nothing
    /// opens.
    /// </summary>
    public Result ZoomToDoListGrid(string gridId) {
      Result result = Result.Success;
      this.SaveStateValue(SVGRIDID, gridId);

      Object element = this.GetControlValueContaining(gridId);
      if (element != null) {
        GridState pendingDisputes = element as GridState;

        if ((pendingDisputes != null) && (pendingDisputes.SelectedRows.Count > 0)) {
          result += this.CallChildApplet(DISPUTEINFOVIEWERAPPLETMoniker, new EventDelegate(OnDisputeResolveClose), new Object[] { pendingDisputes.SelectedRows[0].Cells["gcDisputeKey"].Value });
        }
      }
      return result;
    }

    /// <summary>
    /// Reloads an existing grid state in the saved mode without calling Refresh; the component uses
    /// the passed user, while both loads filter by CurrentUser.
    /// </summary>
    public Result UpdateToDoListGrid(string gridId, GridState gridState, IAccessUser user, StringDictionary parameters) {
      Result result = Result.Success;
      string SVLISTState = Converter.CastToString(this.GetStateValue(SVLIST));

      IDisputeCollection disputes = NewComponent<IDisputeCollection>(user);
      if (disputes != null) {
        if (SVLISTState == SVLIST) {
          result += LoadUnresolvedDisputes(disputes);
        }
        else if (SVLISTState == SVLISTALL) {
          result += ListAllUnresolvedDisputes(disputes);
        }

        if (result.IsSuccess) result += gridState.AddData(disputes);
      }
      else {
        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "DisputeCollection component is null in UpdateToDoListGrid().");
      }

      return result;
    }
    #endregion

    #region Private
    /// <summary>
    /// Loads the disputes pending for the current employee; the null branch only reports an error
    /// Result.
    /// </summary>
    private Result LoadUnresolvedDisputes(IDisputeCollection disputes) {
      Result result = Result.Success;

      if (disputes != null) {
        result += disputes.LoadPendingDisputesAssignedTo(this.CurrentUser.Employee.EmployeeID);
      }
      else {
        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create DisputeCollections object in LoadUnresolvedDisputes().");
      }

      return result;
    }

    /// <summary>
    /// Gets the IDs of the employees under the current supervisor, then loads disputes for that
    /// list plus the current employee's own ID. A null collection returns plain success, and a
    /// failed employee load stops before any dispute load.
    /// </summary>
    private Result ListAllUnresolvedDisputes(IDisputeCollection disputes) {
      Result result = Result.Success;

      if (disputes != null) {
        ArrayList employeeList;
        result += GetChildEmployeeList(out employeeList);

        if (result.IsSuccess) {
          result += disputes.LoadAllPendingDisputesAssignedTo(employeeList, this.CurrentUser.Employee.EmployeeID);
        }
      }
      return result;
    }

    /// <summary>
    /// employeeList is always assigned, and stays empty if the component cannot be created or the
    /// load fails; failures are reported only through the Result.
    /// </summary>
    private Result GetChildEmployeeList(out ArrayList employeeList) {
      Result result = Result.Success;
      employeeList = new ArrayList();

      IEmployeeCollection employees = NewComponent<IEmployeeCollection>(this.CurrentUser);

      if (employees != null) {
        result += employees.LoadAllEmployeesForSupervisor(this.CurrentUser.Employee.EmployeeID);

        if (result.IsSuccess) {
          foreach (IEmployee employee in employees) {
            employeeList.Add(employee.EmployeeID);
          }
        }
        else {
          result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load data in GetChildEmployeeList().");
        }
      }
      else {
        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create EmployeeCollections object in GetChildEmployeeList().");
      }

      return result;
    }

    /// <summary>
    /// Runs the same load as LoadUnresolvedDisputes; the List command uses it.
    /// </summary>
    private Result ListUnresolvedDisputes(IDisputeCollection disputes) {
      Result result = Result.Success;
      if (disputes != null) {
        result += disputes.LoadPendingDisputesAssignedTo(this.CurrentUser.Employee.EmployeeID);
      }
      else {
        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Unable to create DisputeCollections object in ListUnresolvedDisputes().");
      }

      return result;
    }

    /// <summary>
    /// Looks up the localized text for messageId and shows it in a message box; if the string table
    /// is absent or the text is null or empty, nothing is shown.
    /// </summary>
    private Result DisplayMessage(string messageId) {
      Result result = Result.Success;

      string message = null;
      if (ServerApplication.Strings != null) {
        result += ServerApplication.Strings.LoadLocalString(ref message, this, messageId);
      }

      if (result.IsSuccess && !String.IsNullOrEmpty(message)) {
        result += this.OpenMessageBox(message);
      }

      return result;
    }

    /// <summary>
    /// Codes attached to the error Results this applet creates.
    /// </summary>
    public struct ResultCodesApplet {
      public const long FAILEDLoad = 2;
      public static long NULLComponent = 0;
      public static long FAILEDOperation = 1;
      public static long NOTFOUNDControl = 3;
    }

    #endregion
  }
}
