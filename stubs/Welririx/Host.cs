// Stand-in for the Welririx application host: windows, views (.aspx), binding, commands, search
// windows, message boxes and to-do lists, driven one console command at a time. Not the real host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.DataAccess;
using Welririx.Resources;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Page = Welririx.UI.Web.Controls.Page;

namespace Welririx.UI.Web
{
	public class Window
	{
		internal Host Host;
		internal string Url;
		internal EventDelegate OnClose;
		internal bool Closing;
		internal bool CloseOk;
		internal object[] CloseKey;
		internal MenuCommandCollection Commands;

		public VisualApplet Applet { get; internal set; }
		public Page Page { get; internal set; }
		public string Title { get; internal set; }
	}

	internal class ViewControl
	{
		public Control Control;
		public string Bind, OnChange, OnPopup, OnClick, Search, Validation;
		public string ID => Control.ID;
	}

	internal static class Binding
	{
		public static object Get(object p_objRoot, string p_sPath, bool p_bSkipClass = false)
		{
			if (string.IsNullOrEmpty(p_sPath) || p_objRoot == null)
				return null;
			string[] parts = p_sPath.Split('.');
			int iStart = 0;
			if (p_objRoot is ComponentList)
			{
				p_objRoot = ((ComponentList)p_objRoot).GetByID(parts[0]);
				iStart = 1;
			}
			else if (p_bSkipClass && parts.Length > 1 && (p_objRoot.GetType().Name == parts[0] || p_objRoot.GetType().GetInterfaces().Any(i => i.Name == "I" + parts[0])))
				iStart = 1;
			for (int i = iStart; i < parts.Length && p_objRoot != null; i++)
				p_objRoot = p_objRoot.GetType().GetProperty(parts[i])?.GetValue(p_objRoot);
			return p_objRoot;
		}

		public static void Set(ComponentList p_List, string p_sPath, object p_objValue)
		{
			int iLast = p_sPath.LastIndexOf('.');
			object parent = Get(p_List, p_sPath.Substring(0, iLast));
			PropertyInfo property = parent?.GetType().GetProperty(p_sPath.Substring(iLast + 1));
			if (property != null && property.CanWrite)
				property.SetValue(parent, Converter.CastTo(p_objValue, property.PropertyType));
		}
	}

	/// <summary>
	/// The host of one signed-in user. Run takes one console command and returns the screen.
	/// </summary>
	public class Host
	{
		private readonly List<CmdShowMessageBox> m_MessageBoxes = new List<CmdShowMessageBox>();
		private Window m_SearchWindow;
		private EventDelegate m_SearchOnClose;
		private GridState m_Search;
		private ViewControl m_PopupControl;
		private int m_iDepth;

		public Host(string p_sDatabaseFile)
		{
			Database.File = p_sDatabaseFile;
		}

		public ServerApplication Server { get; } = new ServerApplication();
		public IAccessUser User { get; private set; }
		public List<Window> Windows { get; } = new List<Window>();
		public List<string> Errors { get; } = new List<string>();
		public CmdShowMessageBox MessageBox => m_MessageBoxes.FirstOrDefault();
		private Window Top => Windows.LastOrDefault();

		#region Console commands

		public string Run(string p_sLine)
		{
			Errors.Clear();
			string[] words = p_sLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return Render();
			string sVerb = words[0].ToLowerInvariant();
			string[] args = words.Skip(1).ToArray();
			try
			{
				if (MessageBox != null && sVerb != "answer" && sVerb != "show")
					Errors.Add("Answer the message box first: answer " + string.Join("|", MessageBox.Buttons) + ".");
				else if (m_Search != null && sVerb != "pick" && sVerb != "show")
					Errors.Add("Pick a row of the search first: pick CELL..., or pick alone to close it.");
				else if (User == null && sVerb != "login" && sVerb != "show")
					Errors.Add("Sign in first: login EMPLOYEE.");
				else
					Dispatch(sVerb, args, string.Join(" ", args.Skip(1)));
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is FormatException || e is InvalidOperationException)
			{
				Errors.Add("Missing or wrong argument for " + sVerb + ": no such row, control or value.");
			}
			return Render();
		}

