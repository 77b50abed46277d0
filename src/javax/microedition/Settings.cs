/*
 * Resource opening and the version string used by the text loader.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace javax.microedition
{
	public class Settings
	{	
		public static java.io.InputStream getResourceAsStream(string zLink)
		{
		    return new java.io.InputStream(zLink);
		}
		
        public static string ms_zAppVersion    = "1.0.0";
	}
}
