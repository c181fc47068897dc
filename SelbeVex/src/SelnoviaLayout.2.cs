namespace SelbeVex
{
	public class SelnoviaLayout
	{
		public static string Path
		{
			get
			{
				return SelnoviaLanguage.Path + SelnoviaLanguage.GetCurrentLang() + "\\Layout\\";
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

			return xmlDataNode["LayoutConfiguration"];
		}
	}
}
