// Stand-in for the Welririx framework core (results, defaults, conversion, strings, components,
// users, data access). Not the real framework: only the members the billing module calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Mono.Data.Sqlite;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Core
{
	public enum ResultSeverity { Information, Warning, Error, SpecificError, Critical }

	public class Result
	{
		private readonly List<string> m_Messages = new List<string>();

		public bool IsSuccess { get; private set; } = true;
		public bool IsNoDataFound { get; private set; }
		public IList<string> Messages => m_Messages;

		private Result() { }

		public Result(object p_objSource, long p_lCode, ResultSeverity p_Severity, string p_sMessage)
		{
			IsSuccess = p_Severity < ResultSeverity.Error;
			m_Messages.Add(p_Severity + " " + p_lCode + " (" + (p_objSource == null ? "" : p_objSource.GetType().Name) + "): " + p_sMessage);
		}

		public static Result Success => new Result();

		public static Result NoDataFound => new Result { IsNoDataFound = true };

		public static Result operator +(Result a, Result b)
		{
			Result res = new Result { IsSuccess = a.IsSuccess && b.IsSuccess, IsNoDataFound = a.IsNoDataFound || b.IsNoDataFound };
			res.m_Messages.AddRange(a.m_Messages);
			res.m_Messages.AddRange(b.m_Messages);
			return res;
		}
	}

	public static class NullDefault
	{
		public const string StringDefault = "";
		public const bool BoolDefault = false;
		public const int IntDefault = int.MinValue;
		public const long LongDefault = long.MinValue;
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
	}

	public enum EntryPoints { NoKeyProvided = 1 }

	public static class Converter
	{
		public static string CastToString(object p_objValue)
		{
			return p_objValue == null || p_objValue is DBNull ? NullDefault.StringDefault : Convert.ToString(p_objValue, CultureInfo.InvariantCulture);
		}

		public static int CastToInt(object p_objValue)
		{
			try { return p_objValue == null || p_objValue is DBNull ? NullDefault.IntDefault : Convert.ToInt32(p_objValue, CultureInfo.InvariantCulture); }
			catch (Exception) { return NullDefault.IntDefault; }
		}

		public static long CastToLong(object p_objValue)
		{
			try { return p_objValue == null || p_objValue is DBNull ? NullDefault.LongDefault : Convert.ToInt64(p_objValue, CultureInfo.InvariantCulture); }
			catch (Exception) { return NullDefault.LongDefault; }
		}

		public static DateTime CastToDateTime(object p_objValue)
		{
			if (p_objValue is DateTime)
				return (DateTime)p_objValue;
			DateTime dt;
			return DateTime.TryParse(CastToString(p_objValue), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt : NullDefault.DateTimeDefault;
		}

		/// <summary>
		/// Converts a value to the given type; null and unconvertible values give that type's
		/// NullDefault.
		/// </summary>
		public static object CastTo(object p_objValue, Type p_Type)
		{
			if (p_objValue != null && p_Type.IsInstanceOfType(p_objValue))
				return p_objValue;
			if (p_Type == typeof(int)) return CastToInt(p_objValue);
			if (p_Type == typeof(long)) return CastToLong(p_objValue);
			if (p_Type == typeof(DateTime)) return CastToDateTime(p_objValue);
			if (p_Type == typeof(string)) return CastToString(p_objValue);
			if (p_Type == typeof(bool)) return new[] { "true", "yes", "1" }.Contains(CastToString(p_objValue).ToLowerInvariant());
			return p_objValue;
		}
	}

	/// <summary>
	/// Reads each applet's strings from its own embedded .resx (Welririx.Billing.AppletName).
	/// </summary>
	public class Strings
	{
		public Result LoadLocalString(ref string p_sText, object p_objApplet, string p_sID, params string[] p_asArgs)
		{
			Type type = p_objApplet.GetType();
			string sText = null;
			try { sText = new ResourceManager(type.FullName, type.Assembly).GetString(p_sID, CultureInfo.InvariantCulture); }
			catch (MissingManifestResourceException) { }
			if (sText == null)
				return new Result(this, 1, ResultSeverity.Error, "No string '" + p_sID + "' in the string table of " + type.Name + ".");
			p_sText = p_asArgs.Length > 0 ? string.Format(sText, p_asArgs) : sText;
			return Result.Success;
		}
	}

	/// <summary>
	/// Creates components by moniker (the class's full name) or by interface (class Name beside
	/// interface IName), and serves the string tables.
	/// </summary>
	public class ServerApplication
	{
		public Strings Strings { get; } = new Strings();

		public object NewComponent(string p_sMoniker, IAccessUser p_User)
		{
			Type type = FindType(p_sMoniker);
			if (type == null)
				return null;
			object component = Activator.CreateInstance(type);
			if (component is BusinessComponent)
				((BusinessComponent)component).User = p_User;
			return component;
		}

		public T NewComponent<T>(IAccessUser p_User) where T : class
		{
			return NewComponent(typeof(T).Namespace + "." + typeof(T).Name.Substring(1), p_User) as T;
		}

		public static Type FindType(string p_sFullName)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(p_sFullName);
				if (type != null)
					return type;
			}
			string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p_sFullName.Substring(0, Math.Max(0, p_sFullName.LastIndexOf('.'))) + ".dll");
			return File.Exists(sFile) ? Assembly.LoadFrom(sFile).GetType(p_sFullName) : null;
		}
	}
}