		private void Dispatch(string p_sVerb, string[] p_aArgs, string p_sRest)
		{
			switch (p_sVerb)
			{
				case "login": Login(p_aArgs[0]); break;
				case "todo": ToDo(Moniker(p_aArgs[0])); break;
				case "open":
					Windows.Clear();
					Call(() => StartApplet(Moniker(p_aArgs[0]), null, p_aArgs.Skip(1).Cast<object>().ToArray()));
					break;
				case "select": Select(p_aArgs.Select(int.Parse)); break;
				case "command": Command(string.Join(" ", p_aArgs)); break;
				case "zoom": Zoom(int.Parse(p_aArgs[0])); break;
				case "refresh": Refresh(); break;
				case "set": Set(p_aArgs[0], p_sRest); break;
				case "popup": Popup(p_aArgs[0]); break;
				case "pick": Pick(p_aArgs); break;
				case "click": Click(p_aArgs[0]); break;
				case "answer": Answer(p_aArgs[0]); break;
				case "show": break;
				default: Errors.Add("Unknown command " + p_sVerb + "."); break;
			}
		}

		private static string Moniker(string p_sName) => p_sName.Contains('.') ? p_sName : "Welririx.Billing." + p_sName;

		private void Login(string p_sEmployeeID)
		{
			Employee employee = new Employee { EmployeeID = p_sEmployeeID };
			if (employee.LoadByID().IsNoDataFound)
			{
				Errors.Add("No employee " + p_sEmployeeID + ".");
				return;
			}
			User = new AccessUser(employee);
			Windows.Clear();
			m_MessageBoxes.Clear();
		}

		private void ToDo(string p_sMoniker)
		{
			Windows.Clear();
			IToDoList toDo = Create(p_sMoniker) as IToDoList;
			if (toDo == null)
			{
				Errors.Add("No to-do list " + p_sMoniker + ".");
				return;
			}
			VisualApplet applet = (VisualApplet)toDo;
			Window window = applet.Window;
			window.Title = applet.GetType().Name;
			window.Page = new Page { Window = window };
			window.Commands = new MenuCommandCollection();
			Grid grid = new Grid();
			window.Page.Items.Add(new ViewControl { Control = grid });
			window.Page.Controls.Add(grid);
			Windows.Add(window);
			Call(() => applet.DoSetDefaultValues() + applet.InitView() + toDo.InitializeToDoListGrid(grid, User, new StringDictionary()) + toDo.PopulateToDoListActionCommands(window.Commands));
		}

		private void Select(IEnumerable<int> p_Rows)
		{
			GridState state = TopGrid().State;
			state.ClearSelections();
			foreach (int iRow in p_Rows)
				state.Rows[iRow - 1].Selected = true;
		}

		private void Command(string p_sText)
		{
			MenuCommand command = Top.Commands?.FirstOrDefault(item => item.Text.Equals(p_sText, StringComparison.OrdinalIgnoreCase));
			if (command == null)
				Errors.Add("No command " + p_sText + " here.");
			else
				Invoke(Top, command.Method, TopGrid().ID);
		}

		private void Zoom(int p_iRow)
		{
			Grid grid = TopGrid();
			GridColumn column = grid.Columns.First(item => item.ZoomRule != null);
			GridState.GridRow row = grid.State.Rows[p_iRow - 1];
			if (Top.Applet.GetType().GetMethod(column.ZoomRule).GetParameters()[0].ParameterType == typeof(string))
			{
				grid.State.ClearSelections();
				row.Selected = true;
				Invoke(Top, column.ZoomRule, grid.ID);
			}
			else
				Invoke(Top, column.ZoomRule, row.Cells[column.ZoomColumn].Value);
		}

		private void Refresh()
		{
			Window window = Top;
			Grid grid = TopGrid();
			if (window.Commands == null)
				Errors.Add("Only a to-do list refreshes.");
			else
				Call(() => ((IToDoList)window.Applet).UpdateToDoListGrid(grid.ID, grid.State, User, new StringDictionary()));
		}

		private void Set(string p_sID, string p_sValue)
		{
			Window window = Top;
			ViewControl item = Usable(p_sID);
			if (item == null)
				return;
			item.Validation = null;
			Call(() => SetValue(window, item, p_sValue));
			if (item.OnChange != null)
				Invoke(window, item.OnChange, item.ID);
		}

