namespace DRAVEVIO.FI.SignalMonitoringDispatcher
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	Signal of an IED type or of a module's channel
	/// </summary>
	//-------------------------------------------------------------
	public class Signal
	{
		public string Name;
		public string ConfigReference;
		public int NumberOfDigits;
		public int NumberOfDigitsAfterComma;
		public string Unit;
		public Channel Parent;
	}
}
