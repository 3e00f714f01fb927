// Stand-in for the Welririx web controls, built on the real System.Web ones, with the grid, its
// state and the page commands. Not the real framework: only the members the billing module calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls
{
	public class Page : System.Web.UI.Page
	{
		internal Window Window;
		internal readonly List<ViewControl> Items = new List<ViewControl>();

		public Result AddCommand(Command p_Command) => Window.Host.Apply(Window, p_Command);
	}

	public class InfoViewerPage : Page { }

	public class EditBox : TextBox
	{
		public enum TextFormats { DateMedium, AbbreviatedDateTime }
	}

	public class HTMLComments : TextBox { }

	public class Button : System.Web.UI.WebControls.Button { }

	public class Label : System.Web.UI.WebControls.Label { }

	public class GroupArea : Panel { }

	public class NavigationBar : Panel { }

	public enum DataType { Number, Integer, String, Text, Date, DateTime }

	public enum GridColumnSortMethod { Numerical, AZ }

	public class GridColumn
	{
		public GridColumn() { }

		public GridColumn(string p_sID, string p_sHeader)
		{
			ID = p_sID;
			Header = p_sHeader;
		}

		public string ID { get; set; }
		public string Header { get; set; }
		public string Bind { get; set; }
		public string ToolTip { get; set; }
		public bool HideAlways { get; set; }
		public DataType DataType { get; set; }
		public EditBox.TextFormats Format { get; set; }
		public GridColumnSortMethod SortMethod { get; set; }
		public string ZoomColumn { get; set; }
		public string ZoomRule { get; set; }
	}

	public class Grid : WebControl
	{
		public Grid()
		{
			State = new GridState(Columns);
		}

		public List<GridColumn> Columns { get; } = new List<GridColumn>();
		public bool MultiSelect { get; set; }
		public string SortColumn { get; set; }
		public string KeyColumn { get; set; }
		public GridState State { get; }

		public Result AddData(object p_objData) => State.AddData(p_objData);
	}

	/// <summary>
	/// The grid's rows, built from a data source through each column's Bind path.
	/// </summary>
	public class GridState
	{
		internal readonly List<GridColumn> Columns;
		internal object Source;

		public GridState(List<GridColumn> p_Columns)
		{
			Columns = p_Columns;
		}

		public List<GridRow> Rows { get; } = new List<GridRow>();

		public List<GridRow> SelectedRows => Rows.Where(row => row.Selected).ToList();

		public Result AddData(object p_objData, params bool[] p_abFlags)
		{
			Source = p_objData;
			return Refresh(true);
		}

		public Result Refresh(bool refresh)
		{
			if (refresh)
			{
				Rows.Clear();
				foreach (object item in Source as IEnumerable ?? new object[0])
					Rows.Add(new GridRow(this, item));
			}
			return Result.Success;
		}

		public Result ClearSelections()
		{
			Rows.ForEach(row => row.Selected = false);
			return Result.Success;
		}

		public class GridRow
		{
			internal GridRow(GridState p_State, object p_objItem)
			{
				Item = p_objItem;
				Cells = new GridCellCollection(p_State.Columns.Select(column => new GridCell(column, Binding.Get(p_objItem, column.Bind, true))).ToList());
			}

			public object Item { get; }
			public bool Selected { get; set; }
			public GridCellCollection Cells { get; }
		}

		public class GridCellCollection : IEnumerable<GridCell>
		{
			private readonly List<GridCell> m_Cells;

			internal GridCellCollection(List<GridCell> p_Cells)
			{
				m_Cells = p_Cells;
			}

			public GridCell this[int p_iIndex] => m_Cells[p_iIndex];

			public GridCell this[string p_sColumnID] => m_Cells.First(cell => cell.Column.ID == p_sColumnID);

			public GridCell GetByInternalColumnID(string p_sID) => m_Cells.First(cell => cell.Column.Bind == p_sID || cell.Column.Bind.Split('.')[0] == p_sID);

			public IEnumerator<GridCell> GetEnumerator() => m_Cells.GetEnumerator();

			IEnumerator IEnumerable.GetEnumerator() => m_Cells.GetEnumerator();
		}

		public class GridCell
		{
			internal GridCell(GridColumn p_Column, object p_objValue)
			{
				Column = p_Column;
				Value = p_objValue;
			}

			public GridColumn Column { get; }
			public object Value { get; }
		}
	}

	public class MenuCommand
	{
		public MenuCommand(string p_sText, string p_sMethod)
		{
			Text = p_sText;
			Method = p_sMethod;
		}

		public string Text { get; }
		public string Method { get; }
	}

	public class MenuCommandCollection : List<MenuCommand> { }

	public abstract class Command { }

	public class CmdSetValidationMsg : Command
	{
		public CmdSetValidationMsg(string p_sControl, string p_sMessage)
		{
			Control = p_sControl;
			Message = p_sMessage;
		}

		public string Control { get; }
		public string Message { get; }
	}

	public class CmdSetControlValue : Command
	{
		public CmdSetControlValue(string p_sControl, object p_objValue)
		{
			Control = p_sControl;
			Value = p_objValue;
		}

		public string Control { get; }
		public object Value { get; }
	}

	public class CmdSetInternalButtonDisabled : Command
	{
		public CmdSetInternalButtonDisabled(string p_sButton, bool p_bDisabled)
		{
			Button = p_sButton;
			Disabled = p_bDisabled;
		}

		public string Button { get; }
		public bool Disabled { get; }
	}

	public class CmdShowMessageBox : Command
	{
		public enum MessageBoxType { Information, Warning, Alert, Error, ErrorOk, Confirm, YesNo }

		public enum MessageBoxButton { Ok, YesNo, DefaultCancel }

		public CmdShowMessageBox(string p_sText, string p_sTitle, bool p_bYesNo, EventDelegate p_OnAnswer)
		{
			Text = p_sText;
			Title = p_sTitle;
			Buttons = p_bYesNo ? new[] { "Yes", "No" } : new[] { "OK" };
			OnAnswer = p_OnAnswer;
		}

		public string Text { get; }
		public string Title { get; }
		public string[] Buttons { get; }
		public EventDelegate OnAnswer { get; }
	}
}
