/*
 * Starts the target named by AppConfiguration.TechSupportSite through Process.Start; if starting
 * fails, only the exception message is written to the trace log.
 */
using System;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using System.ComponentModel;
using System.Diagnostics;

namespace CyteLix.App
{
	[DesignerCategory("Code")]
	public class HelpTechSupportCommand : Command
	{
		public HelpTechSupportCommand()
		{
		}

		public override void Execute()
		{
			try 
			{
				Process.Start(AppConfiguration.TechSupportSite);
			}
			catch (Exception ex)
			{					
				TracerLog.WriteError(ex.Message);
			}
		}
	}
}
