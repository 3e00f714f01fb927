#region Using directives

using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

#endregion

namespace Welririx.Billing
{
	/// <summary>
	/// Applet for resolving one or more selected disputes.
	/// </summary>
	public class DisputeResolveApplet : Welririx.UI.Web.ChildVisualApplet
	{
		#region Constants

		private const string m_PAGE 							= "DisputeResolve.aspx";
		private const int m_WIDTH 								= 650;
		private const int m_HEIGHT 								= 425;
		private const string m_PAGETITLE 						= "PageTitle";

        	// Component names
		private const string m_DISPUTE							= "Dispute";	
        	private const string m_DISPUTERESOLUTIONREASON			= "DisputeResolutionReason";

        	// State Value Names
		private const string m_DISPUTEKEYSArrayList					= "DisputeKeys";
	
		// Monikers
        	private const string m_DISPUTEMoniker					= "Welririx.Billing.Dispute";
        	private const string m_DISPUTERESOLUTIONREASONMoniker	= "Welririx.Billing.DisputeResolutionReason";
		private const string m_DISPUTERESOLUTIONREASONSMoniker	= "Welririx.Billing.DisputeResolutionReasonCollection";

        // Control references
		private const string m_RESOLUTIONEditBox				= "ebResolution";
		private const string m_RESOLUTIONDESCRIPTIONEditBox		= "ebResolutionDesc";
		private const string m_RESOLVEDBYEditBox				= "ebResolvedBy";
		private const string m_RESOLVEDBYFULLNAMEEditBox		= "ebResolvedByFullName";
		private const string m_COMMENTSGroupArea				= "gaComments";		

        	// Error message resources
		private const string m_INVALIDEMPLOYEEID				= "InvalidEmployeeID";
		private const string m_INVALIDRESOLUTIONCODE			= "InvalidResolutionCode";
		#endregion

		#region Internal Applet ResultCodes
		/// <summary>
		/// These are the codes placed in error Results raised by this applet.
		/// </summary>
		private struct AppletResultCodes
		{
			public const long NULLComponent 	= 0;
			public const long NOTFOUNDControl  	= 1;
			public const long FAILEDOperation  	= 2;	
			public const long FAILEDLoad		= 3;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Implements the parent abstract method. 
		/// Used to determine the URL of the page to be loaded when this object is instantiated.
		/// </summary>
		protected override string PageUrl
		{
			get
			{ 
				return base.PagePath + "/" + m_PAGE; 
			}
		} //end of PageUrl override property

		/// <summary>
		/// Used to instantiate all the Components hosted by this Applet.
		/// </summary>
		/// <returns>Result</returns>
		protected override Result SetDefaultValues()
		{
			Result rResult = Result.Success;

			rResult += base.SetDefaultValues();

			// Create Dispute Component.
			if(rResult.IsSuccess)
			{
				IDispute component = this.NewComponent(m_DISPUTEMoniker, this.CurrentUser) as IDispute;
				if(component != null)
				{
					// If creation returns null, nothing is added and rResult stays Success. Later
					// lookups of "Dispute" then report NULLComponent errors.
					this.CompList.Add(component, m_DISPUTE);    
				}
			}

			// Create DisputeResolutionReason Component.
			if(rResult.IsSuccess)
			{
				IDisputeResolutionReason component = this.NewComponent(m_DISPUTERESOLUTIONREASONMoniker, this.CurrentUser) as IDisputeResolutionReason;
				if(component != null)
				{
					this.CompList.Add(component, m_DISPUTERESOLUTIONREASON);    
				}
			}
			return rResult;
		}//end of SetDefaultValues override

		/// <summary>
		/// Clean up the state settings to which I had saved data
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// The key list is cleared before the base cleanup so that it does not carry over into
			// the next opening of the applet.
			ClearStateValue(m_DISPUTEKEYSArrayList);	
			base.CleanUpStateSettings();
		}//end of CleanUpStateSettings override
		#endregion

		#region Event Methods

		public Result InitView(ArrayList p_alDisputeKeys)
		{
			Result rResult = Result.Success;

			// Without this access right the method returns Success without opening anything, so
			// callers cannot tell the difference from the result.
			if (CurrentUser.HasAccess(33349))
			{
				string sDisplayTitle = NullDefault.StringDefault;

				rResult += Strings.LoadLocalString(ref sDisplayTitle, this, m_PAGETITLE);

				if(rResult.IsSuccess)
				{
					rResult += OpenModalWindow(PageUrl, m_WIDTH, m_HEIGHT, sDisplayTitle);
				}

				if(rResult.IsSuccess)
				{
					// The keys are saved only after the window opens successfully. InitialLoad and
					// OnClickSave both read them from state.
					SaveStateValue(m_DISPUTEKEYSArrayList, p_alDisputeKeys);
				}
			}

			return rResult;
		}//end of InitView

