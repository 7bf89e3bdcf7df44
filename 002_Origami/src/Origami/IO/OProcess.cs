/*
 * Starts an external program in the current working directory with the RunAs verb, and returns the
 * running Process without waiting for it to finish.
 */
using System.IO;
using System.Diagnostics;

namespace Origami.IO
{
	public class OProcess
	{
		public OProcess ()
		{
		}

		public static Process StartProcess (string name, string aguments)
		{
			ProcessStartInfo info = new ProcessStartInfo ();
			info.FileName = name;
			info.WorkingDirectory = Directory.GetCurrentDirectory ();
			info.Arguments = aguments;
			info.Verb = "RunAs"; //启动方式

			Process pro = new Process ();
			pro.StartInfo = info;
			pro.Start ();
			return pro;
		}

		public static Process StartProcess (string name)
		{
			ProcessStartInfo info = new ProcessStartInfo ();
			info.FileName = name;
			info.WorkingDirectory = Directory.GetCurrentDirectory ();
			info.Verb = "RunAs"; //启动方式

			Process pro = new Process ();
			pro.StartInfo = info;
			pro.Start ();

			return pro;
		}
	}
}
