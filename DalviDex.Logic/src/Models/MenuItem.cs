using System.Collections.Generic;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Menu option or tutorial step, read from the menu settings.
	/// </summary>
	public class MenuItem
    {
		public string Icon { get; set; }
		public string Title { get; set; }
		public string Subtitle { get; set; }
		public string PageName { get; set; }
		public bool HasCheck { get; set; }
		public string ExternalLink { get; set; }
		public string StoreLinkIOS { get; set; }
		public string StoreLinkAndroid { get; set; }
		/// <summary>
		/// Null when the option opens no submenu.
		/// </summary>
		public List<MenuItem> SubMenu { get; set; }
    }
}
