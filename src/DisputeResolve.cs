/*
 * Page class for resolving a dispute that declares its form, two group areas, and edit boxes for
 * the resolution, its description, resolved date and resolver; Page_Load is empty, so this class
 * sets no control values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.DataAccess;
using Welririx.Resources;

namespace Welririx.Billing {
  public class DisputeResolve : Welririx.UI.Web.Controls.Page {
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected GroupArea gaResolve;
    protected EditBox ebResolution;
    protected EditBox ebResolutionDesc;
    protected EditBox ebResolvedDate;
    protected EditBox ebResolvedBy;
    protected EditBox ebResolvedByFullName;
    protected GroupArea gaComments;

    protected void Page_Load(object sender, System.EventArgs e) {

    }

  }
}
