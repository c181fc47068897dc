/*
 * Builds paths to the Resource subfolder of the current language folder. It loads XML files from
 * there, returning their "ResourceConfiguration" node, and also loads bitmaps from there.
 */
using System;
using System.Drawing;

namespace SelbeVex
{
	public class SelnoviaResource
	{
		public static string Path
		{
			get
			{
				return SelnoviaLanguage.Path + SelnoviaLanguage.GetCurrentLang() + @"\Resource\";
			}
		}

		public static string GetConfigFileName(string key)
		{
			return Path + key + ".xml";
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
			return xmlDataNode["ResourceConfiguration"];
		}

		public static Bitmap LoadBitmap(string filename, Bitmap defaultBitmap)
		{
			try
			{
				// filename is relative to Lang\<language>\Resource\.
				return new Bitmap(Path + filename);
			}
			catch (Exception e)
			{
				// Any load failure is logged at Debug level, and the given default, which may be
				// null, is returned.
				SelnoviaLog.WriteLog(MsgLevel.Debug, e.Message);
			}
			return defaultBitmap;
		}
	}
}