		private void Popup(string p_sID)
		{
			ViewControl item = Usable(p_sID);
			if (item == null)
				return;
			if (item.OnPopup == null)
			{
				Errors.Add(p_sID + " has no search.");
				return;
			}
			m_PopupControl = item;
			Invoke(Top, item.OnPopup, item.ID);
		}

		private void Pick(string[] p_aCells)
		{
			if (m_Search == null)
			{
				Errors.Add("No search is open.");
				return;
			}
			GridState search = m_Search;
			GridState.GridRow row = p_aCells.Length == 0 ? null : search.Rows.FirstOrDefault(item => p_aCells.All(cell => item.Cells.Any(value => Format(value.Value).Equals(cell, StringComparison.OrdinalIgnoreCase))));
			if (p_aCells.Length > 0 && row == null)
			{
				Errors.Add("No row of the search holds " + string.Join(" ", p_aCells) + ".");
				return;
			}
			m_Search = null;
			if (row == null)
				Call(() => m_SearchOnClose());
			else
			{
				row.Selected = true;
				m_PopupControl.Validation = null;
				Call(() => m_SearchOnClose(search));
			}
		}

		private void Click(string p_sID)
		{
			Window window = Top;
			ViewControl item = Usable(p_sID);
			if (item == null)
				return;
			if (item.OnClick == "Close")
				Call(() => Close(window, true, new object[0]));
			else if (item.OnClick != null)
				Invoke(window, item.OnClick, item.ID);
			else
				Errors.Add(p_sID + " does nothing when clicked.");
		}

		private void Answer(string p_sButton)
		{
			if (MessageBox == null)
			{
				Errors.Add("No message box is open.");
				return;
			}
			string sButton = MessageBox.Buttons.FirstOrDefault(button => button.Equals(p_sButton, StringComparison.OrdinalIgnoreCase));
			if (sButton == null)
			{
				Errors.Add("The message box has no button " + p_sButton + ".");
				return;
			}
			EventDelegate onAnswer = MessageBox.OnAnswer;
			m_MessageBoxes.RemoveAt(0);
			if (onAnswer != null)
				Call(() => onAnswer(sButton));
		}

		private ViewControl Usable(string p_sID)
		{
			ViewControl item = Find(Top, p_sID, false);
			if (item == null)
				Errors.Add("No control " + p_sID + " in this window.");
			else if (!item.Control.Visible || (item.Control is WebControl && !((WebControl)item.Control).Enabled))
				Errors.Add(p_sID + " is disabled or hidden.");
			else
				return item;
			return null;
		}

		private Grid TopGrid() => Top.Page.Items.Select(item => item.Control).OfType<Grid>().First();

		#endregion

		#region Applet services

		private VisualApplet Create(string p_sMoniker)
		{
			Type type = ServerApplication.FindType(p_sMoniker);
			if (type == null || !typeof(VisualApplet).IsAssignableFrom(type))
				return null;
			VisualApplet applet = (VisualApplet)Activator.CreateInstance(type);
			applet.Host = this;
			applet.Window = new Window { Host = this, Applet = applet };
			return applet;
		}

		internal Result StartApplet(string p_sMoniker, EventDelegate p_OnClose, object[] p_aArgs)
		{
			VisualApplet applet = Create(p_sMoniker);
			if (applet == null)
				return new Result(this, 1, ResultSeverity.Error, "No applet " + p_sMoniker + ".");
			applet.Window.OnClose = p_OnClose;
			Result res = applet.DoSetDefaultValues();
			if (res.IsSuccess)
				res += InitView(applet, p_aArgs);
			if (res.IsSuccess && applet.Window.Url != null)
			{
				Windows.Add(applet.Window);
				LoadView(applet.Window);
				res += applet.DoInitialLoad();
			}
			return res;
		}

