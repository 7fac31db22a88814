namespace DRAVEVIO.FI.SignalMonitoringDispatcher
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	Channel of an I/O module with its signals
	/// </summary>
	//-------------------------------------------------------------
	public class Channel
	{
		public string Name;
		public ChannelType Type;
		public Signal[] Signals;
		public Module Parent;
	}
}
