// Stand-in for the Welririx applet bases: every service an applet asks of its host goes to the
// console host (Host.cs). Not the real framework: only the members the billing module calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using MessageBoxType = Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType;
using MessageBoxButton = Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] p_aArgs);
}

namespace Welririx.UI.Web
{
	public interface IToDoList
	{
		Result InitializeToDoListGrid(Grid p_Grid, IAccessUser p_User, StringDictionary p_Parameters);
		Result PopulateToDoListActionCommands(MenuCommandCollection p_Commands);
		Result UpdateToDoListGrid(string p_sGridID, GridState p_State, IAccessUser p_User, StringDictionary p_Parameters);
	}

	public class ComponentList
	{
		private readonly Dictionary<string, object> m_Components = new Dictionary<string, object>();

		public void Add(object p_objComponent, string p_sID) => m_Components[p_sID] = p_objComponent;

		public object GetByID(string p_sID) => m_Components.TryGetValue(p_sID, out object component) ? component : null;
	}

	public abstract class VisualApplet
	{
		internal Host Host;
		internal Window Window;
		private readonly Dictionary<string, object> m_State = new Dictionary<string, object>();

		protected internal ComponentList CompList { get; } = new ComponentList();
		protected IAccessUser CurrentUser => Host.User;
		protected ServerApplication ServerApplication => Host.Server;
		protected Strings Strings => Host.Server.Strings;
		protected Page Page => Window.Page;
		protected bool PerformToWindow { get; set; }
		protected string PagePath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
		protected virtual string PageUrl => null;

		protected virtual Result SetDefaultValues() => Result.Success;
		protected virtual void CleanUpStateSettings() { }
		public virtual Result InitView() => Result.Success;
		protected virtual Result InitialLoad() => Result.Success;

		internal Result DoSetDefaultValues() => SetDefaultValues();
		internal Result DoInitialLoad() => InitialLoad();
		internal void DoCleanUpStateSettings() => CleanUpStateSettings();

		protected object NewComponent(string p_sMoniker, IAccessUser p_User) => Host.Server.NewComponent(p_sMoniker, p_User);
		protected T NewComponent<T>(IAccessUser p_User) where T : class => Host.Server.NewComponent<T>(p_User);

		protected void SaveStateValue(string p_sName, object p_objValue) => m_State[p_sName] = p_objValue;
		protected object GetStateValue(string p_sName) => m_State.TryGetValue(p_sName, out object value) ? value : null;
		protected void ClearStateValue(string p_sName) => m_State.Remove(p_sName);

		protected Result OpenModalWindow(string p_sUrl, int p_iWidth, int p_iHeight, string p_sTitle)
		{
			Window.Url = p_sUrl;
			Window.Title = p_sTitle;
			return Result.Success;
		}

		protected Result CloseModalView(bool p_bOk, params object[] p_aKey) => Host.Close(Window, p_bOk, p_aKey);
		protected Result CallChildApplet(string p_sMoniker, EventDelegate p_OnClose, params object[] p_aArgs) => Host.StartApplet(p_sMoniker, p_OnClose, p_aArgs);
		protected Result OpenGenericSearchWindow(EventDelegate p_OnClose, bool p_bSingleSelect, bool p_bModal) => Host.OpenSearch(Window, p_OnClose);

		protected Result OpenMessageBox(string p_sText) => OpenMessageBox(p_sText, MessageBoxType.Information);
		protected Result OpenMessageBox(string p_sText, MessageBoxType p_Type) => Host.ShowMessageBox(new CmdShowMessageBox(p_sText, "", p_Type == MessageBoxType.YesNo || p_Type == MessageBoxType.Confirm, null));
		protected Result OpenMessageBox(string p_sText, MessageBoxButton p_Button) => Host.ShowMessageBox(new CmdShowMessageBox(p_sText, "", p_Button == MessageBoxButton.YesNo, null));

		protected Result OpenMessageBox(string p_sText, MessageBoxType p_Type, string p_sTitle, string p_sHelp, EventDelegate p_OnAnswer, MessageBoxButton p_Button)
		{
			return Host.ShowMessageBox(new CmdShowMessageBox(p_sText, p_sTitle, p_Type == MessageBoxType.YesNo || p_Type == MessageBoxType.Confirm || p_Button == MessageBoxButton.YesNo, p_OnAnswer));
		}

		protected Result SetControlValue(string p_sID, object p_objValue) => Host.SetValue(Window, Host.Find(Window, p_sID, false), p_objValue);
		protected Result SetControlValueContaining(string p_sName, object p_objValue) => Host.SetValue(Window, Host.Find(Window, p_sName, true), p_objValue);
		protected object GetControlValueContaining(string p_sName) => Host.GetValue(Host.Find(Window, p_sName, true));
		protected Result SetControlAttribute(string p_sID, string p_sName, object p_objValue) => Host.SetAttribute(Host.Find(Window, p_sID, false), p_sName, p_objValue);
		protected System.Web.UI.Control FindControl(string p_sID) => Host.Find(Window, p_sID, false)?.Control;
		protected string GetDecoratedName(string p_sID) => GetType().Name + "_" + p_sID;
		protected bool ValidatePageControls() => Page.Items.All(item => item.Validation == null);
	}

	public abstract class ChildVisualApplet : VisualApplet { }

	public abstract class InfoViewerApplet : ChildVisualApplet
	{
		public virtual Result InfoEditButtonClicked(string editID) => Result.Success;
	}
}
