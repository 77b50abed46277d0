namespace WingWarriors
{
	/// <summary>
	/// Colours as 0xAARRGGBB; a _CLEAR colour is the light shade of its colour.
	/// </summary>
	public class Colors
	{
		public const uint C_WHITE = 0xFFFFFFFF;
		public const uint C_RED = 0xFFFF0000;
		public const uint C_RED_CLEAR = 0xFFFF8080;
		public const uint C_YELLOW = 0xFFFFFF00;
		public const uint C_YELLOW_CLEAR = 0xFFFFFF99;
		public const uint C_VIOLET = 0xFF8800FF;
		public const uint C_VIOLET_CLEAR = 0xFFCC99FF;
		public const uint C_BLUE = 0xFF0000FF;
		public const uint C_BLUE_CLEAR = 0xFF8080FF;
		public const uint C_BRIGHT_BLUE = 0xFF3399FF;
		public const uint C_BRIGHT_BLUESKY = 0xFF99CCFF;
		public const uint C_GREEN = 0xFF00CC00;
		public const uint C_GREEN_CLEAR = 0xFF99FF99;
		public const uint C_GRASS = 0xFF66BB33;
		public const uint C_PINKPUNK = 0xFFFF0099;
		public const uint C_PINKPUNK_CLEAR = 0xFFFF99CC;
		public const uint C_BRIGHT_WEE = 0xFFEEEEFF;
		/// <summary>
		/// These two also fill int tables of 0x00RRGGBB colours (the boss gauge), so they are ints
		/// with no alpha byte: an int constant that fits goes into a uint table as well.
		/// </summary>
		public const int C_BRIGHT_ORANGE = 0x00FFAA33;
		public const int C_BRIGHT_RED = 0x00FF3333;
	}
}
