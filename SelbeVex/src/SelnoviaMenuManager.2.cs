using System;
using System.Windows.Forms;
using System.Collections;

namespace SelbeVex
{
	public class SelnoviaMenuManager
	{
		private Menu menu;
		private bool hasCaption = false;
		private Hashtable captionToMenuItem = new Hashtable();
		private ArrayList groupList = new ArrayList();

		public SelnoviaMenuManager(Menu menu)
		{
			this.menu = menu;
		}

		public void SetCaption(string text)
		{
			if (hasCaption)
			{
				menu.MenuItems[0].Text = text;
				return;
			}

			MenuItem menuItem = new MenuItem(text);
			menuItem.Enabled = false;
			menu.MenuItems.Add(0, menuItem);

			// Insert a separator
			menuItem = new MenuItem("-");
			menu.MenuItems.Add(1, menuItem);
			hasCaption = true;
		}

		public void AddMenuItem(string groupText, string caption, EventHandler onClick)
		{
			if (!groupList.Contains(groupText))
			{
				groupList.Add(groupText);
				menu.MenuItems.Add(caption, onClick);
			}
		}

		public void AddSeparator()
		{
			menu.MenuItems.Add("-");
		}
	}
}
