namespace ObdaTia
{
	// Auto Scan
	public delegate void MbusAutoScanEventHandler(object sender, MbusAutoScanEventArgs e);
	
	// Check Map
	public delegate bool MbusCheckMapIdEventHandler(object sender, MbusCheckMapIdEventArgs e);
}
