using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaIcons.
	/// </summary>
	public class SelnoviaIcons
	{
		#region GetIcon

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
            if (bmp == null) {
                bmp = new Bitmap(System.Type.GetType("SelbeVex.SelnoviaIcons"), "images."+name);
            }
            return bmp;			
        }

        public static Bitmap GetAdamIcon()
        {
            if (adamIcon != null) {
                return adamIcon;
            }

            string adamFile = Application.StartupPath+"\\EKI.ico";
            if (File.Exists(adamFile)) {
                try {
                    adamIcon = new Bitmap(adamFile);
                    return adamIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(adamIcon, "EKI.ico");
        }

        public static Bitmap GetSerialIcon()
		{
            if (serialIcon != null) {
                return serialIcon;
            }

            string serialFile = Application.StartupPath+"\\serial.ico";
            if (File.Exists(serialFile)) {
                try {
                    serialIcon = new Bitmap(serialFile);
                    return serialIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(serialIcon, "serial.ico");
        }

        public static Bitmap GetEthernetIcon()
		{
            if (ethernetIcon != null) {
                return ethernetIcon;
            }

            string ethernetFile = Application.StartupPath+"\\ethernet.ico";
            if (File.Exists(ethernetFile)) {
                try {
                    ethernetIcon = new Bitmap(ethernetFile);
                    return ethernetIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(ethernetIcon, "ethernet.ico");
        }

        public static Bitmap GetWlanIcon()
        {
            if (wlanIcon != null) {
                return wlanIcon;
            }

            string wlanFile = Application.StartupPath+"\\wlan.ico";
            if (File.Exists(wlanFile)) {
                try {
                    wlanIcon = new Bitmap(wlanFile);
                    return wlanIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(wlanIcon, "wlan.ico");
        }

        public static Bitmap GetHardwareIcon()
        {
            if (hardwareIcon != null) {
                return hardwareIcon;
            }

            string hardwareFile = Application.StartupPath+"\\hardware.ico";
            if (File.Exists(hardwareFile)) {
                try {
                    hardwareIcon = new Bitmap(hardwareFile);
                    return hardwareIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(hardwareIcon, "hardware.ico");
        }

		public static Bitmap GetLockedIcon()
		{
            if (lockedIcon != null) {
                return lockedIcon;
            }

            string lockedFile = Application.StartupPath+"\\locked.ico";
            if (File.Exists(lockedFile)) {
                try {
                    lockedIcon = new Bitmap(lockedFile);
                    return lockedIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(lockedIcon, "locked.ico");
		}

		public static Bitmap GetUnlockedIcon()
		{
            if (unlockedIcon != null) {
                return unlockedIcon;
            }

            string unlockedFile = Application.StartupPath+"\\unlocked.ico";
            if (File.Exists(unlockedFile)) {
                try {
                    unlockedIcon = new Bitmap(unlockedFile);
                    return unlockedIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(unlockedIcon, "unlocked.ico");
        }

        public static Bitmap GetUnknownIcon()
        {
            if (unknownIcon != null) {
                return unknownIcon;
            }

            string unknownFile = Application.StartupPath+"\\unknown.ico";
            if (File.Exists(unknownFile)) {
                try {
                    unknownIcon = new Bitmap(unknownFile);
                    return unknownIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(unknownIcon, "unknown.ico");			
        }

        public static Bitmap GetLostIcon()
        {
            if (lostIcon != null) {
                return lostIcon;
            }

            string lostFile = Application.StartupPath+"\\lost.ico";
            if (File.Exists(lostFile)) {
                try {
                    lostIcon = new Bitmap(lostFile);
                    return lostIcon;
                }
                catch(Exception e) {
                    SelnoviaLog.LogException(e, "SelnoviaIcons"); 
                }
            }

            return GetResource(lostIcon, "lost.ico");
        }

		public static Bitmap GetConnectingIcon()
		{
			if (connectingIcon != null) {
				return connectingIcon;
			}
			
			string connectingFile = Application.StartupPath+"\\connecting.ico";
			if (File.Exists(connectingFile)) {
				try {
					connectingIcon = new Bitmap(connectingFile);
					return connectingIcon;
				}
				catch(Exception e) {
					SelnoviaLog.LogException(e, "SelnoviaIcons"); 
				}
			}
			
			return GetResource(connectingIcon, "connecting.ico");
		}
		
		public static Bitmap GetUpdateModeIcon()
		{
			if (updateModeIcon != null) {
				return updateModeIcon;
			}
			
			string updateModeFile = Application.StartupPath+"\\updatemode.ico";
			if (File.Exists(updateModeFile)) {
				try {
					updateModeIcon = new Bitmap(updateModeFile);
					return updateModeIcon;
				}
				catch(Exception e) {
					SelnoviaLog.LogException(e, "SelnoviaIcons"); 
				}
			}
			
			return GetResource(updateModeIcon, "updatemode.ico");
		}
		
		public static Bitmap GetUpdatingIcon()
		{
			if (updatingIcon != null) {
				return updatingIcon;
			}
			
			string updatingFile = Application.StartupPath+"\\updating.ico";
			if (File.Exists(updatingFile)) {
				try {
					updatingIcon = new Bitmap(updatingFile);
					return updatingIcon;
				}
				catch(Exception e) {
					SelnoviaLog.LogException(e, "SelnoviaIcons"); 
				}
			}
			
			return GetResource(updatingIcon, "updating.ico");
		}
		#endregion
	}
}
