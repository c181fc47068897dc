using System;
using System.Collections;
using System.Windows.Forms;

namespace SelbeVex
{
	public class SelnoviaLanguage
	{
		private static string currentLanguage;
		private static string path;

		public static string Path
		{
			get
			{
				if (null == path)
				{
					path = Application.StartupPath + "\\Lang\\";
				}
				return path;
			}
		}
		public static ArrayList GetLangList()
		{
			ArrayList langList = new ArrayList();
			System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(Path);

			if (!dirInfo.Exists)
			{
				return null;
			}

			System.IO.DirectoryInfo[] dirArray = dirInfo.GetDirectories();

			foreach (System.IO.DirectoryInfo subDir in dirArray)
			{
				langList.Add(subDir.Name);
			}

			langList.Sort(new SelnoviaComparerString());
			return langList;
		}
		public static string GetLangAlias(string lang)
		{
			string langinfoFileName = Path + lang + "\\langinfo.xml";
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(langinfoFileName);

			if (!fileInfo.Exists)
			{
				return null;
			}

			SelnoviaXmlDataNode xmlDataNode = new SelnoviaXmlDataNode();
			xmlDataNode.LoadFromXMLFile(langinfoFileName);
			xmlDataNode.NodeName = "LanguageInformation";

			return xmlDataNode["LanguageAlias"].GetString(lang);
		}
		public static string GetCurrentLang()
		{
			if (null != currentLanguage)
			{
				return currentLanguage;
			}

			string langConfigFilename = Path + "lang.xml";

			SelnoviaXmlDataNode xmlDataNode = new SelnoviaXmlDataNode();
			xmlDataNode.LoadFromXMLFile(langConfigFilename);
			xmlDataNode.NodeName = "LanguageConfigFile";

			currentLanguage = xmlDataNode["UsingLang"].GetString("en");
			return currentLanguage;
		}
		public static bool SetCurrentLang(string lang)
		{
			string langConfigFilename = Path + "lang.xml";

			SelnoviaXmlDataNode xmlDataNode = new SelnoviaXmlDataNode();
			xmlDataNode.LoadFromXMLFile(langConfigFilename);
			xmlDataNode.NodeName = "LanguageConfigFile";

			xmlDataNode["UsingLang"].Text = lang;
			return xmlDataNode.SaveToXMLFile();
		}
		public static string GetConfigFileName(string key)
		{
			return Path + GetCurrentLang() + "\\" + key + ".xml";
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

			if (null == xmlDataNode)
			{
				return null;
			}

			return xmlDataNode["LanguageConfig"];
		}
	}
}
