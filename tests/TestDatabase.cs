/*
 * Builds a new database for each test and gives tests one call to read back a single value. Create
 * points the shared Database.File at a new file in the temp folder and runs schema.sql from the
 * output folder, followed by the given rows, as one script. Count then queries whichever file was
 * set last. Because that file name is shared static state, test parallelization is turned off for
 * the whole assembly.
 */
using System;
using System.IO;
using Welririx.Core.DataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// A fresh SQLite file from the schema, holding the rows a test gives.
	/// </summary>
	public static class TestDatabase
	{
		/// <summary>
		/// Disputes are inserted without keys, and the tests take them as 1 to 4 in this order; the
		/// fourth is the only resolved one.
		/// </summary>
		public const string m_PEOPLE = @"
INSERT INTO employees VALUES ('E1','Ann','B','Lee',NULL),('E2','Bob','C','Kim','E1'),('E3','Cy','D','Ray','E1'),('E4','Di','E','Fox',NULL);
INSERT INTO employee_access VALUES ('E1',33346),('E1',33347),('E1',33349),('E2',33346),('E2',33347);
INSERT INTO log_types VALUES ('AUD','Audit');
INSERT INTO dispute_reasons VALUES ('WRONG','Wrong charge','E2','AUD'),('DUP','Duplicate',NULL,NULL);
INSERT INTO resolution_reasons VALUES ('FIX','Corrected','AUD'),('NOFIX','No change',NULL);
INSERT INTO bills VALUES (101,'ACC-1','2026-11-01',300),(102,'ACC-2','2026-11-02',50);
INSERT INTO payments VALUES (501,101,'2026-11-20',120);
INSERT INTO line_items VALUES (1001,101,'SVC','Service fee','Charge','Phone',100,0,0),(1002,101,'EQP','Equipment','Charge','Phone',150,0,1),
	(1003,101,'LATE','Late fee','Fee','Phone',50,0,0),(1004,101,'TAX','Tax','Tax','Phone',0,0,0),(1005,102,'SVC','Service fee','Charge','Data',50,0,0);
INSERT INTO line_item_pending_states VALUES (1003,'Disputed','Immediate'),(1004,'Disputed','Pending'),(1004,'Undisputed','Pending');
INSERT INTO disputes (bill_key, line_item_key, payment_key, reason, assigned_to, disputed_by, resolution) VALUES
	(1,1002,1,'DUP','E2','E1',NULL),(1,1,501,'DUP','E3','E2',NULL),(1,1,501,'DUP','E4','E1',NULL),(1,1,501,'DUP','E2','E1','FIX');
";

		public static void Create(string p_sRows)
		{
			// A new GUID on each call keeps earlier tests' files out of the way; the files are not
			// deleted here.
			Database.File = Path.Combine(Path.GetTempPath(), "welririx-test-" + Guid.NewGuid().ToString("N") + ".db");
			Database.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")) + p_sRows);
		}

		/// <summary>
		/// Reads the first cell of the first row as a long, so it serves both COUNT queries and 0
		/// or 1 flag columns; a query with no rows throws instead of giving zero.
		/// </summary>
		public static long Count(string p_sSql, params object[] p_aValues) => Convert.ToInt64(Database.Query(p_sSql, p_aValues).Rows[0][0]);
	}
}
