/*
 * Java-like Locale whose single default instance captures the platform's system language when the
 * class is first used.
 */
using Sce.PlayStation.Core;

namespace java.util
{
	public class Locale
	{
		public static Locale ms_vLocale = new Locale();
		public string m_zLocale;
		
		public Locale()
		{
			m_zLocale = Sce.PlayStation.Core.Environment.SystemParameters.Language;
		}
	
		public static Locale getDefault() {
			return ms_vLocale;
		}
		
		public string toString()
		{
			return m_zLocale;
		}
	}
}