		private Result InitView(VisualApplet p_Applet, object[] p_aArgs)
		{
			MethodInfo[] views = p_Applet.GetType().GetMethods().Where(method => method.Name == "InitView").ToArray();
			MethodInfo view = views.FirstOrDefault(method => method.GetParameters().Length == p_aArgs.Length)
				?? views.FirstOrDefault(method => method.GetParameters().Length == 1 && method.GetParameters()[0].ParameterType == typeof(ArrayList));
			if (view == null)
				return new Result(this, 2, ResultSeverity.Error, p_Applet.GetType().Name + " does not open with " + p_aArgs.Length + " values.");
			ParameterInfo[] parameters = view.GetParameters();
			object[] values = parameters.Length == 1 && parameters[0].ParameterType == typeof(ArrayList) && !(p_aArgs.Length == 1 && p_aArgs[0] is ArrayList)
				? new object[] { new ArrayList(p_aArgs.Select(Converter.CastToInt).ToArray()) }
				: parameters.Select((parameter, i) => "-".Equals(p_aArgs[i]) ? Converter.CastTo(null, parameter.ParameterType) : parameter.ParameterType == typeof(object) ? p_aArgs[i] : Converter.CastTo(p_aArgs[i], parameter.ParameterType)).ToArray();
			return (Result)view.Invoke(p_Applet, values);
		}

