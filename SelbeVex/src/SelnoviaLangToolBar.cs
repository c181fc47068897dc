using System.Windows.Forms;

namespace SelbeVex
{
	public class SelnoviaLangToolBar
	{
		public static void LoadToolBarButton(string key, ToolBar toolBar)
		{
			SelnoviaDataNode dataNode = SelnoviaLanguage.GetDataNode(key);

			if (null == dataNode)
			{
				return;
			}

			foreach (ToolBarButton toolBarButton in toolBar.Buttons)
			{
				toolBarButton.ToolTipText = dataNode[toolBarButton.Name].GetString(toolBarButton.ToolTipText);
			}
			
		}
	}
}
