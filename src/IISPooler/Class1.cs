/*
 * Console tool that finds one IIS application pool through the ADSI metabase paths and either
 * stops and restarts it or recycles it. Three arguments are expected: a selector flag, its value,
 * and an action flag. A site ID is turned into a pool by reading the AppPoolId property of that
 * site's ROOT entry. A pool name is used directly. Bad arguments print usage, and any exception
 * prints a notice followed by the exception text.
 */
using System;
using System.DirectoryServices;


namespace WakeUpIIS
{
	class IisAppPoolRecycler
	{
		/// <summary>
		/// DirectoryEntry works through COM, so the main thread runs in a single-threaded
		/// apartment.
		/// </summary>
		[STAThread] 
		static void Main(string[] args)
		{
			Console.WriteLine("欢迎使用WakeUpIIS,http://www.toolvendor.example CopyRight 保留所有权利。");
			Console.WriteLine("本软件运行在Windows 2003 IIS 6上，功能是重启应用程序池或回收应用程序池。");

			try
			{
				// Any other argument count prints usage and returns without touching IIS.
				if(args.Length != 3)
				{
					Console.WriteLine("请输入正确的参数：");
					Console.WriteLine("WakeUpIIS -siteid 网站标识号 -s");
					Console.WriteLine("WakeUpIIS -siteid 网站标识号 -r");
					Console.WriteLine("WakeUpIIS -poolname 应用程序池名 -s");
					Console.WriteLine("WakeUpIIS -poolname 应用程序池名 -r");
					Console.WriteLine("-s代表先停止这个池，再启动它，-r表示执行回收操作。");
					Console.WriteLine("示例：");
					Console.WriteLine("WakeUpIIS -siteid 1 -r");
					Console.WriteLine("WakeUpIIS -poolname DefaultAppPool -r");

					return;
				}

				DirectoryEntry site1 = new DirectoryEntry();
				DirectoryEntry pool1 = new DirectoryEntry();
				// Only a recognised selector sets this flag, so an unknown selector never reaches
				// Invoke on the unbound entry.
				Boolean poolSelected=false;

				// Flags are lowercased first, so "-SiteId" matches too.
				if(args[0].ToLower() == "-siteid")
				{
					site1 = new DirectoryEntry("IIS://LocalHost/W3svc/"+args[1]+"/ROOT");
					pool1 = new DirectoryEntry("IIS://localhost/w3svc/AppPools/" + site1.Properties["AppPoolId"].Value.ToString());
					Console.WriteLine("要处理的应用程序池为：" + site1.Properties["AppPoolId"].Value.ToString());
					poolSelected = true;
				}
				else if(args[0].ToLower() == "-poolname")
				{
					Console.WriteLine("要处理的应用程序池为：" + args[1]);
					// The name is not checked here; an unknown pool only fails when Invoke runs.
					pool1 = new DirectoryEntry("IIS://localhost/w3svc/AppPools/" + args[1]);
					poolSelected = true;
				}
				else
				{
					Console.WriteLine("请输入正确的参数：");
					Console.WriteLine("WakeUpIIS -siteid 网站标识号 -s");
					Console.WriteLine("WakeUpIIS -siteid 网站标识号 -r");
					Console.WriteLine("WakeUpIIS -poolname 应用程序池名 -s");
					Console.WriteLine("WakeUpIIS -poolname 应用程序池名 -r");
					Console.WriteLine("-s代表先停止这个池，再启动它，-r表示执行回收操作。");
					Console.WriteLine("示例：");
					Console.WriteLine("WakeUpIIS -siteid 1 -r");
					Console.WriteLine("WakeUpIIS -poolname DefaultAppPool -r");
				}

				if(poolSelected)
				{
					if(args[2].ToLower() == "-s")
					{
						// If Stop throws, Start is never attempted.
						pool1.Invoke("Stop",null);
						Console.WriteLine("成功停止此应用程序池。");
						pool1.Invoke("Start",null);
						Console.WriteLine("成功启动此应用程序池。");
						Console.WriteLine("操作成功完成。");
					}
					else if(args[2].ToLower() == "-r")
					{
						pool1.Invoke("Recycle",null);
						Console.WriteLine("成功回收此应用程序池。");
						Console.WriteLine("操作成功完成。");
					}
					else
					{
						// An unrecognised action flag prints usage and leaves the pool untouched.
						Console.WriteLine("请输入正确的参数：");
						Console.WriteLine("WakeUpIIS -siteid 网站标识号 -s");
						Console.WriteLine("WakeUpIIS -siteid 网站标识号 -r");
						Console.WriteLine("WakeUpIIS -poolname 应用程序池名 -s");
						Console.WriteLine("WakeUpIIS -poolname 应用程序池名 -r");
						Console.WriteLine("-s代表先停止这个池，再启动它，-r表示执行回收操作。");
						Console.WriteLine("示例：");
						Console.WriteLine("WakeUpIIS -siteid 1 -r");
						Console.WriteLine("WakeUpIIS -poolname DefaultAppPool -r");
					}
				}
			}
			catch(Exception ex)
			{
				// Catches binding, property and Invoke failures alike.
				Console.WriteLine("");
				Console.WriteLine("操作发生意外，注意本软件只能运行在 IIS 6上。请确认输入的参数都正确无误。");
				Console.WriteLine("以下是详细的错误信息，可以联系http://www.toolvendor.example寻求技术支持：");
				Console.WriteLine("");
				Console.WriteLine(ex.ToString());
			}
		}
	}
}
