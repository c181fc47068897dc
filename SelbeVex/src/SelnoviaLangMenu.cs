using System.Windows.Forms;

namespace SelbeVex
{
	public class SelnoviaLangMenu
	{
		public static void LoadMenuItem(string key, Menu menu)
		{
			SelnoviaDataNode dataNode = SelnoviaLanguage.GetDataNode(key);

			if (null == dataNode)
			{
				return;
			}

			foreach (MenuItem menuItem in menu.MenuItems)
			{
				LoadMenuItem(menuItem, dataNode);
			}
		}

		private static void LoadMenuItem(MenuItem menuItem, SelnoviaDataNode dataNode)
		{
			menuItem.Text = dataNode[SelnoviaString.GetLegalString(menuItem.Text)].GetString(menuItem.Text);

			if (menuItem.MenuItems.Count > 0)
			{
				foreach (MenuItem subMenuItem in menuItem.MenuItems)
				{
					LoadMenuItem(subMenuItem, dataNode);
				}
			}
		}
	}
}
