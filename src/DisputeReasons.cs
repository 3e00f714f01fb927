/*
 * Reads the reason codes of dispute_reasons and resolution_reasons through one base class. Each
 * subclass supplies its SELECT prefix, LoadByKey adds a WHERE on code, Fill maps the row, and
 * ReasonCollection lists a whole table in code order. DisputeReason also loads the employee named
 * as its default assignee.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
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
	/// A reason code of a table, with its description and the log type that turns on logging.
	/// </summary>
	public abstract class Reason : BusinessComponent
	{
		public string Code { get; set; } = NullDefault.StringDefault;
		public string Description { get; set; } = NullDefault.StringDefault;
		public LogType LogType { get; } = new LogType();

		/// <summary>
		/// Ends in a space so that LoadByKey and LoadAll can append their clause. Because it is an
		/// instance member, LoadAll creates a spare TReason just to read it.
		/// </summary>
		internal abstract string Select { get; }

		public Result LoadByKey()
		{
			DataTable table = Database.Query(Select + "WHERE code = @p0", Code);
			if (table.Rows.Count == 0)
				return Result.NoDataFound;
			Fill(table.Rows[0]);
			return Result.Success;
		}

		internal virtual void Fill(DataRow p_Row)
		{
			Code = Converter.CastToString(p_Row["code"]);
			Description = Converter.CastToString(p_Row["description"]);
			LogType.Code = Converter.CastToString(p_Row["log_type"]);
		}
	}

	/// <summary>
	/// The reasons of one table, listed whole for the search window.
	/// </summary>
	public abstract class ReasonCollection<TReason> : BusinessComponent, ISearchCollection where TReason : Reason, new()
	{
		private List<TReason> m_Reasons = new List<TReason>();

		public Result LoadAll()
		{
			m_Reasons = new List<TReason>();
			foreach (DataRow row in Database.Query(new TReason().Select + "ORDER BY code").Rows)
			{
				TReason reason = new TReason();
				reason.Fill(row);
				m_Reasons.Add(reason);
			}
			// Returns Success even when the table is empty, unlike LoadByKey, which returns
			// NoDataFound.
			return Result.Success;
		}

		public IEnumerator GetEnumerator() => m_Reasons.GetEnumerator();
	}

	/// <summary>
	/// A dispute reason with its default assignee.
	/// </summary>
	public class DisputeReason : Reason
	{
		public IEmployee AssignedTo { get; } = new Employee();

		internal override string Select => "SELECT code, description, assigned_to, log_type FROM dispute_reasons ";

		internal override void Fill(DataRow p_Row)
		{
			base.Fill(p_Row);
			AssignedTo.EmployeeID = Converter.CastToString(p_Row["assigned_to"]);
			// Costs one employee lookup for each reason with an assignee, so LoadAll on dispute
			// reasons runs one more query per such row.
			if (AssignedTo.EmployeeID != NullDefault.StringDefault)
				AssignedTo.LoadByID();
		}
	}

	public class DisputeReasonCollection : ReasonCollection<DisputeReason> { }

	public interface IDisputeResolutionReason
	{
		string Code { get; set; }
		string Description { get; set; }
		LogType LogType { get; }

		Result LoadByKey();
	}

	public class DisputeResolutionReason : Reason, IDisputeResolutionReason
	{
		internal override string Select => "SELECT code, description, log_type FROM resolution_reasons ";
	}

	public class DisputeResolutionReasonCollection : ReasonCollection<DisputeResolutionReason> { }
}
