using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.DataAccess;
using Welririx.Resources;

namespace Welririx.Billing
{
	public class LogType
	{
		public string Code { get; set; } = NullDefault.StringDefault;
	}

	/// <summary>
	/// A dispute reason with its default assignee and the log type that turns on logging.
	/// </summary>
	public class DisputeReason
	{
		internal const string m_SELECT = "SELECT code, description, assigned_to, log_type FROM dispute_reasons ";

		public string Code { get; set; } = NullDefault.StringDefault;
		public string Description { get; set; } = NullDefault.StringDefault;
		public LogType LogType { get; } = new LogType();
		public IEmployee AssignedTo { get; } = new Employee();

		public Result LoadByKey()
		{
			DataTable table = Database.Query(m_SELECT + "WHERE code = @p0", Code);
			if (table.Rows.Count == 0)
				return Result.NoDataFound;
			Fill(table.Rows[0]);
			return Result.Success;
		}

		internal void Fill(DataRow p_Row)
		{
			Code = Converter.CastToString(p_Row["code"]);
			Description = Converter.CastToString(p_Row["description"]);
			LogType.Code = Converter.CastToString(p_Row["log_type"]);
			AssignedTo.EmployeeID = Converter.CastToString(p_Row["assigned_to"]);
			if (AssignedTo.EmployeeID != NullDefault.StringDefault)
				AssignedTo.LoadByID();
		}
	}

	public class DisputeReasonCollection : BusinessComponent, ISearchCollection
	{
		private List<DisputeReason> m_Reasons = new List<DisputeReason>();

		public Result LoadAll()
		{
			m_Reasons = new List<DisputeReason>();
			foreach (DataRow row in Database.Query(DisputeReason.m_SELECT + "ORDER BY code").Rows)
			{
				DisputeReason reason = new DisputeReason();
				reason.Fill(row);
				m_Reasons.Add(reason);
			}
			return Result.Success;
		}

		public IEnumerator GetEnumerator() => m_Reasons.GetEnumerator();
	}

	public interface IDisputeResolutionReason
	{
		string Code { get; set; }
		string Description { get; set; }
		LogType LogType { get; }

		Result LoadByKey();
	}

	public class DisputeResolutionReason : BusinessComponent, IDisputeResolutionReason
	{
		internal const string m_SELECT = "SELECT code, description, log_type FROM resolution_reasons ";

		public string Code { get; set; } = NullDefault.StringDefault;
		public string Description { get; set; } = NullDefault.StringDefault;
		public LogType LogType { get; } = new LogType();

		public Result LoadByKey()
		{
			DataTable table = Database.Query(m_SELECT + "WHERE code = @p0", Code);
			if (table.Rows.Count == 0)
				return Result.NoDataFound;
			Fill(table.Rows[0]);
			return Result.Success;
		}

		internal void Fill(DataRow p_Row)
		{
			Code = Converter.CastToString(p_Row["code"]);
			Description = Converter.CastToString(p_Row["description"]);
			LogType.Code = Converter.CastToString(p_Row["log_type"]);
		}
	}

	public class DisputeResolutionReasonCollection : BusinessComponent, ISearchCollection
	{
		private List<DisputeResolutionReason> m_Reasons = new List<DisputeResolutionReason>();

		public Result LoadAll()
		{
			m_Reasons = new List<DisputeResolutionReason>();
			foreach (DataRow row in Database.Query(DisputeResolutionReason.m_SELECT + "ORDER BY code").Rows)
			{
				DisputeResolutionReason reason = new DisputeResolutionReason();
				reason.Fill(row);
				m_Reasons.Add(reason);
			}
			return Result.Success;
		}

		public IEnumerator GetEnumerator() => m_Reasons.GetEnumerator();
	}
}