namespace Welririx.Core.AccessControl
{
	public interface IAccessUser
	{
		IEmployee Employee { get; }
		UserInfo UserInfo { get; }
		bool HasAccess(int p_iAccessID);
	}

	public class UserInfo
	{
		public IEmployee Employee { get; set; }
	}

	/// <summary>
	/// The signed-in employee; access ids come from the employee_access table.
	/// </summary>
	public class AccessUser : IAccessUser
	{
		public AccessUser(IEmployee p_Employee)
		{
			UserInfo = new UserInfo { Employee = p_Employee };
		}

		public IEmployee Employee => UserInfo.Employee;

		public UserInfo UserInfo { get; }

		public bool HasAccess(int p_iAccessID)
		{
			return Welririx.Core.DataAccess.Database.Query("SELECT 1 FROM employee_access WHERE employee_id = @p0 AND access_id = @p1", Employee.EmployeeID, p_iAccessID).Rows.Count > 0;
		}
	}
}

namespace Welririx.Core.Business
{
	public abstract class BusinessComponent
	{
		public IAccessUser User { get; set; }
	}

	/// <summary>
	/// A collection the generic search window can list whole.
	/// </summary>
	public interface ISearchCollection : System.Collections.IEnumerable
	{
		Result LoadAll();
	}
}

namespace Welririx.Core.DataAccess
{
	/// <summary>
	/// SQLite access; File is the setting that names the database file. Values go in as @p0, @p1, ...
	/// </summary>
	public static class Database
	{
		public static string File { get; set; } = System.Configuration.ConfigurationManager.AppSettings["DatabaseFile"];

		public static DataTable Query(string p_sSql, params object[] p_aValues)
		{
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = Command(connection, p_sSql, p_aValues))
			using (IDataReader reader = command.ExecuteReader())
			{
				DataTable table = new DataTable();
				for (int i = 0; i < reader.FieldCount; i++)
					table.Columns.Add(reader.GetName(i), typeof(object));
				while (reader.Read())
				{
					object[] values = new object[reader.FieldCount];
					reader.GetValues(values);
					table.Rows.Add(values);
				}
				return table;
			}
		}

		/// <summary>
		/// Runs a statement and returns the row id of the last insert.
		/// </summary>
		public static long Execute(string p_sSql, params object[] p_aValues)
		{
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = Command(connection, p_sSql, p_aValues))
			{
				command.ExecuteNonQuery();
				command.CommandText = "SELECT last_insert_rowid()";
				command.Parameters.Clear();
				return Convert.ToInt64(command.ExecuteScalar());
			}
		}

		private static SqliteConnection Open()
		{
			SqliteConnection connection = new SqliteConnection("Data Source=" + File);
			connection.Open();
			return connection;
		}

		private static SqliteCommand Command(SqliteConnection p_Connection, string p_sSql, object[] p_aValues)
		{
			SqliteCommand command = p_Connection.CreateCommand();
			command.CommandText = p_sSql;
			for (int i = 0; i < p_aValues.Length; i++)
			{
				object value = p_aValues[i];
				if (value is DateTime)
					value = (DateTime)value == NullDefault.DateTimeDefault ? null : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				command.Parameters.Add(new SqliteParameter("@p" + i, value ?? DBNull.Value));
			}
			return command;
		}
	}
}
