namespace WingWarriors
{
	/// <summary>
	/// The fonts the menus draw and measure with; INDEX_MENU_LS is the Japanese version of INDEX_MENU
	/// (FntManager keeps each Latin font's Japanese version 3 ids further on).
	/// </summary>
	public class IndexFonts
	{
		public const int INDEX_MENU = FntManager.FONT_MEDIUM;
		public const int INDEX_MENU_LS = FntManager.FONT_MEDIUM + 3;
	}
}
