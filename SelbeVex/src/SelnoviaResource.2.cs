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
				return SelnoviaLanguage.Path + SelnoviaLanguage.GetCurrentLang() + "\\Resource\\";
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

			if (null == xmlDataNode)
			{
				return null;
			}

			return xmlDataNode["ResourceConfiguration"];
		}
		public static System.Drawing.Bitmap LoadBitmap(string filename, Bitmap defaultBitmap)
		{
			try
			{
				return new System.Drawing.Bitmap(Path+filename);
			}
			catch (System.Exception ex)
			{
				SelnoviaLog.WriteLog(MsgLevel.Debug, ex.Message);

			}
			return defaultBitmap;
		}
	}
}
