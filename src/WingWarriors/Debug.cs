/*
 * Every public method does nothing: each returns at once because USE_DEBUG is the constant false,
 * except DebugMsg with an exception, whose body is empty. The static font and layout fields below
 * are still computed when the class is initialized.
 */
using System;

using javax.microedition.lcdui;
using javax.microedition.rms;

namespace WingWarriors
{
	public class Debug
	{
		public const Boolean USE_DEBUG = false;

		private static RecordStore ms_RecordStorePM				= null;
		private const String POSTMORTEM_NAME					= "PM";
		private const Int32 MAX_DEBUGSTRINGS					= 200;

		private static String[] ms_zDebugString					= new String[MAX_DEBUGSTRINGS];
		
		// temp start
		private static Font		FONT_DEBUG						= Font.getFont(0, 0, 8);
		private static Int32	DEBUG_FNT_HEIGHT				= FONT_DEBUG.getHeight() - 1;
		/// <summary>
		/// Counts the lines that fit in 960 pixels, less two; a font 16 high gives DEBUG_FNT_HEIGHT
		/// 15, so 960 / 15 - 2 = 62.
		/// </summary>
		private static Int32	DEBUG_NUM_LINES					= (960 / DEBUG_FNT_HEIGHT) - 2;
		private static Int32	DEBUG_LATERAL_BAR_SCROLLER_H	= (956*(DEBUG_NUM_LINES*DEBUG_FNT_HEIGHT))/(MAX_DEBUGSTRINGS*DEBUG_FNT_HEIGHT);
		private static Int32	ms_iDebugLine					= 0;
		private static Int32	ms_iDebugMsg_PosX				= 0;
		private static Int32	ms_iDebugMaxLine				= 0;
		private static Boolean	ms_bShowDebug					= false;
		//temp end

		private static Boolean	ms_bAllowLogging				= true;

		public static void DebugHandleKeys()
		{
			if (USE_DEBUG == false) return;
		}

		public static void DebugDraw(Graphics _g)
		{
			if (USE_DEBUG == false) return;
		}

		public static void DebugMsg(String _zMessage)
		{
			if (USE_DEBUG == false) return;
		}

		public static void DebugMsg(String _zMessage, Exception _vException)
		{
		}

		public static void DebugReadPostmortemData()
		{
			if (USE_DEBUG == false) return;
		}


		public static void DebugPostmortemMsg(String _zMessage)
		{
			if (USE_DEBUG == false) return;
		}
	}
}
