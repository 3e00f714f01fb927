// Stand-in for the Welririx application host: the console start. It creates the database from the
// schema and the sample data when the file is missing, then runs one command a line.
using System;
using System.IO;
using Welririx.Core.DataAccess;

namespace Welririx.UI.Web
{
	public static class Program
	{
		public static void Main(string[] p_aArgs)
		{
			string sDatabase = p_aArgs.Length > 0 ? p_aArgs[0] : "disputes.db";
			Host host = new Host(sDatabase);
			if (!File.Exists(sDatabase))
			{
				Database.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
				Database.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-data.sql")));
			}
			Console.Write(host.Render());
			string sLine;
			while ((sLine = Console.ReadLine()) != null && sLine.Trim() != "quit")
			{
				Console.WriteLine("> " + sLine);
				Console.Write(host.Run(sLine));
			}
		}
	}
}
