/*
 * Page class behind the modal view; its protected edit boxes and buttons are the controls the
 * applet addresses by ID, and Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.Core;


namespace Welririx.Billing
{
	/// <summary>
	///		Summary description for DisputeAssignPage.
	/// </summary>
	public class DisputeAssignPage : Page
	{
		protected EditBox ebAssignTo;
		protected EditBox ebAssignedToFullName;
		protected EditBox ebAssignedOn;
		protected Welririx.UI.Web.Controls.Button btnSave;
		protected Welririx.UI.Web.Controls.Button btnClose;

		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
