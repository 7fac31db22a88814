namespace DRAVEVIO.FI.SignalMonitoringDispatcher
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	Kind of a module's channel
	/// </summary>
	//-------------------------------------------------------------
	public enum ChannelType
	{
		Analog,
		Binary
	}
}
