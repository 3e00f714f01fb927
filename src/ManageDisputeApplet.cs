/*
 * Drives the modal page for recording a dispute against a bill, a line item or a payment.
 * SetDefaultValues creates the Dispute component and stores it in CompList under the "Dispute" ID,
 * and the handlers fetch it from there, so it must run before InitView or any event handler.
 * InitView writes the target key onto the dispute and opens the modal page. InitialLoad fills
 * defaults and may ask, through a Yes/No box, whether to include warned line items. Popup
 * callbacks and change handlers fill the reason, assigned-to and disputed-by parts, and
 * OnSaveClick adds the dispute and closes the window with the target key.
 */
namespace Welririx.Billing
{
	using System;
	using System.ComponentModel;

	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;
	using Welririx.Resources;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// Summary description for ManageDisputeApplet.
	/// </summary>
	public class ManageDisputeApplet : ChildVisualApplet
	{
		#region Constants		
		/// <summary>
		/// State key for the answer to the pending-state warning: saved false in SetDefaultValues,
		/// set by OnCloseWarningMessage, read in OnSaveClick and cleared in CleanUpStateSettings.
		/// </summary>
		private const string m_SVIncludeWarnedLineItem = "IncludeWarnedLineItem";
		/// <summary>
		/// Resource ID of the validation message shown when an entered employee ID loads no
		/// employee.
		/// </summary>
		private const string m_INVALIDEMPLOYEEID = "InvalidEmployeeID";
		/// <summary>
		/// Appended to PagePath to build PageUrl, the address of the modal window.
		/// </summary>
		private const string m_Page = "/ManageDisputePage.aspx";
		private const string m_DISPUTEMoniker = "Welririx.Billing.Dispute";
		private const string m_DISPUTEREASONMoniker = "Welririx.Billing.DisputeReason";
		/// <summary>
		/// ID under which the dispute is stored in and fetched from CompList.
		/// </summary>
		private const string m_DISPUTE = "Dispute";

		/// <summary>
		/// Width and height passed to OpenModalWindow in InitView.
		/// </summary>
		private const int	m_WIDTH  = 650;
		private const int	m_HEIGHT = 451;

		/// <summary>
		/// Control IDs matching the EditBox fields on ManageDisputePage; passed to
		/// SetControlValueContaining and DisplayMessage.
		/// </summary>
		private const string m_DISPUTEDBYFULLNAMEEditBox = "ebDisputedByFullName";
		private const string m_DISPUTEDBYEditBox ="ebDisputedBy";
		private const string m_ASSIGNTODESCEditBox ="ebAssignedToDesc";
		private const string m_ASSIGNTOEditBox ="ebAssignedTo";
		private const string m_DISPUTEDONEditBox ="ebDisputedOn";
		private const string m_DISPUTEREASONEditBox ="ebReason";

		#endregion

		#region Properties	
		protected override string PageUrl
		{
			get{ return PagePath + m_Page; }
		}

		#endregion

		#region Public Methods
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result+=base.SetDefaultValues();
			// OnSaveClick unboxes this value with a (bool) cast, so it has to exist before any
			// save; false keeps warned line items out unless the user later answers Yes.
			SaveStateValue(m_SVIncludeWarnedLineItem, false);
            IDispute dispute = NewComponent(m_DISPUTEMoniker, this.CurrentUser) as IDispute;
			// When NewComponent yields nothing usable, no dispute is stored and every handler that
			// needs it reports a NULLComponent result.
			if(dispute != null)
			{
				CompList.Add(dispute, m_DISPUTE);
			}

			return result;
		}

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();


