/*
 * Supplies the Java System calls the game uses, backed by the platform and .NET.
 */
using System;
using Sce.PlayStation.Core;

namespace java.lang
{
	public class System
	{
		public static string getProperty(string _zProperty) {
	      	// Only the locale property is answered; every other name returns null.
	      	if(_zProperty.Equals("microedition.locale"))
	      		return Sce.PlayStation.Core.Environment.SystemParameters.Language;
			
			return null;
		}
		
		private static readonly DateTime Jan1st1970 = new DateTime
        (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

       	/// <summary>
       	/// Milliseconds elapsed since the Unix epoch, in UTC.
       	/// </summary>
       	public static long currentTimeMillis() {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }
	};
}
