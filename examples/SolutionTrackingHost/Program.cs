// Does the host program's part, which is not available here: opens the viewer on a results
// database through ISolutionTracking, in a window of its own or, with --embed, inside a window
// of this program, and runs the message loop until the viewer's window is closed.
using System;
using System.Windows.Forms;
using SolutionTrackingPresent;

namespace SolutionTrackingHost
{
	public class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			if(args.Length < 1)
			{
				Console.Error.WriteLine("usage: SolutionTrackingHost.exe <results database> [--embed]");
				return 2;
			}
			ISolutionTracking tracking = new SolutionTracking();
			tracking.DatabasePath = args[0];
			Form viewer;
			if(args.Length > 1 && args[1] == "--embed")
			{
				Form host = new Form();
				host.Text = "Host window";
				host.ClientSize = new System.Drawing.Size(900, 560);
				host.Show();
				viewer = (Form)Control.FromHandle(tracking.ShowInFrame(host.Handle));
				viewer.FormClosed += delegate { host.Close(); };
			}
			else
			{
				tracking.Show();
				viewer = Application.OpenForms[Application.OpenForms.Count - 1];
			}
			Application.Run(new ApplicationContext(viewer));
			return 0;
		}
	}
}