            // Removes the flag so the next use of the applet starts again from the false set in
            // SetDefaultValues.
            ClearStateValue(m_SVIncludeWarnedLineItem);
        }


		/// <summary>
		/// Callers pass the NullDefault value for each key they do not use. Without view access
		/// this returns Success and opens nothing.
		/// </summary>
		public Result InitView(int p_iBillKey,long p_iLineItemKey,int p_iPaymentKey)
		{
			Result result = Result.Success;

			if(this.CurrentUser.HasAccess((int)DisputeAccess.ViewAccess))
			{
				IDispute dispute =  CompList.GetByID(m_DISPUTE) as IDispute;
				if(dispute != null)
				{
					string sPageTitle = NullDefault.StringDefault;
					// GetTitle also writes the keys onto the dispute that
					// CheckPendingStatesBeforeProcessingDispute and OnSaveClick later test.
					result += GetTitle(p_iBillKey, p_iLineItemKey, p_iPaymentKey, ref sPageTitle, dispute);
					result += OpenModalWindow(PageUrl, m_WIDTH, m_HEIGHT, sPageTitle);			
				}
				else
				{
					result += new Result(this,AppletResultCodes.NULLComponent, ResultSeverity.SpecificError,"Null Component Dispute in InitView().");
				}
			}


			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();
			// Each step runs only while the accumulated result is still a success, so a failed
			// default fill skips the pending-state check.
			if(result.IsSuccess)
			{
				result += SetDefaults();
			}
			if(result.IsSuccess)
			{
				result+=CheckPendingStatesBeforeProcessingDispute();
			}
			return result;
		}

		/// <summary>
		/// Callback of the assign-to search window. Only the first selected row is used: cell 0 is
		/// the employee ID, and cells 2, 3 and 1 are joined with single spaces for the description,
		/// e.g. cells 1 to 3 holding "C", "A", "B" give "A B C". Null or empty arguments, or no
		/// selected row, return Success and change nothing.
		/// </summary>
		public Result OnAssignToPopupClose(params object[] p_objParam)
		{
			Result result = Result.Success;

			if (p_objParam != null && p_objParam.Length > 0)
			{
				GridState gsState = p_objParam[0] as GridState;
				if(gsState != null)
				{
					if(gsState.SelectedRows.Count > 0)
					{				
						IDispute dispute =  CompList.GetByID(m_DISPUTE) as IDispute;
						if(dispute != null)
						{
							dispute.AssignedTo.EmployeeID = Converter.CastToString(gsState.SelectedRows[0].Cells[0].Value);
							result += SetControlValueContaining(m_ASSIGNTODESCEditBox, gsState.SelectedRows[0].Cells[2].Value	+ " " +  gsState.SelectedRows[0].Cells[3].Value +  " "  + gsState.SelectedRows[0].Cells[1].Value );
						}
						else
						{
							result += new Result(this, AppletResultCodes.NULLComponent, 
								ResultSeverity.SpecificError, "NULL object in Dispute in OnAssignToPopupClose().");
						}
					}				
				}
				else
				{
					result += new Result(this, AppletResultCodes.NULLComponent, 
						ResultSeverity.SpecificError, "NULL GridSate in OnAssignToPopupClose().");
				}
			}

			return result;
		}
		        
		public Result OnClickAssignToPopup()
		{
			Result result = Result.Success;

			// Registers OnAssignToPopupClose as the callback, which reads its first argument as a
			// GridState.
			result += OpenGenericSearchWindow(new EventDelegate(OnAssignToPopupClose),true,true);
			
			return result;
		}

		/// <summary>
		/// Clears the description first so a stale name never remains beside an ID that fails to
		/// load. Because results accumulate, IsNoDataFound tests the combined result, and a missing
		/// employee puts the InvalidEmployeeID message on the assigned-to box.
		/// </summary>
		public Result OnChangeAssignedTo()
		{
			Result result = Result.Success;

			result += SetControlValueContaining(m_ASSIGNTODESCEditBox,NullDefault.StringDefault);
			if(result.IsSuccess)
			{
				IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
				if(dispute != null)
				{
					result += dispute.AssignedTo.LoadByKey();
					if(result.IsSuccess)
					{
						if(!result.IsNoDataFound)
						{
							result += SetControlValueContaining(m_ASSIGNTODESCEditBox,dispute.AssignedTo.Name);							
						}
						else
						{
							result += DisplayMessage(m_INVALIDEMPLOYEEID, m_ASSIGNTOEditBox);
						}
					}
					else
					{
						result += new Result(this, AppletResultCodes.FAILEDLoad, 
							ResultSeverity.SpecificError, "Failed load employee AssignTo in OnChangeAssignedTo().");
					}
				}
				else
				{
					result += new Result(this, AppletResultCodes.NULLComponent, 
						ResultSeverity.SpecificError, "Null component Dispute Collection object in OnChangeAssignedTo().");
				}
			}
			else
			{
				result += new Result(this, AppletResultCodes.FAILEDOperation, 
					ResultSeverity.SpecificError, "Unable to set Empty value in Assign To EditBox in OnChangeAssignedTo().");
			}

			return result;
		}

		/// <summary>
		/// Same pattern as OnChangeAssignedTo, applied to the disputed-by employee and its
		/// full-name box.
		/// </summary>
		public Result OnChangeDisputedBy()
		{
			Result result = Result.Success;

			result += SetControlValueContaining(m_DISPUTEDBYFULLNAMEEditBox,NullDefault.StringDefault);
			if(result.IsSuccess)
			{
				IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
				if(dispute != null)
				{
					result += dispute.DisputedBy.LoadByKey();
					if(result.IsSuccess)
					{
						if(!result.IsNoDataFound)
						{		
							result += SetControlValueContaining(m_DISPUTEDBYFULLNAMEEditBox, dispute.DisputedBy.Name);
						}
						else
						{
							result += DisplayMessage(m_INVALIDEMPLOYEEID, m_DISPUTEDBYEditBox);
						}
					}
					else
					{
						result += new Result(this, AppletResultCodes.FAILEDLoad, 
							ResultSeverity.SpecificError, "Failed load DisputedBy EmployeeID in OnChangeDisputedBy().");
					}
				}
				else
				{
					result += new Result(this, AppletResultCodes.NULLComponent, 
						ResultSeverity.SpecificError, "Null component Dispute object in OnChangeDisputedBy().");
				}
			}
			else
			{
				result += new Result(this, AppletResultCodes.NULLComponent, 
					ResultSeverity.SpecificError, "Control Not found DisputedBy in OnChangeDisputedBy().");
			}

			return result;
		}

		/// <summary>
		/// After the reason code loads, the employee assigned to that reason replaces the dispute's
		/// AssignedTo ID and fills the description. A failed load adds no result of its own and
		/// leaves the assignment unchanged.
		/// </summary>
		public Result OnChangeReason()
		{		
			Result result = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
			if(dispute != null)
			{
				result += dispute.DisputeCode.LoadByKey();
				if(result.IsSuccess)
				{
					if(!result.IsNoDataFound)
					{
						dispute.AssignedTo.EmployeeID = dispute.DisputeCode.AssignedTo.EmployeeID;
						result += SetControlValueContaining(m_ASSIGNTODESCEditBox, dispute.DisputeCode.AssignedTo.Name);
					}
					else
					{
						result += DisplayMessage("InvalidReasonCode", m_DISPUTEREASONEditBox);					
					}
				}
			}
			else
			{
				result += new Result(this, AppletResultCodes.NULLComponent, 
					ResultSeverity.SpecificError, "Null component Dispute object in OnChangeReason().");
			}

			return result;			
		}

		public Result OnClickReasonPopup()
		{
			Result result = Result.Success;

			// OnReasonPopupClose receives the grid state of the reason search window.
			result += OpenGenericSearchWindow(new EventDelegate(OnReasonPopupClose),true,true);
			
			return result;
		}

		public Result OnClickDisputedByPopup()
		{
			Result result = Result.Success;

			// OnDisputedByClose receives the grid state of the disputed-by search window.
			result += OpenGenericSearchWindow(new EventDelegate(OnDisputedByClose),true,true);
			
			return result;
		}

		/// <summary>
		/// Uses the same row layout as OnAssignToPopupClose: cell 0 is the ID, and cells 2, 3 and 1
		/// form the shown name.
		/// </summary>
		public Result OnDisputedByClose(params object[] p_objParam)
		{
			Result result = Result.Success;

			if (p_objParam != null && p_objParam.Length > 0)
			{
				GridState gsState = p_objParam[0] as GridState;
				if(gsState != null)
				{
					if(gsState.SelectedRows.Count > 0)
					{
						IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
						if(dispute != null)
						{
							dispute.DisputedBy.EmployeeID = Converter.CastToString(gsState.SelectedRows[0].Cells[0].Value);
							result += SetControlValueContaining(m_DISPUTEDBYFULLNAMEEditBox, gsState.SelectedRows[0].Cells[2].Value	+ " " +  gsState.SelectedRows[0].Cells[3].Value +  " "  + gsState.SelectedRows[0].Cells[1].Value );
						}
						else
						{
							result += new Result(this, AppletResultCodes.NULLComponent, 
								ResultSeverity.SpecificError, "Null component Dispute in OnDisputedByClose().");
						}
					}				
				}
				else
				{
					result += new Result(this, AppletResultCodes.NOTFOUNDCONTROL, 
						ResultSeverity.SpecificError, "Null GridState in OnDisputedByClose().");
				}
			}

			return result;
		}

		/// <summary>
		/// Row layout of the reason search: cell 0 is the code, cell 1 the description and cell 2
		/// the employee ID of the default assignee.
		/// </summary>
		public Result OnReasonPopupClose(params object[] p_objgState)
		{
			Result result = Result.Success;

			if (p_objgState != null && p_objgState.Length > 0)
			{
				GridState gsState = p_objgState[0] as GridState;
				if(gsState != null)
				{	
					if(gsState.SelectedRows.Count > 0)
					{
						IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
						if(dispute != null)
						{						
							dispute.DisputeCode.Code = Converter.CastToString(gsState.SelectedRows[0].Cells[0].Value);
							dispute.DisputeCode.Description = Converter.CastToString(gsState.SelectedRows[0].Cells[1].Value);
							result += dispute.DisputeCode.LoadByKey();
							dispute.AssignedTo.EmployeeID = Converter.CastToString(gsState.SelectedRows[0].Cells[2].Value);
							result += dispute.AssignedTo.LoadByKey();
							
							// Covers both loads, so a failure or an empty result in either one
							// clears the assigned-to description.
							if(result.IsSuccess && !result.IsNoDataFound)
							{
								result += SetControlValueContaining(m_ASSIGNTODESCEditBox, dispute.AssignedTo.Name);
							}
							else
							{
								result += SetControlValueContaining(m_ASSIGNTODESCEditBox, NullDefault.StringDefault);
							}
							PerformToWindow = true;
						}
						else
						{
							result += new Result(this, AppletResultCodes.NULLComponent, 
								ResultSeverity.SpecificError, "NULL object in Dispute in OnReasonPopupClose().");
						}
					}
				}
				else
				{
					result += new Result(this, AppletResultCodes.NOTFOUNDCONTROL, 
						ResultSeverity.SpecificError, "NULL GridState in OnReasonPopupClose().");
				}
			}

			return result;
		}
				
		public Result OnSaveClick()
		{
			Result result = Result.Success;

			// When page validation fails this returns Success without adding anything.
			if(ValidatePageControls())
			{
				bool shouldStopProcessing = NullDefault.BoolDefault;
				bool notify = NullDefault.BoolDefault;

				// Holds true only if the user answered Yes to the pending-state warning.
				bool includeWarnedLineItem = (bool)GetStateValue(m_SVIncludeWarnedLineItem);

				IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
				if(dispute != null)
				{
					// A dispute time later than now is rejected with a message on the disputed-on
					// box, and nothing is saved.
					if(dispute.DisputeDateTime > DateTime.Now)
					{
						result += DisplayMessage("InvalidDate", m_DISPUTEDONEditBox);
					}
					else
					{	
					
						// Empty assignee or disputer IDs fall back to the current user's employee
						// ID.
						if(dispute.AssignedTo.EmployeeID == NullDefault.StringDefault)
						{
							dispute.AssignedTo.EmployeeID = CurrentUser.Employee.EmployeeID;
						}
						if(dispute.DisputedBy.EmployeeID == NullDefault.StringDefault)
						{
							dispute.DisputedBy.EmployeeID = CurrentUser.Employee.EmployeeID;
						}
						// A dispute reason carrying a non-blank log type code turns on
						// notification for the added dispute.
						if(dispute.DisputeCode.LogType.Code.Trim()!= NullDefault.StringDefault)
						{
							notify = true;
						}
						dispute.AssignedDateTime = DateTime.Now;
						// Add reports through shouldStopProcessing whether the window may close
						// for bill and line-item disputes.
						result += dispute.Add(includeWarnedLineItem, notify, ref shouldStopProcessing);
						if(result.IsSuccess)
						{
							// The target is chosen in the order bill, line item, payment, and the
							// first key that is not NoKeyProvided wins. For a bill or line item
							// the window closes only when shouldStopProcessing is true; otherwise
							// a message box is shown and the window stays open. A payment dispute
							// always closes the window, and with no key set the dispute is added
							// but nothing closes.
							if(dispute.Bill.BillKey != (int)EntryPoints.NoKeyProvided)
							{
								if(shouldStopProcessing)
								{
									result += CloseModalView(true,dispute.Bill.BillKey);
								}
								else
								{
									result += DisplayMessage("PermisiondeniedOnSomeLineItem", NullDefault.StringDefault);
								}
							}
							else if (dispute.LineItem.LineItemKey != (long)EntryPoints.NoKeyProvided)
							{
								if(shouldStopProcessing)
								{
									result += CloseModalView(true,dispute.LineItem.LineItemKey);
								}
								else
								{
									result += DisplayMessage("PermisiondeniedOnSomeLineItem", NullDefault.StringDefault);
								}
							}
							else if(dispute.Payment.PaymentKey != (int)EntryPoints.NoKeyProvided)
							{
								result += CloseModalView(true,dispute.Payment.PaymentKey);
							}
						}
						else
						{
							result += new Result(this, AppletResultCodes.FAILEDOperation, 
								ResultSeverity.SpecificError, "Unable to Add Dispute in OnSaveClick().");
						}
					}
				}
				else
				{
					result += new Result(this, AppletResultCodes.NULLComponent, 
						ResultSeverity.SpecificError, "Null component Dispute in OnSaveClick().");
				}
			}
					
			return result;
		}

		/// <summary>
		/// Callback of the Yes/No warning box: "Yes" stores true, "No" stores false, and any other
		/// value leaves the flag unchanged.
		/// </summary>
		public Result OnCloseWarningMessage(params object[] buttons) 
		{
			Result result = Result.Success;
			if (buttons[0] != null)
			{
				if (Converter.CastToString(buttons[0]).Equals("Yes"))
				{
					this.SaveStateValue(m_SVIncludeWarnedLineItem, true);
				}
				else if (Converter.CastToString(buttons[0]).Equals("No"))
				{
					this.SaveStateValue(m_SVIncludeWarnedLineItem, false);				
				}
			}
			return result;
		}
		#endregion
		
		#region Private 
		/// <summary>
		/// Only bill or line-item disputes are checked, with the bill taking precedence; a
		/// payment-only dispute passes straight through. A key must be greater than NoKeyProvided,
		/// not merely different from it.
		/// </summary>
		private Result CheckPendingStatesBeforeProcessingDispute()
		{
			Result result = Result.Success;

			bool bPendingStatesEncountered = NullDefault.BoolDefault;
			string sDisputeMessage = NullDefault.StringDefault;
			string sWarningTitle = NullDefault.StringDefault;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
			if(dispute != null)
			{
				if(dispute.Bill.BillKey > (int)EntryPoints.NoKeyProvided)
				{
					//load for check pending state for an existing bill
					int iDisputeCnt = NullDefault.IntDefault;
					int iErrorCnt =  NullDefault.IntDefault;
					int iWarnCnt = NullDefault.IntDefault;
					result += dispute.Bill.LoadByKey();
					if(result.IsSuccess)
					{
						// Fills the dispute, error and warning counts through ref for line items
						// pending the Disputed status.
						result += dispute.Bill.CheckPendingStatesForBill(LineItemPendingStatus.Disputed, ref iDisputeCnt, ref iErrorCnt, ref iWarnCnt);
					}
					if(result.IsSuccess)
					{
						// Errors outrank warnings: 1 error and 3 warnings show only
						// DisputeBillNotPossible, no question is asked, and the flag stays false.
						if(iErrorCnt>0)
						{
							//Error Not Possible for that bill since ignore billlineitem inuse was false
							result += DisplayMessage("DisputeBillNotPossible", NullDefault.StringDefault);
						}
						else if(iWarnCnt > 0)
						{
							//Warning In state save the confirmation return to function will process.
							bPendingStatesEncountered = true;
							result += Strings.LoadLocalString(ref sDisputeMessage, this, "WarningForDisputedBill");
						}
					}
				}
				else if(dispute.LineItem.LineItemKey > (long)EntryPoints.NoKeyProvided)
				{
					//load for check pending state for an existing lineitem
					ILineItemPendingStates lineItemPendingStates = this.NewComponent<ILineItemPendingStates>(this.CurrentUser);
					LineItemPendingStateAction action = LineItemPendingStateAction.Ignore;
		
					if(lineItemPendingStates != null)
					{
						// Immediate blocks the dispute, Pending raises the warning, and any other
						// action, including the initial Ignore, proceeds silently.
						result += lineItemPendingStates.GetLineItemPendingStateAction(LineItemPendingStatus.Disputed, dispute.LineItem.LineItemKey, out action);
						if(result.IsSuccess)
						{					
							if(action == LineItemPendingStateAction.Immediate)
							{
								//Error Not Possible for that bill since ignore billlineitem inuse was false
								result += DisplayMessage("DisputeLineItemNotPossible", NullDefault.StringDefault);
							}
							else if (action == LineItemPendingStateAction.Pending)
							{
								//Warning In state save the confirmation return to function will process.
								bPendingStatesEncountered = true;								
								result += Strings.LoadLocalString(ref sDisputeMessage, this, "WarningForDisputedLineItem");
							}
						}
					}
				}
				// One Yes/No box serves both cases. The answer arrives later through
				// OnCloseWarningMessage, and until then the flag keeps the false saved by
				// SetDefaultValues.
				if(bPendingStatesEncountered)
				{
					result += Strings.LoadLocalString(ref sWarningTitle, this, "WarningTitle");

					result += OpenMessageBox(sDisputeMessage, CmdShowMessageBox.MessageBoxType.YesNo, sWarningTitle, string.Empty, new EventDelegate(OnCloseWarningMessage), CmdShowMessageBox.MessageBoxButton.DefaultCancel);
				}
			}
			else
			{
				result += new Result(this, AppletResultCodes.NULLComponent, 
					ResultSeverity.SpecificError, "Null component Dispute in CheckPendingStatesBeforeProcessingDispute().");
			}
			return result;
		}

		/// <summary>
		/// Loads the localized text for the message ID. A control ID equal to
		/// NullDefault.StringDefault shows an error message box; any other ID attaches the text as
		/// a validation message to that control's decorated name.
		/// </summary>
		private Result DisplayMessage(string p_sMsgID, string p_sControlID)
		{
			Result result = Result.Success;
			string sMessage = NullDefault.StringDefault;

			result += Strings.LoadLocalString(ref sMessage, this, p_sMsgID);	
			if(result.IsSuccess)
			{
				if(p_sControlID.Equals(NullDefault.StringDefault))
				{
					result += OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.Error);
				}
				else
				{
					result += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_sControlID),sMessage));
				}

				// Tests the accumulated result, so a load that succeeded cannot hide a failed
				// display.
				if(!result.IsSuccess)
				{
					result += new Result(this, AppletResultCodes.FAILEDOperation, 
						ResultSeverity.SpecificError, "Display Message failed in DisplayMessage().");
				}
			}
			else
			{
				result += new Result(this, AppletResultCodes.FAILEDOperation, 
					ResultSeverity.SpecificError, "Unable to read resource file in DisplayMessage().");
			}

			return result;
		}
		
		/// <summary>
		/// Each key that differs from its NullDefault value is written to the dispute and loads a
		/// page title. Later loads overwrite sPageTitle, so when several keys are given the payment
		/// title beats the line-item title, which beats the bill title. Absent keys become
		/// NoKeyProvided, which is what later checks test.
		/// </summary>
		private Result  GetTitle(int p_iBillKey,long p_iLineItemKey,int p_iPaymentKey, ref string sPageTitle, IDispute p_objDispute)
		{
			Result result = Result.Success;

			if(p_iBillKey != NullDefault.IntDefault)
			{
				p_objDispute.Bill.BillKey = p_iBillKey;
				result += Strings.LoadLocalString(ref sPageTitle, this, "BILLPAGETitle");
			}
			else
			{
				p_objDispute.Bill.BillKey = (int) EntryPoints.NoKeyProvided;
			}

			if(p_iLineItemKey != NullDefault.LongDefault)
			{
				p_objDispute.LineItem.LineItemKey = p_iLineItemKey;
				result += Strings.LoadLocalString(ref sPageTitle, this, "LINEITEMPAGETitle");
			}
			else
			{
				p_objDispute.LineItem.LineItemKey = (long)EntryPoints.NoKeyProvided;
			}

			if(p_iPaymentKey != NullDefault.IntDefault)
			{
				p_objDispute.Payment.PaymentKey = p_iPaymentKey;
				result += Strings.LoadLocalString(ref sPageTitle, this, "PAYMENTPAGETitle");
			}
			else
			{
				p_objDispute.Payment.PaymentKey =  (int)EntryPoints.NoKeyProvided;
			}

			return result;
		}

		/// <summary>
		/// Prefills the dispute time with now and the disputer with the current user's employee,
		/// including the full-name box; the user may change both before saving.
		/// </summary>
		private Result SetDefaults()
		{
			Result result = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
			if(dispute != null)
			{
				dispute.DisputeDateTime = DateTime.Now;
				dispute.DisputedBy.EmployeeID = CurrentUser.UserInfo.Employee.EmployeeID;
				result += SetControlValueContaining(m_DISPUTEDBYFULLNAMEEditBox, CurrentUser.UserInfo.Employee.Name);
			}
			else
			{
				result += new Result(this, AppletResultCodes.NULLComponent, 
					ResultSeverity.SpecificError, "Null component Dispute in SetDefaults().");
			}

			return result;

		}
		#endregion

		 /// <summary>
		 /// Local codes passed to Result; NOTFOUNDCONTROL is also used for a null grid state in two
		 /// callbacks.
		 /// </summary>
		 private struct AppletResultCodes
		{
			public const long NULLComponent= 0;
			public const long FAILEDOperation = 1;
			public const long FAILEDLoad = 2;
			public const long NOTFOUNDCONTROL = 3;
		}
	}
}
