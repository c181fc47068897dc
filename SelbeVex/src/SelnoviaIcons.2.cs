using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaIcons.
	/// </summary>
	public class SelnoviaIcons
	{
		private static Bitmap adamIcon;
		private static Bitmap serialIcon;
		private static Bitmap ethernetIcon;
		private static Bitmap wlanIcon;
		private static Bitmap hardwareIcon;
		private static Bitmap lockedIcon;
		private static Bitmap unlockedIcon;
		private static Bitmap unknownIcon;
		private static Bitmap lostIcon;
		private static Bitmap connectingIcon;
		private static Bitmap updateModeIcon;
		private static Bitmap updatingIcon;

		public static Bitmap GetResource(Bitmap bmp, string name)
		{
			if (bmp == null)
				bmp = new Bitmap(Type.GetType(@"SelbeVex.SelnoviaIcons"), @"images." + name);
			return bmp;
		}

		public static Bitmap GetAdamIcon ()
		{
			if (adamIcon != null)
				return (adamIcon);

			string iconFile = Application.StartupPath + @"\EKI.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					adamIcon = new Bitmap (iconFile);
					return (adamIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(adamIcon, @"EKI.ico");
		}

		public static Bitmap GetSerialIcon ()
		{
			if (serialIcon != null)
				return (serialIcon);

			string iconFile = Application.StartupPath + @"\serial.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					serialIcon = new Bitmap (iconFile);
					return (serialIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(serialIcon, @"serial.ico");
		}

		public static Bitmap GetEthernetIcon ()
		{
			if (ethernetIcon != null)
				return (ethernetIcon);

			string iconFile = Application.StartupPath + @"\ethernet.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					ethernetIcon = new Bitmap (iconFile);
					return (ethernetIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(ethernetIcon, @"ethernet.ico");
		}

		public static Bitmap GetWlanIcon ()
		{
			if (wlanIcon != null)
				return (wlanIcon);

			string iconFile = Application.StartupPath + @"\wlan.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					wlanIcon = new Bitmap (iconFile);
					return (wlanIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(wlanIcon, @"wlan.ico");
		}

		public static Bitmap GetHardwareIcon ()
		{
			if (hardwareIcon != null)
				return (hardwareIcon);

			string iconFile = Application.StartupPath + @"\hardware.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					hardwareIcon = new Bitmap (iconFile);
					return (hardwareIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(hardwareIcon, @"hardware.ico");
		}

		public static Bitmap GetLockedIcon ()
		{
			if (lockedIcon != null)
				return (lockedIcon);

			string iconFile = Application.StartupPath + @"\locked.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					lockedIcon = new Bitmap (iconFile);
					return (lockedIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(lockedIcon, @"locked.ico");
		}

		public static Bitmap GetUnlockedIcon ()
		{
			if (unlockedIcon != null)
				return (unlockedIcon);

			string iconFile = Application.StartupPath + @"\unlocked.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					unlockedIcon = new Bitmap (iconFile);
					return (unlockedIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(unlockedIcon, @"unlocked.ico");
		}

		public static Bitmap GetUnknownIcon ()
		{
			if (unknownIcon != null)
				return (unknownIcon);

			string iconFile = Application.StartupPath + @"\unknown.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					unknownIcon = new Bitmap (iconFile);
					return (unknownIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(unknownIcon, @"unknown.ico");
		}

		public static Bitmap GetLostIcon ()
		{
			if (lostIcon != null)
				return (lostIcon);

			string iconFile = Application.StartupPath + @"\lost.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					lostIcon = new Bitmap (iconFile);
					return (lostIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(lostIcon, @"lost.ico");
		}

		public static Bitmap GetConnectingIcon ()
		{
			if (connectingIcon != null)
				return (connectingIcon);

			string iconFile = Application.StartupPath + @"\connecting.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					connectingIcon = new Bitmap (iconFile);
					return (connectingIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(connectingIcon, @"connecting.ico");
		}

		public static Bitmap GetUpdateModeIcon ()
		{
			if (updateModeIcon != null)
				return (updateModeIcon);

			string iconFile = Application.StartupPath + @"\updatemode.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					updateModeIcon = new Bitmap (iconFile);
					return (updateModeIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(updateModeIcon, @"updatemode.ico");
		}

		public static Bitmap GetUpdatingIcon ()
		{
			if (updatingIcon != null)
				return (updatingIcon);

			string iconFile = Application.StartupPath + @"\updating.ico";
			if (File.Exists (iconFile))
			{
				try
				{
					updatingIcon = new Bitmap (iconFile);
					return (updatingIcon);
				}
				catch (Exception ex)
				{
					SelnoviaLog.LogException (ex, "SelnoviaIcons");
				}
			}
			return GetResource(updatingIcon, @"updating.ico");
		}
	}
}
