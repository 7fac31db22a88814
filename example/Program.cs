/*
 * Loads the IED file named by the first argument and prints the modules and channels for the IED
 * type in the second argument. It then prints that type's signals and the first text of the tag
 * named in the third argument, and releases the handler last. The remaining arguments name the
 * function blocks, and a tool exception ends the run with exit code 1.
 */
using System;
using System.Collections;

using DRAVEVIO.FI.SignalMonitoringDispatcher;
using DRAVEVIO.PCM.Utility.Exceptions;

namespace SignalMonitoringDispatcherExample
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	Runs every job of XMLHandling on an IED description file:
	/// 	FILE IEDTYPE TAG [FUNCTIONBLOCK ...]
	/// </summary>
	//-------------------------------------------------------------
	public class Program
	{
		public static int Main(string[] args)
		{
			XMLHandling handler = new XMLHandling(args[0]);
			ArrayList validNames = new ArrayList();
			// Arguments from the fourth on are the valid names; with exactly three arguments the
			// list stays empty.
			for (int k = 3; k < args.Length; k++)
				validNames.Add(args[k]);
			Hashtable forceHash = new Hashtable();
			try
			{
				foreach (Module module in handler.GetModules(args[1], validNames, ref forceHash))
				{
					Console.WriteLine("Module " + module.Name + " type " + module.Type + " slot " + module.Slot);
					foreach (Channel channel in module.Channels)
						Console.WriteLine("\tChannel " + channel.Name + " " + channel.Type + " signal " + channel.Signals[0].Name);
				}
				foreach (Signal signal in handler.GetSignals(args[1]))
					Console.WriteLine("Signal " + signal.Name + " " + signal.ConfigReference + " digits " + signal.NumberOfDigits + " after comma " + signal.NumberOfDigitsAfterComma + " unit " + signal.Unit);
				Console.WriteLine(args[2] + ": " + handler.GetFirstInnerText(args[2]));
				handler.DestroyHandler();
			}
			catch (PCMToolException e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			return 0;
		}
	}
}
