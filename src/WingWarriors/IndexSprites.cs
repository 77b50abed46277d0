namespace WingWarriors
{
	/// <summary>
	/// The menus' sprite ids (GfxManager.SPRITE_DATA) and, for TITLE and BACKGROUND, image ids
	/// (GfxManager.ms_vImages).
	/// </summary>
	public class IndexSprites
	{
		public const int LOGOS = 0;
		public const int HELP_LEFT = 1;
		public const int HELP_RIGHT = 2;
		public const int WEAPON_ICON = 3;
		public const int MENU_OPTIONS = 15;
		/// <summary>
		/// The pilots' faces, FACE to FACE+2.
		/// </summary>
		public const int FACE = 17;

		public const int TITLE = 1;
		public const int BACKGROUND = 2;
	}
}
