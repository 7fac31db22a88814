namespace DRAVEVIO.FI.SignalMonitoringDispatcher
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	I/O module with its channels
	/// </summary>
	//-------------------------------------------------------------
	public class Module
	{
		public string Name;
		public string Type;
		public string Slot;
		public Channel[] Channels;
	}
}
