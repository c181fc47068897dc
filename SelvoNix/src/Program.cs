/*
 * Start of the utility: opens the log, loads the settings file beside the program, shows the main
 * form (which creates the DeviceManager and starts it) and saves the settings when the form closes.
 */
using System;
using System.Windows.Forms;

using SelbeVex;

namespace SelvoNix
{
    public static class Program
    {
        #region Data
        /// <summary>
        /// File names beside the program; the settings file holds one child per manager
        /// (SelvoNix_DeviceManager, ...), named after the manager's full type name.
        /// </summary>
        public static string SettingsFileName = "SelvoNix.xml";
        public static string LogFileName = "SelvoNix.log";
        public static string SettingsNodeName = "SelvoNix";
        #endregion

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            SelnoviaLog.GetInstance().LogToFile(System.IO.Path.Combine(Application.StartupPath, LogFileName));

            SelnoviaXmlDataNode settingsNode = new SelnoviaXmlDataNode();
            string settingsFile = System.IO.Path.Combine(Application.StartupPath, SettingsFileName);
            // A missing or unreadable file leaves an empty node; every setting then takes its
            // default and the file is written on exit.
            if (!settingsNode.LoadFromXMLFile(settingsFile))
            {
                SelnoviaLog.WriteLog(MsgLevel.Notify, "Settings file not loaded, defaults used: " + settingsFile, "SelvoNix.Program");
            }
            settingsNode.NodeName = SettingsNodeName;
            settingsNode.FileName = settingsFile;

            MainForm form = new MainForm(settingsNode);
            Application.Run(form);

            if (!settingsNode.SaveToXMLFile(settingsFile))
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Settings file not saved: " + settingsFile, "SelvoNix.Program");
            }
            SelnoviaLog.GetInstance().CloseLogFile();
        }
    }
}
