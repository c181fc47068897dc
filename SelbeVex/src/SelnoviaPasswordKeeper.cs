/*
 * Keeps device passwords in memory, keyed by MAC string, in one process-wide instance. Nothing is
 * written to disk, so entries last only as long as the process.
 */
using System.Collections;

namespace SelbeVex
{
	public sealed class SelnoviaPasswordKeeper
	{
		private static readonly SelnoviaPasswordKeeper instance = new SelnoviaPasswordKeeper();
		// MAC 為 key 密碼為 value
		private static Hashtable mapMacToPassword = new Hashtable();

		private SelnoviaPasswordKeeper()
		{ }

		// 只允許一個實體，所以只允許獲取 instance
		// 使用全域存取點可使用者得到屬件對應表
		public static SelnoviaPasswordKeeper Instance
		{
			get
			{
				return instance;
			}
		}

		// 儲存該 MAC 的密碼
		public void SavePassword(string mac, string password)
		{
			// Overwrites an existing entry, so each MAC holds only its latest password.
			if (mapMacToPassword.ContainsKey(mac))
			{
				// 取代
				mapMacToPassword[mac] = password;
			}
			else
			{
				// 新建
				mapMacToPassword.Add(mac, password);
			}

		}

		public void RemovePassword(string mac)
		{
			if (mapMacToPassword.ContainsKey(mac))
			{
				mapMacToPassword.Remove(mac);
			}
		}

		// 取得該 MAC 的密碼
		public bool GetPassword(string mac, out string password)
		{
			// Callers get an empty string and false when the MAC is unknown.
			password = string.Empty;

			if (!mapMacToPassword.ContainsKey(mac))
			{
				return false;
			}
			
			password = (string)mapMacToPassword[mac];
			return true;
		}
	}
}
