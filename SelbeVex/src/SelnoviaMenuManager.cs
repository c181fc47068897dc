/*
 * Adds a disabled caption, plain items and separators to a given menu. The caption goes in as the
 * first item, followed by a separator; later calls only rename it. Items are added once per group
 * text.
 */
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

		// 設定 MenuItem 標題
		public void SetCaption(String text)
		{
			if (hasCaption)
			{
				// Relies on the caption still being at index 0; an item inserted before it would
				// be renamed instead.
				menu.MenuItems[0].Text = text;
				return;
			}

			MenuItem caption = new MenuItem(text);
			caption.Enabled = false;
			menu.MenuItems.Add(0, caption);
			MenuItem separator = new MenuItem("-");
			menu.MenuItems.Add(1, separator);
			hasCaption = true;
		}


		// 新增MenuItem，如果有新增過相同groupText則忽略不做
		public void AddMenuItem(string groupText, string caption, System.EventHandler onClick)
		{
			// Check if the groupText already been added
			if (!groupList.Contains(groupText))
			{
				groupList.Add(groupText);
				// Only groupText decides duplicates, so two groups with the same caption both
				// appear.
				menu.MenuItems.Add(caption, onClick);
			}
		}


		// 新增分隔線
		public void AddSeparator()
		{
			menu.MenuItems.Add("-");
		}
	}
}
