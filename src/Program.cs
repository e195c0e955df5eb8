/*
 * Entry point that runs the WebProxy4Client form on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace WebProxy4
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new WebProxy4Client());
		}
	}
}
