/*
 * Finds per-language text files under a Lang folder beside the executable and applies their
 * strings to menus and toolbars. SelnoviaLanguage caches the folder and the current language name
 * read from Lang\lang.xml. It builds each file path as Lang\<language>\<key>.xml. The menu and
 * toolbar helpers load the "LanguageConfig" node of such a file and replace each item's text,
 * keeping the old text when no entry exists.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace SelbeVex
{
	public class SelnoviaLangMenu
	{
		public static void LoadMenuItem(string key, Menu menu)
		{
			SelnoviaDataNode languageDataNode = SelnoviaLanguage.GetDataNode(key);
			if (languageDataNode == null)
				return;

			foreach (MenuItem t in menu.MenuItems)
				LoadMenuItem(t, languageDataNode);
		}

		/// <summary>
		/// Looks up the entry by the item's current text with spaces and punctuation turned into
		/// underscores, so "Save As..." is looked up as "Save_As___". Sub-items are handled
		/// recursively with the same node.
		/// </summary>
		private static void LoadMenuItem(MenuItem menuItem, SelnoviaDataNode dataNode)
		{
			menuItem.Text = dataNode[SelnoviaString.GetLegalString(menuItem.Text)].GetString(menuItem.Text);
			if (menuItem.MenuItems.Count > 0)
			{
				foreach (MenuItem t in menuItem.MenuItems)
					LoadMenuItem(t, dataNode);
			}
		}
	}

	public class SelnoviaLangToolBar
	{
		public static void LoadToolBarButton(string key, ToolBar toolBar)
		{
			SelnoviaDataNode languageDataNode = SelnoviaLanguage.GetDataNode(key);
			if (languageDataNode == null)
				return;

			// Tooltips are keyed by the button's Name, not its text; a missing entry keeps the
			// existing tooltip.
			foreach (ToolBarButton button in toolBar.Buttons)
				button.ToolTipText = languageDataNode[button.Name].GetString(button.ToolTipText);
		}
	}

	public class SelnoviaLanguage
	{
		// 資料夾名稱(預設為程式所在目錄下的 Lang 資料夾)
		private static string path;
		// 現在使用的語言
		private static string currentLanguage;

		public static string Path
		{
			get
			{
				// Built once and cached. The trailing backslash lets callers append a folder or
				// file name directly.
				if (path == null)
					path = Application.StartupPath + @"\Lang\";
				return path;
			}
		}

		// 取得檔名列表
		public static ArrayList GetLangList()
		{
			ArrayList langList = new ArrayList();
			DirectoryInfo dirInfo = new DirectoryInfo(Path);

			// 目錄不存在
			if (!dirInfo.Exists)
				return null;

			DirectoryInfo[] dirInfos = dirInfo.GetDirectories();

			// 取得檔名字串
			foreach( DirectoryInfo t in dirInfos )
				langList.Add(t.Name);

			// 依使用者選擇的排序方式來進行排序
			langList.Sort(new SelnoviaComparerString());
			return langList;
		}

		public static string GetLangAlias(string lang)
		{
			// Reads the display alias from <lang>\langinfo.xml. Returns null if that file is
			// missing, and the folder name itself if the file has no LanguageAlias entry.
			string fullName = Path + lang + @"\langinfo.xml";
			if (!new FileInfo(fullName).Exists)
				return null;
			SelnoviaXmlDataNode dataNode = new SelnoviaXmlDataNode();
			dataNode.LoadFromXMLFile(fullName);
			dataNode.NodeName = "LanguageInformation";
			return dataNode["LanguageAlias"].GetString(lang);
		}

		public static string GetCurrentLang()
		{
			// lang.xml is read only on the first call; later calls return the cached name. Falls
			// back to "en" when UsingLang is absent.
			if (currentLanguage != null)
				return currentLanguage;

			string fullName = Path + "lang.xml";
			SelnoviaXmlDataNode dataNode = new SelnoviaXmlDataNode();
			dataNode.LoadFromXMLFile(fullName);
			dataNode.NodeName = "LanguageConfigFile";
			currentLanguage = dataNode["UsingLang"].GetString("en");
			return currentLanguage;
		}

		public static bool SetCurrentLang(string lang)
		{
			string fullName = Path + "lang.xml";
			SelnoviaXmlDataNode dataNode = new SelnoviaXmlDataNode();
			dataNode.LoadFromXMLFile(fullName);
			dataNode.NodeName = "LanguageConfigFile";
			dataNode["UsingLang"].Text = lang;
			return dataNode.SaveToXMLFile();
		}


		public static string GetConfigFileName(string key)
		{
			// Example: with current language "en" and key "MainForm", this gives <startup
			// folder>\Lang\en\MainForm.xml.
			return Path + GetCurrentLang() + @"\" + key + ".xml";
		}

		public static SelnoviaXmlDataNode GetXmlDataNode(string key)
		{
			SelnoviaXmlDataNode xmlDataNode = new SelnoviaXmlDataNode();
			xmlDataNode.LoadFromXMLFile(GetConfigFileName(key));
			xmlDataNode.NodeName = key;
			return xmlDataNode;
		}

		public static SelnoviaDataNode GetDataNode(string key)
		{
			SelnoviaXmlDataNode xmlDataNode = GetXmlDataNode(key);
			if (xmlDataNode == null)
				return null;
			return xmlDataNode["LanguageConfig"];
		}
	}
}
