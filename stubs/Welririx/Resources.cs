// Stand-in for the Welririx Resources module: employees over the employees table. Not the real
// module: only the members the billing module calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.DataAccess;

namespace Welririx.Resources
{
	public interface IEmployee
	{
		string EmployeeID { get; set; }
		string Name { get; }
		bool IsSupervisor { get; }
		Result LoadByID();
		Result LoadByKey();
		Result Load();
	}

	public interface IEmployeeCollection : IEnumerable
	{
		Result LoadAllEmployeesForSupervisor(string p_sSupervisorID);
	}

	public class Employee : BusinessComponent, IEmployee
	{
		private const string m_SELECT = "SELECT e.*, EXISTS (SELECT 1 FROM employees r WHERE r.supervisor_id = e.employee_id) AS is_supervisor FROM employees e ";

		public string EmployeeID { get; set; } = NullDefault.StringDefault;
		public string FirstName { get; private set; } = NullDefault.StringDefault;
		public string MiddleName { get; private set; } = NullDefault.StringDefault;
		public string LastName { get; private set; } = NullDefault.StringDefault;
		public bool IsSupervisor { get; private set; }

		public string Name => string.Join(" ", new[] { FirstName, MiddleName, LastName }).Replace("  ", " ").Trim();

		public Result LoadByID()
		{
			DataTable table = Database.Query(m_SELECT + "WHERE e.employee_id = @p0", EmployeeID);
			Fill(table.Rows.Count > 0 ? table.Rows[0] : null);
			return table.Rows.Count > 0 ? Result.Success : Result.NoDataFound;
		}

		public Result LoadByKey() => LoadByID();

		public Result Load() => LoadByID();

		internal static List<Employee> LoadWhere(string p_sWhere, params object[] p_aValues)
		{
			List<Employee> employees = new List<Employee>();
			foreach (DataRow row in Database.Query(m_SELECT + p_sWhere + " ORDER BY e.last_name, e.first_name", p_aValues).Rows)
			{
				Employee employee = new Employee { EmployeeID = Converter.CastToString(row["employee_id"]) };
				employee.Fill(row);
				employees.Add(employee);
			}
			return employees;
		}

		private void Fill(DataRow p_Row)
		{
			FirstName = p_Row == null ? NullDefault.StringDefault : Converter.CastToString(p_Row["first_name"]);
			MiddleName = p_Row == null ? NullDefault.StringDefault : Converter.CastToString(p_Row["middle_name"]);
			LastName = p_Row == null ? NullDefault.StringDefault : Converter.CastToString(p_Row["last_name"]);
			IsSupervisor = p_Row != null && Converter.CastToInt(p_Row["is_supervisor"]) == 1;
		}
	}

	public class EmployeeCollection : BusinessComponent, IEmployeeCollection, ISearchCollection
	{
		private List<Employee> m_Employees = new List<Employee>();

		public Result LoadAllEmployeesForSupervisor(string p_sSupervisorID)
		{
			m_Employees = Employee.LoadWhere("WHERE e.supervisor_id = @p0", p_sSupervisorID);
			return m_Employees.Count > 0 ? Result.Success : Result.NoDataFound;
		}

		public Result LoadAll()
		{
			m_Employees = Employee.LoadWhere("");
			return Result.Success;
		}

		public IEnumerator GetEnumerator() => m_Employees.GetEnumerator();
	}
}