		/// <summary>
		/// Load initial 
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result rResult = Result.Success;
			
			rResult += base.InitialLoad();

			if (rResult.IsSuccess)
			{
				// there will be only one DisputeKey from GridState for each record in Dispute Administration
				ArrayList alDisputeKeys = GetStateValue(m_DISPUTEKEYSArrayList) as ArrayList;
				
				// The record is preloaded only when exactly one dispute is selected. With several,
				// the form starts empty apart from the defaults that SetControlsValues sets. A
				// null state value would throw here.
				if(alDisputeKeys.Count == 1)
				{
					IDispute cDispute = CompList.GetByID(m_DISPUTE) as IDispute;
					if (cDispute != null)
					{
						cDispute.DisputeKey = Welririx.Core.Converter.CastToInt(alDisputeKeys[0]);
						rResult += cDispute.LoadByKey();

						// this needs to be done to make sure that if there are any previous comments in the database,
						// only the user input comments are saved to the database.
						// (the comments are appended to any existing comments)
						cDispute.Comments = NullDefault.StringDefault;						
					}
					else
					{
						rResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, 
							"NULL Dispute object in COMPLIST in InitialLoad().");
					}
				}
			}
			
			if (rResult.IsSuccess)
			{
				rResult += SetControlsValues();				
			}
			return rResult;
		}

		/// <summary>
		/// Save resolution and close window 
		/// </summary>
		/// <returns>Result</returns>
		public Result OnClickSave()
		{
			Result rResult = Result.Success;

			if(ValidatePageControls())
			{
				// there will be only one DisputeKey from GridState for each record in Dispute Administration
				ArrayList alDisputeKeys = GetStateValue(m_DISPUTEKEYSArrayList) as ArrayList;
				if(alDisputeKeys != null)
				{
					bool bIsLog = NullDefault.BoolDefault;
					// An empty key list neither saves nor closes the window, and no error is
					// reported.
					if(alDisputeKeys.Count > 0)  
					{
						IDispute cDispute = CompList.GetByID(m_DISPUTE) as IDispute;
						if(cDispute != null)
						{
							//save the values from the controls, so that we can use them for all the other disputes
							string sResolutionCode		= cDispute.Resolution.Code;
							DateTime dResolutionDate	= cDispute.ResolutionDateTime;
							string sResolvedBy			= cDispute.ResolvedBy.EmployeeID;
							string sComment				= NullDefault.StringDefault;

							// Load the data for each Dispute selected and update it with the values from the controls
							if (rResult.IsSuccess)
							{
								// Logging is decided once, from the reason chosen on screen, and
								// applies to every selected dispute. A reason whose log type code
								// is blank after trimming means no logging.
								if(cDispute.Resolution.LogType.Code.Trim() != NullDefault.StringDefault)
								{
									bIsLog = true;
								}
								sComment = cDispute.ResolutionComments;
							}		
							// Every selected key reuses the one component: each pass reloads it by
							// key and then writes back the values captured above. Entries must
							// unbox to int, or the cast here throws.
							foreach (int iDisputeKey in alDisputeKeys)
							{
								cDispute.DisputeKey = iDisputeKey;
								// A failed load adds an error to rResult, but the loop goes on to
								// the remaining keys, each resolved when it loads. The window is
								// not closed.
								Result rLoad = cDispute.LoadByKey();
								rResult += rLoad;

								if (rLoad.IsSuccess)
								{
									cDispute.ResolvedBy.EmployeeID			= sResolvedBy;
									cDispute.ResolutionDateTime				= dResolutionDate;
									cDispute.Resolution.Code				= sResolutionCode;
									cDispute.ResolutionComments				= sComment;
									rResult +=  cDispute.Resolve(bIsLog);

									//append the comments
									cDispute.Comments = cDispute.Comments + sComment;
								}
								else
								{
									rResult += new Result(this, AppletResultCodes.FAILEDLoad, ResultSeverity.Error, 
										"Unable to load data in OnclickSave().");
								}					
							}
						}
						else
						{
							rResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, 
								"NULL Dispute object in COMPLIST in OnClickSave().");
						}
						if (rResult.IsSuccess)
						{							
							// if only one selected, only its disputekey will be sent back, otherwise, close without disputekey...
							if(alDisputeKeys.Count == 1)
							{
								// After the loop, cDispute.DisputeKey holds the last key
								// processed. With one selection that is the only key, so it is
								// handed back to the caller.
								rResult += CloseModalView(true, cDispute.DisputeKey);
							}
							else
							{
								rResult += CloseModalView(true);
							}
						}
					}
				}	
			}
			return rResult;
		}

		/// <summary>
		/// Open resolution code generic search.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnClickResolutionPopup()
		{
			Result rResult = Result.Success;

            rResult += this.OpenGenericSearchWindow(new EventDelegate(OnResolutionPopupClose), true, true);
			return rResult;
		}//end of OnClickResolutionPopup

		/// <summary>
		/// Get the Resolution Code from the returned record of the popup window
		/// Set the Resolution Code in the applet
		/// </summary>
		/// <returns></returns>
		public Result OnResolutionPopupClose(params object[] p_objGState)
		{
			Result rResult = Result.Success;

			if (p_objGState != null && p_objGState.Length > 0 )
			{
				GridState gsGState = p_objGState[0] as GridState;
				if(gsGState != null)
				{
					IDispute cDispute = CompList.GetByID(m_DISPUTE) as IDispute;
					if(cDispute != null)
					{
						// Only the first selected row is read. Column 0 is the code and column 1
						// is the description. The description is also copied to its edit box.
						cDispute.Resolution.Code			= Welririx.Core.Converter.CastToString(gsGState.SelectedRows[0].Cells[0].Value);
						cDispute.Resolution.Description		= Welririx.Core.Converter.CastToString(gsGState.SelectedRows[0].Cells[1].Value);
						rResult += cDispute.Resolution.LoadByKey();
						rResult += SetControlValueContaining(m_RESOLUTIONDESCRIPTIONEditBox, Welririx.Core.Converter.CastToString(gsGState.SelectedRows[0].Cells[1].Value));

						if (rResult.IsSuccess)
						{
							// This is set only when the description control was filled
							// successfully.
							this.PerformToWindow = true;
						}
					}
					else
					{
						rResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, 
							"NULL Dispute object in COMPLIST in OnResolutionPopupClose().");
					}
				}
			}	
			return rResult;
		}//end of OnResolutionPopupClose
		
		/// <summary>
		/// Open resolved by generic search.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnClickResolvedByPopup()
		{
			Result rResult = Result.Success;

			rResult += this.OpenGenericSearchWindow(new EventDelegate(OnResolvedByPopupClose), true, true);
			return rResult;
		}//end of OnClickResolvedByPopup

		/// <summary>
		/// Get the Resolve By Employee ID and Employee Full Name from the returned record of the popup window
		/// Set the Resolve By Employee ID and Employee Full Name in the applet
		/// </summary>
		/// <returns></returns>
		public Result OnResolvedByPopupClose(params object[] p_objGState)
		{
			Result rResult = Result.Success;
			
			if (p_objGState!= null && p_objGState.Length > 0 )
			{
				GridState gsGState = p_objGState[0] as GridState;
				if(gsGState != null)
				{
					IDispute cDispute = CompList.GetByID(m_DISPUTE) as IDispute;
					if(cDispute != null)
					{
						// Column 0 holds the employee ID. The full name is built from columns 2, 3
						// and 1, in that order, with single spaces between them.
						cDispute.ResolvedBy.EmployeeID		= Welririx.Core.Converter.CastToString(gsGState.SelectedRows[0].Cells[0].Value);
						rResult += SetControlValueContaining(m_RESOLVEDBYFULLNAMEEditBox,
							gsGState.SelectedRows[0].Cells[2].Value + " " + 
							gsGState.SelectedRows[0].Cells[3].Value + " " + 
							gsGState.SelectedRows[0].Cells[1].Value);
					}
					else
					{
						rResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, 
							"NULL Dispute object in COMPLIST in OnResolvedByPopupClose().");
					}
				}
			}	
			return rResult;
		}//end of OnResolvedByPopupClose
	
		/// <summary>
		/// Set the resolve by in the Dispute object.
		/// Load the employee object. Throw error if object could not be loaded.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnChangeResolveBy()
		{
			Result rResult = Result.Success;
			IDispute cDispute = CompList.GetByID(m_DISPUTE) as IDispute;

			if (cDispute != null)
			{
				// The key comes from whatever ID the ResolvedBy object already holds. A lookup
				// with no match shows a validation message beside the edit box instead of
				// returning an error.
				rResult += cDispute.ResolvedBy.LoadByKey();
				if(rResult.IsSuccess)
				{
					// A no-data result still counts as IsSuccess, which is why it is checked
					// separately here.
					if (!rResult.IsNoDataFound)
					{
						rResult += SetControlValueContaining(m_RESOLVEDBYFULLNAMEEditBox, cDispute.ResolvedBy.Name);
					}
						// this is just the validation code
					else
					{
						rResult += DisplayMessage(m_INVALIDEMPLOYEEID, m_RESOLVEDBYEditBox);
					}
				}
			}
			else
			{
				rResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, 
					"Null Dispute object in COMPLIST in OnChangeResolveBy().");
			}

			return rResult;
		}//end of OnChangeResolveBy

		/// <summary>
		/// Set the resolution in the Dispute object.
		/// Load the DisputeResolutionReason object. Throw error if object could not be loaded.
		/// </summary>
		/// <returns>Result</returns>	
		public Result OnChangeResolution()
		{
			Result rResult = Result.Success;
			IDispute cDispute = CompList.GetByID(m_DISPUTE) as IDispute;

			if (cDispute != null)
			{
				// This is the same pattern as OnChangeResolveBy. An unknown code puts the
				// InvalidResolutionCode message beside the resolution edit box.
				rResult += cDispute.Resolution.LoadByKey();
				if(rResult.IsSuccess)
				{
					if (!rResult.IsNoDataFound)
					{
						rResult += SetControlValueContaining(m_RESOLUTIONDESCRIPTIONEditBox, cDispute.Resolution.Description);
					}
						// this is just the validation code
					else
					{
						rResult += DisplayMessage(m_INVALIDRESOLUTIONCODE, m_RESOLUTIONEditBox);
					}
				}
			}
			else
			{
				rResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, 
					"Null Dispute object in COMPLIST in OnChangeResolution().");
			}

			return rResult;
		}//end of OnChangeResolution

		#endregion

		#region Private methods
		/// <summary>
		/// Sets the default values for the controls
		/// </summary>
		/// <returns>Result</returns>
		private Result SetControlsValues()
		{
			Result rResult = Result.Success;			

			IDispute cDispute = CompList.GetByID(m_DISPUTE) as IDispute;
			if (cDispute != null)
			{
				// These defaults make the current user the resolver and now the resolution time.
				// They run after any single-dispute load, so they override the stored values.
				cDispute.ResolvedBy.EmployeeID		= CurrentUser.Employee.EmployeeID;
				cDispute.ResolutionDateTime			= DateTime.Now;
				rResult += SetControlValueContaining(m_RESOLVEDBYFULLNAMEEditBox, CurrentUser.Employee.Name);
			}
			else
			{
				rResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, 
					"Null component Dispute object in SetControlsValues().");
			}
			return rResult;
		}//end of SetControlsValues

		/// <summary>
		/// Displays a message box with the specified message.
		/// </summary>
		/// <param name="p_sMsgID">The ID of the message to display.</param>
		/// <param name="p_sControlID">The summary message control ID.</param>
		/// <returns>Result.</returns>
		/// <remarks>This may only be called from the Applet's thread.</remarks>
		private Result DisplayMessage(string p_sMsgID, string p_sControlID)
		{
			// Load and display message box with contents from the Resource.
			Result rResult = Result.Success;
			string sMessageText = NullDefault.StringDefault;
			rResult += Strings.LoadLocalString(ref sMessageText, this, p_sMsgID);
			if(rResult.IsSuccess)
			{
				// An empty control ID shows a message box. Any other ID attaches the message to
				// that control's validation area.
				if(p_sControlID.Equals(NullDefault.StringDefault))
				{
					rResult += OpenMessageBox(sMessageText, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Information);
				}
				else
				{
					// The control ID is decorated to match the client-side name of the control.
					rResult += base.Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetValidationMsg( 
						GetDecoratedName(p_sControlID), sMessageText ));  
					
				}

				if(!rResult.IsSuccess)
				{
					rResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, 
						"Display Message failed in DisplayMessage().");
				}
			}
			else
			{
				rResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, 
					"Unable to read resource file in DisplayMessage().");
			}

			return rResult;
		}//end of DisplayMessage
		#endregion
	}//end of class DisputeResolveApplet
}//end of namespace Welririx.Billing
