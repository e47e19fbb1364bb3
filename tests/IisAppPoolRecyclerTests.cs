/*
 * Runs the WakeUpIIS entry point against a temporary metabase folder where site 1's root names the
 * pool DefaultAppPool, then checks the console text and the pool's "invoked" file. Each test first
 * gets fresh folders and IIS_METABASE from the constructor.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace WakeUpIIS.Tests
{
	public class IisAppPoolRecyclerTests
	{
		private string metabase = Directory.CreateTempSubdirectory().FullName;
		private string invoked;

		public IisAppPoolRecyclerTests()
		{
			Directory.CreateDirectory(Path.Combine(metabase, "w3svc", "1", "root"));
			File.WriteAllText(Path.Combine(metabase, "w3svc", "1", "root", "AppPoolId"), "DefaultAppPool");
			// Only the path is kept; the file stays absent until a pool method is invoked, which
			// the failure tests rely on.
			invoked = Path.Combine(Directory.CreateDirectory(Path.Combine(metabase, "w3svc", "apppools", "defaultapppool")).FullName, "invoked");
			Environment.SetEnvironmentVariable("IIS_METABASE", metabase);
		}

		private string Run(params string[] args)
		{
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			// Main's string[] travels as the single element of the object[] argument list.
			Assembly.Load("WakeUpIIS").EntryPoint.Invoke(null, new object[] { args });
			return output.ToString();
		}

		[Theory]
		[InlineData("-poolname", "DefaultAppPool", "-r", "Recycle\n")]
		[InlineData("-poolname", "DefaultAppPool", "-s", "Stop\nStart\n")]
		[InlineData("-siteid", "1", "-r", "Recycle\n")]
		[InlineData("-SiteId", "1", "-S", "Stop\nStart\n")]
		public void PoolIsRecycledOrStoppedThenStarted(string selector, string target, string action, string expected)
		{
			Assert.Contains("操作成功完成。", Run(selector, target, action));
			Assert.Equal(expected, File.ReadAllText(invoked));
		}

		[Theory]
		[InlineData("-poolname", "DefaultAppPool")]
		[InlineData("-pool", "DefaultAppPool", "-r")]
		[InlineData("-poolname", "DefaultAppPool", "-x")]
		public void WrongArgumentsPrintUsage(params string[] args)
		{
			Assert.Contains("WakeUpIIS -poolname DefaultAppPool -r", Run(args));
			Assert.False(File.Exists(invoked));
		}

		[Theory]
		[InlineData("-poolname", "NoSuchPool")]
		[InlineData("-siteid", "2")]
		public void MissingPoolOrSiteIsReported(string selector, string target)
		{
			Assert.Contains("操作发生意外", Run(selector, target, "-r"));
			Assert.False(File.Exists(invoked));
		}
	}
}
