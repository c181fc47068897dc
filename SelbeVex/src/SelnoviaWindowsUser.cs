/*
 * Rights of the user that runs the utility. Mapping virtual COM ports needs an administrator.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace SelbeVex
{
	public class SelnoviaWindowsUser
	{
		[DllImport("libc")]
		private static extern uint geteuid();

		/// <summary>
		/// True when the process runs with administrator rights (on Unix under Mono: as root).
		/// </summary>
		public static bool AmIAdmin
		{
			get
			{
				try {
					if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX) {
						return geteuid() == 0;
					}
					using (WindowsIdentity identity = WindowsIdentity.GetCurrent()) {
						WindowsPrincipal principal = new WindowsPrincipal(identity);
						return principal.IsInRole(WindowsBuiltInRole.Administrator);
					}
				}
				catch (Exception e) {
					SelnoviaLog.WriteLog(MsgLevel.Warning, e.Message, "SelbeVex.SelnoviaWindowsUser");
					return false;
				}
			}
		}
	}
}
