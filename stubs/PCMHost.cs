// Stand-in for the host engineering tool's utility and interface assemblies (DRAVEVIO.PCM.*),
// which load this dispatcher and cannot be had here. It holds only what XMLHandling calls.
using System;

using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.Utility.Logging
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	Category of a tool message
	/// </summary>
	//-------------------------------------------------------------
	public enum Category
	{
		Message
	}

	//-------------------------------------------------------------
	/// <summary>
	/// 	Tool message: shown as one line on standard error
	/// </summary>
	//-------------------------------------------------------------
	public class PCMToolMessage
	{
		public PCMToolMessage(string message, Category category)
		{
			Console.Error.WriteLine(category + ": " + message);
		}
	}
}

namespace DRAVEVIO.PCM.Utility.Exceptions
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	Exception of the host tool
	/// </summary>
	//-------------------------------------------------------------
	public class PCMToolException : Exception
	{
		public PCMToolException(string message) : base(message)
		{
		}

		public PCMToolException(string message, Category category) : base(message)
		{
		}
	}
}

namespace DRAVEVIO.PCM.Utility.Resources
{
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces
{
}
