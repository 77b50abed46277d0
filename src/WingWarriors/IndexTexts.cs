namespace WingWarriors
{
	/// <summary>
	/// Section ids of the language files (the "_0" and "_1" files that TxtManager.LanguageSectionLoad
	/// reads) and the about text that gets the version appended.
	/// </summary>
	public class IndexTexts
	{
		public const int TEXT = 0;
		public const int TEXT_ABOUT_HELP = 1;
		public const int ABOUT_VERSION = 9;
	}
}
