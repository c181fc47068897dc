/*
 * Builds paths to layout files in the Layout subfolder of the current language folder. It loads
 * them the same way as the language files and returns their "LayoutConfiguration" node. The folder
 * is recomputed on every access, so it follows the cached current language.
 */
namespace SelbeVex
{
	public class SelnoviaLayout
	{

		public static string Path
		{
			get
			{
				return SelnoviaLanguage.Path + SelnoviaLanguage.GetCurrentLang() + @"\Layout\";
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
			return xmlDataNode["LayoutConfiguration"];
		}
	}
}
