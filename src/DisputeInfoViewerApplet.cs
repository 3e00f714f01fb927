using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for DisputeInfoViewerApplet.
	/// </summary>
	public class DisputeInfoViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		/// <summary>
		/// Codes reported on the Results this applet raises; the value is passed as the Result
		/// code.
		/// </summary>
		private enum AppletResultCodes
		{
			NULLComponent = 0, NOTFOUNDControl, NOTFOUNDData, FAILEDLoad, FAILEDOperation
		}
		
		/// <summary>
		/// Page file joined to the base PagePath to build PageUrl.
		/// </summary>
		private const string		m_PAGE 	= "DisputeInfoViewerPage.aspx";
		private const string		m_PAGETITLE = "PageTitle";
		
		//Component Moniker
		private const string m_DISPUTEMoniker = "Welririx.Billing.Dispute";
		private const string m_DISPUTESMoniker= "Welririx.Billing.DisputeCollection";
		private const string m_BILLMoniker = "Welririx.Billing.Bill";
		private const string m_LINEITEMMoniker = "Welririx.Billing.LineItem";
		private const string m_PAYMENTMoniker = "Welririx.Billing.Payment";
		private const string m_DISPUTEREASONSMoniker = "Welririx.Billing.DisputeReasonCollection";

		/// <summary>
		/// Monikers of the child applets opened from this page.
		/// </summary>
		private const string m_DISPUTERESOLVEAPPLETMoniker ="Welririx.Billing.DisputeResolveApplet";
		private const string m_BILLINFOVIEWERAPPLETMoniker ="Welririx.Billing.BillInfoViewerApplet";
		private const string m_LINEITEMINFOVIEWERAPPLETMoniker="Welririx.Billing.ManageLineItemInfoviewerApplet";
		private const string m_PAYMENTINFOVIEWERAPPLETMoniker = "Welririx.Billing.PaymentInfoviewerApplet";

		//Component
		private const string m_DISPUTE = "Dispute";
		private const string m_DISPUTES = "DisputeCollection";
		private const string m_BILL = "Bill";
		private const string m_LINEITEM = "LineItem";
		private const string m_PAYMENT = "Payment";
		
		//Page Controls
		private const string m_EDITButton = "btnEdit";
		private const string m_SAVEButton = "btnSave";
		private const string m_CANCELButton = "btnCancel";
		private const string m_REASONEditBox = "ebReason";
		private const string m_ASSIGNEDONEditBox = "ebAssignedOn";
		private const string m_ASSIGNEDTOEditBox = "ebAssignedTo";
		private const string m_DISPUTEDONEditBox = "ebDisputedOn";
		private const string m_DISPUTEDBYEditBox = "ebDisputedBy";
		private const string m_RESOLUTIONEditBox = "ebResolution";
		private const string m_RESOLVEDONEditBox = "ebResolvedBy";
		private const string m_DISPUTEDTYPENAMELabel = "lblDisputeTypeName";
		private const string m_DISPUTEComments = "htcDisputeComments";
		private const string m_REASONDESCRIPTIONEditBox = "ebReasonDescription";
		private const string m_ASSIGNEDTONAMEEditBox = "ebAssignedToName";
		private const string m_DISPUTEDBYNAMEEditBox = "ebDisputedByName";
		private const string m_RESOLVELabel = "lblResolve";
		private const string m_RESOLUTIONTYPEEditBox = "ebResolutionType";
		private const string m_RESOLVEDBYNAMEEditBox = "ebResolvedByName";

		//The dimensions of the Modal Window
		private const int m_WIDTH =650;
		private const int m_HEIGHT =550;

		//Message ID's
		private const string m_INVALIDEMPLOYEEID = "InvalidEmployeeId";
		private const string m_INVALIDREASONCODE = "InvalidReasonCode";

		protected override string PageUrl
		{
			get {return base.PagePath + "/" + m_PAGE;}
		}

		
		/// <summary>
		/// CleanUpStateSettings
		/// This function gets all the states tracked via AppletStatePollution and then clears them by setting
		/// them back to null.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();		//	call the base method

			//	No page level state variables so far.
		}

		/// <summary>
		/// SetDefaultValues
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result val = Result.Success;

			//---------------------------------------------------------------------------
			// Call the base method to set the default user
			//---------------------------------------------------------------------------
			val += base.SetDefaultValues();

			//---------------------------------------------------------------------------
			// Add a new instance of the dispute component and the dispute collection into the CompList
			//---------------------------------------------------------------------------
			if(val.IsSuccess)
			{
				// The dispute and the dispute collection are both looked up by ID from CompList
				// later; if either cannot be created it is not added, and each handler then
				// reports NULLComponent instead of failing here.
				IDispute dispute = NewComponent(m_DISPUTEMoniker, CurrentUser) as IDispute;

				if(dispute != null)
				{
					CompList.Add(dispute, m_DISPUTE);
				}

				IDisputeCollection disputes = NewComponent(m_DISPUTESMoniker, CurrentUser) as IDisputeCollection;

				if(disputes != null)
				{
					CompList.Add(disputes, m_DISPUTES);
				}
			}

			return val;
		}

		/// <summary>
		/// To Invoke this applet programmatically, call this function
		/// </summary>
		/// <returns></returns>
		public Result InitView(int p_iBillKey, long p_iLineItemKey, int p_iPaymentKey)
		{
			Result val = Result.Success;
			
			if(CurrentUser.HasAccess((int)DisputeAccess.ViewAccess))
			{
				string sPageTitle = NullDefault.StringDefault;
				val += Strings.LoadLocalString(ref sPageTitle, this, m_PAGETITLE);
				if(val.IsSuccess)
				{	
					// The page title must load first, because the modal window opened by each
					// Set*Key method carries it.
					if(p_iBillKey != NullDefault.IntDefault)
					{
						val += SetBillKey(p_iBillKey, sPageTitle);
					}
					else if(p_iLineItemKey != NullDefault.LongDefault)
					{
						val += SetLineItemKey(p_iLineItemKey, sPageTitle);
					}
					else if(p_iPaymentKey !=NullDefault.IntDefault)
					{
						val += SetPaymentKey(p_iPaymentKey, sPageTitle);
					}
				}
			}
			return val;
		}

		/// <summary>
		/// To Invoke this applet from the Dispute Codes Mainteance applet, call this function
		/// </summary>
		public Result InitView(object p_objDisputeKey)
		{
			Result val = Result.Success;
			
			if(CurrentUser.HasAccess((int)DisputeAccess.ViewAccess))
			{
				string sPageTitle = NullDefault.StringDefault;
				val += Strings.LoadLocalString(ref sPageTitle, this, m_PAGETITLE);
				if(val.IsSuccess && Converter.CastToInt(p_objDisputeKey) != NullDefault.IntDefault)
				{
					//Open the applet in a modal window with a title
					val += base.OpenModalWindow(this.PageUrl, m_WIDTH, 570, sPageTitle);
					if(val.IsSuccess)
					{
						IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
						
						if(dispute != null)
						{
							dispute.DisputeKey = Converter.CastToInt(p_objDisputeKey);
						}
						else
						{
							val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in InitView().");
						}
					}
				}
			}
			return val;
		}

		/// <summary>
		/// This is where initial control values are set
		/// Call this base method and then perform third party applet specific initial load actions
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result val = Result.Success;

			//update the UI with the develope's data
			val += RenderPage();

			if(val.IsSuccess)
			{
				//set the page properties using base method....
				val += base.InitialLoad();
			}
			return val;
		}

		/// <summary>
		/// INFO VIEWER OVERRIDE
		/// Call this base method and then perform third party Info Viewer specific Edit Button actions
		/// </summary>
		/// <returns></returns>
		public override Result InfoEditButtonClicked(string editID)
		{
			Result val = Result.Success;
			
			//Change button states...
			val += ChangeButtonState(true, false, false);

			if(val.IsSuccess)
			{
				//Change controls's states
				val += ChangeControlsState(true);
			}

			return val;
		}

		/// <summary>
		/// onReasonPopup
		/// This function is called when the reason code popup button is pressed.
		/// It opens up a generic search and passes in the required Component Moniker for look up
		/// </summary>
		/// <returns></returns>
		public Result OnReasonPopup()
		{
			Result val = Result.Success;
			// The search window calls OnReasonPopupClose with the grid state when the user picks a
			// row.
			val += this.OpenGenericSearchWindow(new EventDelegate(OnReasonPopupClose), true, true);
			return val;
		}

		/// <summary>
		/// onReasonPopupClose
		/// This function is called when the generic search returns a value.
		/// It sets the appropriate controls with the return values
		/// </summary>
		/// <param name="p_objGState"></param>
		/// <returns></returns>
		public Result OnReasonPopupClose(params object[] p_objGState)
		{
			Result val = Result.Success;

			if(p_objGState != null && p_objGState.Length > 0)
			{
				GridState gstate = p_objGState[0] as GridState;

				if(gstate != null)
				{
					IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

					if(dispute != null)
					{
						// The grid must return at least one selected row; the row count is not
						// checked here.
						dispute.DisputeCode.Code = Welririx.Core.Converter.CastToString(gstate.SelectedRows[0].Cells[0].Value);
					}
					else
					{
						val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnReasonPopupClose().");
					}
					//update the description
					val += this.Page.AddCommand(new CmdSetControlValue(m_REASONDESCRIPTIONEditBox, Welririx.Core.Converter.CastToString(gstate.SelectedRows[0].Cells[1].Value)));

				}
			}
			return val;
		}

		/// <summary>
		/// onAssignedToPopup
		/// This function is called when the dispute asigned to popup button is pressed.
		/// It opens up a generic search and passes in the required Component Moniker for look up
		/// </summary>
		/// <returns></returns>
		public Result OnAssignedToPopup()
		{
			Result val = Result.Success;
			val += this.OpenGenericSearchWindow(new EventDelegate(OnAssignedToPopupClose), true, true);
			return val;
		}

		/// <summary>
		/// onAssignedToPopupClose
		/// This function is called when the generic search returns a value.
		/// It sets the appropriate controls with the return values
		/// </summary>
		/// <param name="p_objGState"></param>
		/// <returns></returns>
		public Result OnAssignedToPopupClose(params object[] p_objGState)
		{
			Result val = Result.Success;

			if(p_objGState != null && p_objGState.Length > 0)
			{
				GridState gstate = p_objGState[0] as GridState;

				if(gstate != null)
				{
					IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

					if(dispute != null)
					{
						dispute.AssignedTo.EmployeeID  = Welririx.Core.Converter.CastToString(gstate.SelectedRows[0].Cells[0].Value);
					}
					else
					{
						val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnAssignedToPopupClose().");
					}

					//update the description
					val += this.Page.AddCommand(new CmdSetControlValue(m_ASSIGNEDTONAMEEditBox, gstate.SelectedRows[0].Cells[2].Value+" "+gstate.SelectedRows[0].Cells[3].Value+" "+gstate.SelectedRows[0].Cells[1].Value));
				}
			}
			return val;
		}

		/// <summary>
		/// onDisputedByPopup
		/// This function is called when the Disputed by popup button is pressed.
		/// It opens up a generic search and passes in the required Component Moniker for look up
		/// </summary>
		/// <returns></returns>
		public Result OnDisputedByPopup()
		{
			Result val = Result.Success;
			val += this.OpenGenericSearchWindow(new EventDelegate(OnDisputedByPopupClose), true, true);
			return val;
		}

		/// <summary>
		/// onDisputedByPopupClose
		/// This function is called when the generic search returns a value.
		/// It sets the appropriate controls with the return values
		/// </summary>
		/// <param name="p_objGState"></param>
		/// <returns></returns>
		public Result OnDisputedByPopupClose(params object[] p_objGState)
		{
			Result val = Result.Success;

			if(p_objGState != null && p_objGState.Length > 0)
			{
				GridState gstate = p_objGState[0] as GridState;

				if(gstate != null)
				{
					IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

					if(dispute != null)
					{
						dispute.DisputedBy.EmployeeID  = Welririx.Core.Converter.CastToString(gstate.SelectedRows[0].Cells[0].Value);
					}
					else
					{
						val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnDisputedByPopupClose().");
					}

					//update the description
					val += this.Page.AddCommand(new CmdSetControlValue(m_DISPUTEDBYNAMEEditBox, gstate.SelectedRows[0].Cells[2].Value+" "+gstate.SelectedRows[0].Cells[3].Value+" "+gstate.SelectedRows[0].Cells[1].Value));
				}
			}
			return val;
		}
		
		/// <summary>
		/// OnClickResolveButton
		/// This function is called when the Resolve button is clicked by the user.
		/// This gets the Dispute Key in an ArrayList. This key gets passed in to the Dispute Resolve
		/// Applet. DisputeResolveApplet returns a value when closed which have the disputekey
		/// </summary>
		/// <returns></returns>
		public Result OnClickResolve()
		{
			Result val = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
				
			if(dispute != null)
			{
				ArrayList al = new ArrayList();
				al.Add(dispute.DisputeKey);

				val += base.CallChildApplet(m_DISPUTERESOLVEAPPLETMoniker, new EventDelegate(this.OnResolveClose), al);

			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnClickResolve().");
			}
			
			return val;
		}
	

		/// <summary>
		/// OnResolveClose
		/// This function is called when the Dispute Resolve applet returns a Dispute Key onclose.
		/// The dispute key is in the array p_objDisputeKey
		/// This disputekey gets loaded in to the Dispute Object.
		/// Controls are set with the appropriate values
		/// </summary>
		/// <param name="p_objDisputeKey"></param>
		/// <returns></returns>
		public Result OnResolveClose(params object[] p_objDisputeKey)
		{
			Result val = Result.Success;

			if(p_objDisputeKey != null && p_objDisputeKey.Length > 0)
			{
				IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;                       

				if(dispute != null)
				{
					// The returned key replaces the current DisputeKey before reloading.
					dispute.DisputeKey = Converter.CastToInt(p_objDisputeKey[0]);
					val += dispute.LoadByKey();

					if(val.IsSuccess)                                                                       
					{

						//update the Resolution Type
						val += base.SetControlValueContaining(m_RESOLUTIONTYPEEditBox, dispute.Resolution.Code);
						if(val.IsSuccess)
						{
							//update the Resolved By
							val += base.SetControlValueContaining(m_RESOLVEDBYNAMEEditBox, dispute.ResolvedBy.Name);
						}
						
						// The Resolve link is hidden only after both resolution fields were set,
						// so a failure leaves it visible.
						if(val.IsSuccess)
						{
							//Make the Resolve Link invisible
							val += base.SetControlAttribute(m_RESOLVELabel, "Visible", false);
						}

					}

					else
					{
						val += new Result(this, (long)AppletResultCodes.FAILEDLoad,	ResultSeverity.Error, "Unable to load data in OnResolveClose().");
					}
				}
				else
				{
					val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnResolveClose().");
				}
			}
			
			return val;
		}

		/// <summary>
		/// onClickSave
		/// Updated the Dispute Object in to the database if it is a valid object
		/// </summary>
		/// <returns></returns>
		public Result OnClickSave()
		{
			Result val = Result.Success;
			
			if(this.ValidatePageControls())
			{
				IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
				
				if(dispute != null)
				{
					val += dispute.Update();

					if(val.IsSuccess)
					{
						//Change Button's states...
						val += ChangeButtonState(false, true, true);
					}

					if(val.IsSuccess)
					{
						//Change Controls's states
						val += ChangeControlsState(false);
					}
				}
				else
				{
					val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnClickSave().");

				}
			}

			return val;
		}

		/// <summary>
		/// OnClickCancel
		/// This function is called when the cancel button is pressed.
		/// Page is refreshed with the DB Data. So any changes done before Save will be reset
		/// </summary>
		/// <returns></returns>
		public Result OnClickCancel()
		{
			Result val = Result.Success;

			//update the UI with the old data
			val += RenderPage();
			
			if(val.IsSuccess)
			{
				//Change button states...
				val += ChangeButtonState(false,	true, true);
			}
			
			if(val.IsSuccess)
			{
				//Change controls's states
				val += ChangeControlsState(false);
			}
			
			return val;
		}

		/// <summary>
		/// onClickDisputeType
		/// This function is called when the Dispute type/ Disputed Item button is pressed.
		/// It opens the appropriate applets for viewing based on the disputed item
		/// </summary>
		/// <returns></returns>
		public Result OnClickDisputeTypeName()
		{
			Result val = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;
				
			if(dispute != null)
			{
				//Open the bill info viewer applet 
				if(dispute.Bill.BillKey > 1)
				{
					val += base.CallChildApplet(m_BILLINFOVIEWERAPPLETMoniker, null, dispute.Bill.BillKey);
				}
				if(dispute.LineItem.LineItemKey > 1L)
				{
					val += base.CallChildApplet(m_LINEITEMINFOVIEWERAPPLETMoniker, null, dispute.LineItem.LineItemKey);
				}
				if(dispute.Payment.PaymentKey > 1)
				{

					val += base.CallChildApplet(m_PAYMENTINFOVIEWERAPPLETMoniker, null, dispute.Payment.PaymentKey);
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnClickDisputeTypeName().");
			}
			return val;
		}
		
		/// <summary>
		/// onClickClose
		/// Given the type of the disputed item, this function closes the app with the appropriate key 
		/// so the calling applet can get the key to the disputed item
		/// </summary>
		/// <returns></returns>
		public Result OnClickClose()
		{

			Result val = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

			if(dispute != null)
			{
				if(dispute.Bill.BillKey > 1)
				{
					val += base.CloseModalView(true, dispute.Bill.BillKey);
				}
				else if(dispute.LineItem.LineItemKey > 1L)
				{
					val += base.CloseModalView(true, dispute.LineItem.LineItemKey);
				}
				else if(dispute.Payment.PaymentKey > 1)
				{
					val += base.CloseModalView(true, dispute.Payment.PaymentKey);
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in OnClickClose().");
			}
		
			return val;
		}

		/// <summary>
		/// onChangeAssignedTo
		/// This function is called when onChange event is fired on assigned to control.
		/// It loads the dispute object and if the data is found it updates the corresponding control.
		/// otherwise the user gets a message
		/// </summary>
		/// <returns></returns>
		public Result OnChangeAssignedTo()
		{
			Result val = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

			if(dispute != null)
			{
				val += dispute.AssignedTo.LoadByKey();
				if(val.IsSuccess)
				{
					if(!val.IsNoDataFound)
					{
						val += base.SetControlValueContaining(m_ASSIGNEDTONAMEEditBox, dispute.AssignedTo.Name);
					}
					else
					{
						val += this.DisplayMessage(m_INVALIDEMPLOYEEID, m_ASSIGNEDTOEditBox);
					}
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "Null Dispute object in COMPLIST in OnChangeAssignedTo().");
			}
			return val;
		}


		/// <summary>
		/// onChangeDisputedBy
		/// This function is called when onChange event is fired on Disputed by control.
		/// It loads the dispute object and if the data is found it updates the corresponding control.
		/// otherwise the user gets a message
		/// </summary>
		/// <returns></returns>
		public Result OnChangeDisputedBy()
		{
			Result val = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

			if(dispute != null)
			{
				val += dispute.DisputedBy.LoadByKey();
				if(val.IsSuccess)
				{
					if(!val.IsNoDataFound)
					{
						val += base.SetControlValueContaining(m_DISPUTEDBYNAMEEditBox, dispute.DisputedBy.Name);
					}
					else
					{
						val += this.DisplayMessage(m_INVALIDEMPLOYEEID, m_DISPUTEDBYEditBox);
					}
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "Null Dispute object in COMPLIST in OnChangeDisputedBy().");
			}
			return val;
		}
		
		/// <summary>
		/// Looks up the reason code bound to DisputeCode; when nothing is found, the invalid reason
		/// message goes next to the reason box and the description stays unchanged.
		/// </summary>
		public Result OnChangeReason()
		{
			Result val = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

			if(dispute != null)
			{
				val += dispute.DisputeCode.LoadByKey();
				if(val.IsSuccess)
				{
					if(!val.IsNoDataFound)
					{
						val += base.SetControlValueContaining(m_REASONDESCRIPTIONEditBox, dispute.DisputeCode.Description);
					}
					else
					{
						val += this.DisplayMessage(m_INVALIDREASONCODE, m_REASONEditBox);
					}
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "Null Dispute object in COMPLIST in OnChangeReason().");
			}
			return val;

		}
		
		//Fill the applet with data
		private Result RenderPage()
		{
			Result val = Result.Success;

			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

			if(dispute != null)
			{
				// The label text is set here for a loaded dispute; for the other paths each
				// LoadDisputed* method sets it itself.
				if(dispute.DisputeKey!=NullDefault.IntDefault)
				{
					val += dispute.LoadByKey();
			
					if(val.IsSuccess)
					{
						// The threshold 1 matches the placeholder value written by the Set*Key
						// methods, so a placeholder never counts as the disputed item.
						if(dispute.Bill.BillKey >1)
						{
							val += base.SetControlAttribute(m_DISPUTEDTYPENAMELabel, "Text", m_BILL);
						}
						else if(dispute.LineItem.LineItemKey >1)
						{
							val += base.SetControlAttribute(m_DISPUTEDTYPENAMELabel, "Text", "Line Item");
						}
						else if(dispute.Payment.PaymentKey > 1)
						{
							val += base.SetControlAttribute(m_DISPUTEDTYPENAMELabel, "Text", m_PAYMENT);
						}
					}
					else
					{
						val += new Result(this, (long)AppletResultCodes.FAILEDLoad,	ResultSeverity.Error, "Unable to load data in RenderPage().");
					}
				}
				else if(dispute.Bill.BillKey >1)
				{
					val += LoadDisputedBill(dispute.Bill.BillKey, dispute);
				}
				else if(dispute.LineItem.LineItemKey >1)
				{
					val += this.LoadDisputedLineItem(dispute.LineItem.LineItemKey, dispute);
				}
				else if(dispute.Payment.PaymentKey > 1)
				{
					val += this.LoadDisputedPayment(dispute.Payment.PaymentKey, dispute);
				}
				if(val.IsSuccess)
				{
					val += SetControlValues();
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "Null Dispute object in COMPLIST in RenderPage().");
			}
			return val;
		}
		
		/// <summary>
		/// LoadDisputedPayment
		/// This function sets the label with the dispute type name. and gets thet disputed payment and copies
		/// all the data to the dispute object
		/// </summary>
		/// <param name="p_iPaymentKey"></param>
		/// <param name="p_objDispute"></param>
		/// <returns></returns>
		private Result LoadDisputedPayment(int p_iPaymentKey, IDispute p_objDispute)
		{

			Result val = Result.Success;

			Label labelControl = this.FindControl(m_DISPUTEDTYPENAMELabel) as Label;
					
			if(labelControl != null)
			{
				labelControl.Text = m_PAYMENT;
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Unable to find label control in LoadDisputedPayment().");
			}
			IDisputeCollection comp = CompList.GetByID(m_DISPUTES) as IDisputeCollection;

			if(comp != null)
			{
				val += comp.LoadDisputedPayment(p_iPaymentKey);
				if(val.IsSuccess)
				{
					if(!val.IsNoDataFound)
					{
						val += p_objDispute.CopyFrom(comp[0]);
					}
				}
				else
				{
					val += new Result(this, (long)AppletResultCodes.FAILEDLoad,	ResultSeverity.Error, "Unable to load Disputed item in LoadDisputedPayment().");
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in LoadDisputedPayment().");
			}

			return val;
		}
		
		/// <summary>
		/// LoadDisputedLineItem
		/// This function sets the label with the dispute type name. and gets thet disputed line item and copies
		/// all the data to the dispute object
		/// </summary>
		/// <param name="p_iLineItemKey"></param>
		/// <param name="p_objDispute"></param>
		/// <returns></returns>
		private Result LoadDisputedLineItem(long p_iLineItemKey, IDispute p_objDispute)
		{

			Result val = Result.Success;

			Label labelControl = this.FindControl(m_DISPUTEDTYPENAMELabel) as Label;
					
			if(labelControl != null)
			{
				labelControl.Text = "Line Item";
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Unable to find label control in LoadDisputedLineItem().");
			}

			IDisputeCollection comp = CompList.GetByID(m_DISPUTES) as IDisputeCollection;

			if(comp != null)
			{
				val += comp.LoadDisputedLineItem(p_iLineItemKey);
				if(val.IsSuccess)
				{
					if(!val.IsNoDataFound)
					{
						val += p_objDispute.CopyFrom(comp[0]);
					}
				}
				else
				{
					val += new Result(this, (long)AppletResultCodes.FAILEDLoad,	ResultSeverity.Error, "Unable to load Disputed item in LoadDisputedLineItem().");
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in LoadDisputedLineItem().");
			}


			return val;
		}
		
		/// <summary>
		/// LoadDisputedBill
		/// This function sets the label with the dispute type name. and gets the disputed bill and copies
		/// all the data to the dispute object
		/// </summary>
		/// <param name="p_iBillKey"></param>
		/// <param name="p_objDispute"></param>
		/// <returns></returns>
		private Result LoadDisputedBill(int p_iBillKey, IDispute p_objDispute)
		{

			Result val = Result.Success;

			Label labelControl = this.FindControl(m_DISPUTEDTYPENAMELabel) as Label;
					
			if(labelControl != null)
			{
				labelControl.Text = m_BILL;
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Unable to find label control in LoadDisputedBill().");
			}

			IDisputeCollection comp = CompList.GetByID(m_DISPUTES) as IDisputeCollection;

			if(comp != null)
			{
				val += comp.LoadDisputedBillItem(p_iBillKey);
				if(val.IsSuccess)
				{
					if(!val.IsNoDataFound)
					{
						val += p_objDispute.CopyFrom(comp[0]);
					}
				}
				else
				{
					val += new Result(this, (long)AppletResultCodes.FAILEDLoad,	ResultSeverity.Error, "Unable to load Disputed item in LoadDisputedBill().");
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in LoadDisputedBill().");
			}
			return val;
		}
		
		/// <summary>
		/// changeButtonState
		/// This function changes the corresponding button's states
		/// The user passes the required states of the button
		/// </summary>
		/// <param name="p_bEditButtonState"></param>
		/// <param name="p_bSaveButtonState"></param>
		/// <param name="p_bCancelButtonState"></param>
		/// <returns></returns>
		private Result ChangeButtonState(bool p_bEditButtonState, bool p_bSaveButtonState, bool p_bCancelButtonState)
		{
			Result val = Result.Success;
			if(val.IsSuccess)
			{
				val += this.Page.AddCommand(new CmdSetInternalButtonDisabled(m_SAVEButton, p_bSaveButtonState));
			}
			if(val.IsSuccess)
			{
				val += this.Page.AddCommand(new CmdSetInternalButtonDisabled(m_CANCELButton, p_bCancelButtonState));
			}
			if(val.IsSuccess)
			{
				val += this.Page.AddCommand(new CmdSetInternalButtonDisabled(m_EDITButton, p_bEditButtonState));
			}
			return val;
		}

		/// <summary>
		/// changeControlsState
		/// This function changes the required controls's states - to enabled or disabled
		/// User passes the required value
		/// </summary>
		/// <param name="p_bControlsState"></param>
		/// <returns></returns>
		private Result ChangeControlsState(bool p_bControlsState)
		{
			Result val = Result.Success;
			if(val.IsSuccess)
			{
				val += base.SetControlAttribute(m_REASONEditBox, "enabled", p_bControlsState);
			}
			if(val.IsSuccess)
			{
				val += base.SetControlAttribute(m_ASSIGNEDONEditBox, "enabled", p_bControlsState);
			}
			if(val.IsSuccess)
			{
				val += base.SetControlAttribute(m_ASSIGNEDTOEditBox, "enabled", p_bControlsState);
			}
			if(val.IsSuccess)
			{
				val += base.SetControlAttribute(m_DISPUTEDONEditBox, "enabled", p_bControlsState);
			}
			if(val.IsSuccess)
			{
				val += base.SetControlAttribute(m_DISPUTEDBYEditBox, "enabled", p_bControlsState);
			}
			if(val.IsSuccess)
			{
				val += base.SetControlAttribute(m_DISPUTEComments, "enabled", p_bControlsState);
			}
			return val;
		}

		/// <summary>
		/// setControlValues
		/// This function gets the Dispute object from the CompList and checks for resolution.
		/// If the resolution is present it makes the resolve link invisible
		/// Then this function sets corresponsing values to the required controls
		/// </summary>
		/// <returns></returns>
		private Result SetControlValues()
		{
			Result val = Result.Success;
			
			IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

			if(dispute != null)
			{
			
				// Trim makes a code of only spaces count as empty, so the Resolve link stays
				// visible for it.
				if(dispute.Resolution.Code.Trim()!=NullDefault.StringDefault)
				{
					Label labelControl = this.FindControl(m_RESOLVELabel) as Label;
					
					if(labelControl != null)
					{
						labelControl.Visible = false;
					}
					else
					{
						val += new Result(this, (long)AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Unable to find label control in SetControlValues().");
					}

				}
				
				// These plain SetControlValue calls fill the name and description boxes that the
				// lookup handlers update one at a time.
				val += base.SetControlValue(m_REASONDESCRIPTIONEditBox, dispute.DisputeCode.Description);

				if(val.IsSuccess)
				{
					val += base.SetControlValue(m_ASSIGNEDTONAMEEditBox, dispute.AssignedTo.Name);
				}

				if(val.IsSuccess)
				{
					val += base.SetControlValue(m_DISPUTEDBYNAMEEditBox, dispute.DisputedBy.Name);
				}
				
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in SetControlValues().");
			}
		
			return val;
		}

		/// <summary>
		/// displayMessage
		/// This function gets the message corresponding to the message id and sets the text on the infoviewer.
		/// If the control id is empty, a message box with the corresponsing message is opened
		/// </summary>
		/// <param name="p_sMsgID"></param>
		/// <param name="p_sControlID"></param>
		/// <returns></returns>
		private Result DisplayMessage(string p_sMsgID, string p_sControlID)
		{
			Result val = Result.Success;
			string sMessage = NullDefault.StringDefault;
			val += Strings.LoadLocalString(ref sMessage, this, p_sMsgID);
			if(val.IsSuccess)
			{
				if(p_sControlID.Equals(NullDefault.StringDefault))
				{
					val +=this.OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.ErrorOk);
				}
				else
				{
					val += this.Page.AddCommand(new CmdSetValidationMsg(base.GetDecoratedName(p_sControlID), sMessage));
				}
				if(!val.IsSuccess)
				{
					val += new Result(this, (long)AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Display Message failed in DisplayMessage().");
				}
			}
			else
			{
				val += new Result(this, (long)AppletResultCodes.FAILEDOperation,  ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
			}
		
			return val;
		}

		/// <summary>
		/// setBillKey
		/// This function opens the DisputeInfoViewerApplet up in a modal window and then sets bill key to the Dispute object
		/// </summary>
		/// <param name="p_iBillKey"></param>
		/// <param name="p_sPageTitle"></param>
		/// <returns></returns>
		private Result SetBillKey(int p_iBillKey, string p_sPageTitle)
		{
			Result val = Result.Success;
			val += base.OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, p_sPageTitle);
			if(val.IsSuccess)
			{
				IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

				if(dispute != null)
				{
					if(p_iBillKey != NullDefault.IntDefault)
					{
						dispute.Bill.BillKey = p_iBillKey;
						dispute.Payment.PaymentKey =1;
						dispute.LineItem.LineItemKey = 1;
					}
				}
				else
				{
					val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in setBillKey().");
				}
			}

			return val;
		}

		/// <summary>
		/// setLineItemKey
		/// This function opens the DisputeInfoViewerApplet up in a modal window and then sets lineitem key to the Dispute object
		/// </summary>
		/// <param name="p_iLineItemKey"></param>
		/// <param name="p_sPageTitle"></param>
		/// <returns></returns>
		private Result SetLineItemKey(long p_iLineItemKey, string p_sPageTitle)
		{
			Result val = Result.Success;
			val += base.OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, p_sPageTitle);
			if(val.IsSuccess)
			{
				IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

				if(dispute != null)
				{
					dispute.LineItem.LineItemKey = p_iLineItemKey;
					dispute.Bill.BillKey = 1;
					dispute.Payment.PaymentKey = 1;
				}
				else
				{
					val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in SetLineItemKey().");
				}
			}

			return val;
		}

		/// <summary>
		/// setPaymentKey
		/// This function opens the DisputeInfoViewerApplet up in a modal window and then sets payment key to the Dispute object
		/// </summary>
		/// <param name="p_iPaymentKey"></param>
		/// <param name="p_sPageTitle"></param>
		/// <returns></returns>
		private Result SetPaymentKey(int p_iPaymentKey, string p_sPageTitle)
		{
			Result val = Result.Success;
			val += base.OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, p_sPageTitle);
			if(val.IsSuccess)
			{
				IDispute dispute = CompList.GetByID(m_DISPUTE) as IDispute;

				if(dispute != null)
				{
					dispute.Payment.PaymentKey  = p_iPaymentKey;
					dispute.LineItem.LineItemKey = 1;
					dispute.Bill.BillKey = 1;
				}
				else
				{
					val += new Result(this, (long)AppletResultCodes.NULLComponent,	ResultSeverity.Error, "NULL Dispute object in COMPLIST in SetPaymentKey().");
				}
			}
			return val;
		}

	}
}
