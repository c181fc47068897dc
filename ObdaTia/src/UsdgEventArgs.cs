namespace ObdaTia
{
	// Auto Scan
	public delegate bool UsdgAutoScanEventHandler(object sender, UsdgAutoScanEventArgs e);
}