		/// <summary>
		/// Loads a plain view: its Page directive names the page class, each wx: element a control.
		/// </summary>
		private void LoadView(Window p_Window)
		{
			string sView = File.ReadAllText(p_Window.Url);
			Page page = (Page)Activator.CreateInstance(ServerApplication.FindType(Regex.Match(sView, "Inherits=\"([^\"]+)\"").Groups[1].Value));
			page.Window = p_Window;
			p_Window.Page = page;
			Grid grid = null;
			foreach (Match element in Regex.Matches(sView, @"<wx:(\w+)((?:\s+\w+=""[^""]*"")*)\s*/?>"))
			{
				Dictionary<string, string> attributes = Regex.Matches(element.Groups[2].Value, @"(\w+)=""([^""]*)""").Cast<Match>()
					.ToDictionary(match => match.Groups[1].Value, match => match.Groups[2].Value, StringComparer.OrdinalIgnoreCase);
				string Attribute(string p_sName) => attributes.TryGetValue(p_sName, out string sValue) ? sValue : null;
				object control = element.Groups[1].Value == "GridColumn"
					? new GridColumn(Attribute("id"), Attribute("Text")) { Bind = Attribute("Bind"), HideAlways = Attribute("HideAlways") == "true", ZoomRule = Attribute("ZoomRule"), ZoomColumn = Attribute("ZoomColumn") }
					: Activator.CreateInstance(ServerApplication.FindType("Welririx.UI.Web.Controls." + element.Groups[1].Value));
				if (control is GridColumn)
					grid.Columns.Add((GridColumn)control);
				else
				{
					Control webControl = (Control)control;
					webControl.ID = Attribute("id");
					ViewControl item = new ViewControl { Control = webControl, Bind = Attribute("Bind"), OnChange = Attribute("OnChange"), OnPopup = Attribute("OnPopup"), OnClick = Attribute("OnClick"), Search = Attribute("Search") };
					SetText(webControl, Attribute("Text"));
					if (Attribute("Enabled") != null)
						SetAttribute(item, "Enabled", Attribute("Enabled"));
					page.Items.Add(item);
					page.Controls.Add(webControl);
					if (webControl is Grid)
					{
						grid = (Grid)webControl;
						grid.MultiSelect = Attribute("MultiSelect") == "true";
						grid.State.Source = p_Window.Applet.CompList.GetByID(item.Bind ?? "");
					}
				}
				page.GetType().GetField(Attribute("id") ?? "", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.SetValue(page, control);
			}
		}

		internal Result Close(Window p_Window, bool p_bOk, object[] p_aKey)
		{
			p_Window.Closing = true;
			p_Window.CloseOk = p_bOk;
			p_Window.CloseKey = p_aKey;
			return Result.Success;
		}

		internal Result OpenSearch(Window p_Window, EventDelegate p_OnClose)
		{
			string[] spec = (m_PopupControl?.Search ?? "").Split(':');
			ISearchCollection collection = Server.NewComponent(spec[0], User) as ISearchCollection;
			if (collection == null)
				return new Result(this, 3, ResultSeverity.Error, "No search for this box.");
			Result res = collection.LoadAll();
			m_Search = new GridState(spec[1].Split(',').Select(sBind => new GridColumn(sBind.Split('.')[0], sBind.Split('.')[0]) { Bind = sBind }).ToList());
			m_Search.AddData(collection);
			m_SearchWindow = p_Window;
			m_SearchOnClose = p_OnClose;
			return res;
		}

		internal Result ShowMessageBox(CmdShowMessageBox p_MessageBox)
		{
			m_MessageBoxes.Add(p_MessageBox);
			return Result.Success;
		}

		internal ViewControl Find(Window p_Window, string p_sName, bool p_bContaining)
		{
			List<ViewControl> items = p_Window.Page?.Items ?? new List<ViewControl>();
			ViewControl item = items.FirstOrDefault(control => control.ID == p_sName || p_sName.EndsWith("_" + control.ID));
			if (item != null || !p_bContaining)
				return item;
			return items.Where(control => control.ID != null && (control.ID.Contains(p_sName) || p_sName.Contains(control.ID))).OrderByDescending(control => control.ID.Length).FirstOrDefault();
		}

		internal Result SetValue(Window p_Window, ViewControl p_Item, object p_objValue)
		{
			if (p_Item == null)
				return new Result(this, 4, ResultSeverity.Error, "No such control in " + p_Window.Title + ".");
			SetText(p_Item.Control, p_objValue as string ?? Format(p_objValue));
			if (p_Item.Bind != null && !(p_Item.Control is Grid))
				Binding.Set(p_Window.Applet.CompList, p_Item.Bind, p_objValue);
			return Result.Success;
		}

		internal object GetValue(ViewControl p_Item)
		{
			if (p_Item == null)
				return null;
			return p_Item.Control is Grid ? ((Grid)p_Item.Control).State : (object)GetText(p_Item.Control);
		}

		internal Result SetAttribute(ViewControl p_Item, string p_sName, object p_objValue)
		{
			PropertyInfo property = p_Item?.Control.GetType().GetProperties().FirstOrDefault(item => item.Name.Equals(p_sName, StringComparison.OrdinalIgnoreCase));
			if (property == null)
				return new Result(this, 5, ResultSeverity.Error, "Cannot set " + p_sName + " of " + (p_Item == null ? "a missing control" : p_Item.ID) + ".");
			property.SetValue(p_Item.Control, Converter.CastTo(p_objValue, property.PropertyType));
			return Result.Success;
		}

		internal Result Apply(Window p_Window, Controls.Command p_Command)
		{
			if (p_Command is CmdSetControlValue)
				return SetValue(p_Window, Find(p_Window, ((CmdSetControlValue)p_Command).Control, true), ((CmdSetControlValue)p_Command).Value);
			if (p_Command is CmdSetInternalButtonDisabled)
				return SetAttribute(Find(p_Window, ((CmdSetInternalButtonDisabled)p_Command).Button, false), "Enabled", !((CmdSetInternalButtonDisabled)p_Command).Disabled);
			CmdSetValidationMsg validation = (CmdSetValidationMsg)p_Command;
			ViewControl item = Find(p_Window, validation.Control, true);
			if (item == null)
				return new Result(this, 4, ResultSeverity.Error, "No control " + validation.Control + " for the message " + validation.Message);
			item.Validation = validation.Message;
			return Result.Success;
		}

		#endregion

		#region Calls into applets

		private void Invoke(Window p_Window, string p_sMethod, object p_objArg)
		{
			MethodInfo method = p_Window.Applet.GetType().GetMethod(p_sMethod, BindingFlags.Public | BindingFlags.Instance);
			if (method == null)
			{
				Errors.Add(p_Window.Applet.GetType().Name + " has no handler " + p_sMethod + ".");
				return;
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? new object[0]
				: parameters[0].IsDefined(typeof(ParamArrayAttribute)) ? new object[] { new object[0] }
				: new[] { Converter.CastTo(p_objArg, parameters[0].ParameterType) };
			Call(() => (Result)method.Invoke(p_Window.Applet, args));
		}

		/// <summary>
		/// Runs one call into an applet, then closes the windows it asked to close (calling their
		/// parents' close handlers) and reads every bound property back into its control.
		/// </summary>
		private void Call(Func<Result> p_Call)
		{
			Result res;
			m_iDepth++;
			try
			{
				res = p_Call();
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException ? e.InnerException : e;
				res = new Result(this, 0, ResultSeverity.Critical, inner.GetType().Name + ": " + inner.Message);
			}
			finally
			{
				m_iDepth--;
			}
			if (!res.IsSuccess)
				Errors.AddRange(res.Messages.Where(message => !Errors.Contains(message)));
			if (m_iDepth > 0)
				return;
			Window closing;
			while ((closing = Windows.FirstOrDefault(window => window.Closing)) != null)
			{
				int iIndex = Windows.IndexOf(closing);
				Windows.RemoveRange(iIndex, Windows.Count - iIndex);
				closing.Applet.DoCleanUpStateSettings();
				if (m_SearchWindow == closing)
					m_Search = null;
				if (closing.CloseOk && closing.OnClose != null)
					Call(() => closing.OnClose(closing.CloseKey));
			}
			foreach (Window window in Windows)
				foreach (ViewControl item in window.Page.Items.Where(control => control.Bind != null && !(control.Control is Grid)))
					SetText(item.Control, Format(Binding.Get(window.Applet.CompList, item.Bind)));
		}

		#endregion

		#region Screen

		public static string Format(object p_objValue)
		{
			if (p_objValue is DateTime)
			{
				DateTime dt = (DateTime)p_objValue;
				return dt == NullDefault.DateTimeDefault ? "" : dt.ToString(dt.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
			}
			if ((p_objValue is int && (int)p_objValue == NullDefault.IntDefault) || (p_objValue is long && (long)p_objValue == NullDefault.LongDefault))
				return "";
			if (p_objValue is decimal)
				return ((decimal)p_objValue).ToString("0.00", CultureInfo.InvariantCulture);
			if (p_objValue is bool)
				return (bool)p_objValue ? "Yes" : "No";
			return Converter.CastToString(p_objValue);
		}

		internal static string GetText(Control p_Control) => (p_Control as ITextControl)?.Text ?? (p_Control as IButtonControl)?.Text ?? "";

		private static void SetText(Control p_Control, string p_sText)
		{
			if (p_Control is ITextControl)
				((ITextControl)p_Control).Text = p_sText;
			else if (p_Control is IButtonControl)
				((IButtonControl)p_Control).Text = p_sText;
		}

		public string Render()
		{
			StringBuilder screen = new StringBuilder();
			screen.AppendLine(User == null ? "Not signed in." : "Signed in: " + User.Employee.EmployeeID + " " + User.Employee.Name);
			foreach (Window window in Windows)
				screen.AppendLine((window == Top ? "* " : "  ") + "Window: " + window.Title + " (" + window.Applet.GetType().Name + ")");
			if (Top != null)
			{
				foreach (ViewControl item in Top.Page.Items)
				{
					screen.Append("    " + item.ID);
					if (item.Control is Grid)
						RenderGrid(screen, ((Grid)item.Control).State);
					else
						screen.Append(" = " + GetText(item.Control));
					if (!item.Control.Visible)
						screen.Append("  (hidden)");
					else if (item.Control is WebControl && !((WebControl)item.Control).Enabled)
						screen.Append("  (disabled)");
					if (item.Validation != null)
						screen.Append("  !! " + item.Validation);
					screen.AppendLine();
				}
				if (Top.Commands != null)
					screen.AppendLine("  Commands: " + string.Join(" | ", Top.Commands.Select(command => command.Text)));
			}
			if (m_Search != null)
			{
				screen.Append("  Search:");
				RenderGrid(screen, m_Search);
				screen.AppendLine();
			}
			if (MessageBox != null)
				screen.AppendLine("  Message box: " + (MessageBox.Title == "" ? "" : MessageBox.Title + ": ") + MessageBox.Text + "  [" + string.Join("] [", MessageBox.Buttons) + "]");
			foreach (string sError in Errors)
				screen.AppendLine("  Error: " + sError);
			return screen.ToString();
		}

		private static void RenderGrid(StringBuilder p_Screen, GridState p_State)
		{
			List<int> visible = p_State.Columns.Select((column, i) => column.HideAlways ? -1 : i).Where(i => i >= 0).ToList();
			p_Screen.AppendLine();
			p_Screen.Append("        # | " + string.Join(" | ", visible.Select(i => p_State.Columns[i].Header)));
			for (int iRow = 0; iRow < p_State.Rows.Count; iRow++)
			{
				GridState.GridRow row = p_State.Rows[iRow];
				p_Screen.AppendLine();
				p_Screen.Append("      " + (row.Selected ? "*" : " ") + (iRow + 1) + " | " + string.Join(" | ", visible.Select(i => Format(row.Cells[i].Value))));
			}
		}

		#endregion
	}
}
