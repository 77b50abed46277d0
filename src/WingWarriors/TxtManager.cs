/*
 * Loads localized UI strings from binary .lng resources under /txt and picks the language to use.
 * LanguageLoadConfiguration reads the language list from cf.lng first and fills the three parallel
 * static language tables. LanguageDetection needs those tables to map the device locale to an
 * index stored in ms_iLanguage. LanguageSectionLoad reads one section of a language file into a
 * caller's string array. All state is static and shared, and ms_zLanguage is written both by
 * detection and by every section load.
 */
using System;
using System.Text;
using System.Runtime;
using java.io;
using javax.microedition;
using java.util;
using Sce.PlayStation.HighLevel.GameEngine2D;
using java.lang;

namespace WingWarriors 
{
	public class TxtManager {
		/// <summary>
		/// Indices into the section 0 strings, whose count is NUM_TEXTS_S0; some numbers in the
		/// range have no constant.
		/// </summary>
		public const int TXT_SPACE = 0;
		public const int TXT_PLAY = 1;
		public const int TXT_OPTIONS = 2;
		public const int TXT_SKIP = 3;
		public const int TXT_HELP = 4;
		public const int TXT_ABOUT = 5;
		public const int TXT_EXIT = 6;
		public const int TXT_EXIT_ = 7;
		public const int TXT_YES = 8;
		public const int TXT_NO = 9;
		public const int TXT_ACTIVATE_SND = 10;
		public const int TXT_SOUND_ON = 11;
		public const int TXT_SOUND_OFF = 12;
		public const int TXT_SOUND_LOW = 13;
		public const int TXT_SOUND_MEDIUM = 14;
		public const int TXT_SOUND_LOUD = 15;
		public const int TXT_VIBRATION_ON = 16;
		public const int TXT_VIBRATION_OFF = 17;
		public const int TXT_LANGUAGE = 18;
		public const int TXT_BACK = 19;
		public const int TXT_QUIT_PLAY = 20;
		public const int TXT_RESUME = 21;
		public const int TXT_QUIT_PLAY_ = 22;
		public const int TXT_HI_SCORE = 23;
		public const int TXT_SELECT_PLAYER = 24;
		public const int TXT_OPTIONSTITLE = 25;
		public const int TXT_LANGUAGETITLE = 26;
		public const int TXT_PAUSE = 27;
		public const int TXT_SCORE = 28;
		public const int TXT_LIVES = 29;
		public const int TXT_NAME = 30;
		public const int TXT_AGE = 31;
		public const int TXT_POWER = 32;
		public const int TXT_THUNDER = 33;
		public const int TXT_WIND = 34;
		public const int TXT_FIRE = 35;
		public const int TXT_GAMEOVER = 36;
		public const int TXT_LOCKED = 37;
        public const int TXT_HELPTXT_SOUND = 38;
        public const int TXT_HELPTXT_PLAY = 39;
        public const int TXT_HELPTXT_OPTIONS = 40;
        public const int TXT_HELPTXT_HELP = 41;
        public const int TXT_HELPTXT_ABOUT = 42;
        public const int TXT_HELPTXT_QUIT = 43;
        public const int TXT_HELPTXT_VIBRATION = 44;
        public const int TXT_HELPTXT_BACK = 45;
        public const int TXT_HELPTXT_REALLYQUIT = 46;
        public const int TXT_HELPTXT_LANGUAGE = 47;       
		public const int TXT_ARCADEMODE = 48;
		public const int TXT_SMARTPHONEMODE = 49;
		public const int TXT_PRACTICEMODE = 50;
		public const int TXT_BOSSMODE = 51;
		public const int TXT_MANIACMODE = 52;
		public const int TXT_RANKINGS = 53;
		public const int TXT_HELPTXT_ARCADE = 54;
		public const int TXT_HELPTXT_SMARTMODE = 55;
		public const int TXT_HELPTXT_PRACTICE = 56;
		public const int TXT_HELPTXT_BOSSMODE = 57;
		public const int TXT_HELPTXT_RANKINGS = 58;
		public const int TXT_BOSSAPROACHING = 59;
		public const int TXT_STAGE = 60;
		public const int TXT_STG1TITLE = 61;
		public const int TXT_STG2TITLE = 62;
		public const int TXT_STG3TITLE = 63;
		public const int TXT_STG4TITLE = 64;
		public const int TXT_BONUS = 65;
		public const int TXT_HELPTEXT_MANIAC = 68;
		public const int TXT_PRESS2GET = 69;
		public const int TXT_STG1BOSS = 70;	    
        public const int TXT_ENDING = 89;
		public const int NUM_TEXTS_S0 = 98;
	    /// <summary>
	    /// Indices into the section 1 strings, counted from zero again, whose count is
	    /// NUM_TEXTS_S1.
	    /// </summary>
	    public const int TXT_ABOUT_TXT = 0;
        public const int TXT_HELP_TXT = 10;
        public const int TXT_ABOUT_ST = 22;
        public const int NUM_TEXTS_S1 = 29;
	
		/// <summary>
		/// -1 means no language has been chosen yet; LanguageDetection returns early once this is
		/// set.
		/// </summary>
		public static int ms_iLanguage = -1;
		/// <summary>
		/// String counts per section; the two arrays below are allocated once from these at class
		/// load.
		/// </summary>
		private static int[] TEXT_SECTIONSTRINGS = {98, 29};

		public static string[] ms_vText = new string[ TEXT_SECTIONSTRINGS[0] ];
		public static string[] ms_vTextAboutHelp = new string[ TEXT_SECTIONSTRINGS[1] ];

		private const string ms_zBlankString = "";
		private const bool ALL_SECTIONS_IN_ONE_FILE = false;
	    public static string ms_zLanguage;
	    public static string ms_zCountry;
	    public static string[] ms_zLanguageTextFile = null;
	    public static string[] ms_vTextLanguageWord = null;
		public static string[] ms_vTextLanguageMenu = null;
		    
		/// <summary>
		/// Full-width ideographic space, used instead of SPACE while ms_bJapaneseLanguage is set.
		/// </summary>
		public const string SPACE_J = "\u3000";
		public const string SPACE = " ";
		public const string LANG_JP = "ja";

		public static bool ms_bArabicLanguage = false;		
		public static bool ms_bJapaneseLanguage = false;		
        
        /// <summary>
        /// Reads the language catalogue from section 0 of cf.lng as repeating triples of file name,
        /// menu label and the language's own name. It must run before LanguageDetection, which
        /// scans ms_zLanguageTextFile.
        /// </summary>
        public static void LanguageLoadConfiguration() {
			string[] cf = new string[32];

			LanguageSectionLoad("/cf.lng", 0, cf);

			int partCounter = 0;
			int i;
			// Counts non-empty entries anywhere in the 32 slots, and the grouping below takes the
			// first count/3 triples, so 9 entries give 3 languages and 10 still give 3.
			for (i=0; i<cf.Length; i++) { if ((cf[i] != null) && (cf[i].Length != 0)) partCounter++; }

			int languageAbbr = partCounter/3;
			string[] textMenu = new String[languageAbbr];
			string[] textFile = new String[languageAbbr];
			string[] textInLanguage = new String[languageAbbr];
			
			// Initialize the arrays. This is a very safe move
			for (i=0; i<languageAbbr; i++) { textMenu[i] = ""; textFile[i] = ""; textInLanguage[i] = ""; }
			// Note the division to 3, it is because "cf" has a consistency of groups of three strings.
			for (i=0; i<languageAbbr*3; i+=3) { textFile[i/3] = cf[i]; textMenu[i/3] = cf[i+1]; textInLanguage[i/3] = cf[i+2]; }

			// Remove the last character, that have shown that it gets inserted in the last wrongly, could be a issue with the loading routine
			textInLanguage[languageAbbr-1] = textInLanguage[languageAbbr-1].Substring(0, textInLanguage[languageAbbr - 1].Length - 1);

			ms_vTextLanguageMenu = new String[languageAbbr];
			ms_zLanguageTextFile = new String[languageAbbr];
			ms_vTextLanguageWord = new String[languageAbbr];
			
			// Copies the triples into the public tables and prefixes file names with a slash, so
			// en.lng becomes /en.lng, the form LanguageDetection compares against.
			i = 0;
			for (int j=0; j<textFile.Length; j++) {
				ms_vTextLanguageMenu[i] = textMenu[j];
				ms_zLanguageTextFile[i] = "/" + textFile[j];
				ms_vTextLanguageWord[i] = textInLanguage[j];
				
				i++;
			}
		}
		
	    // Clear the local text buffers
		public static void LanguageSectionClear(string[] _zStringArray) {
			// Nulls every slot but keeps the array length.
			for (int i=0; i<_zStringArray.Length; i++) { _zStringArray[i] = null; }
		}
		
		public static string GetLanguageSpace() {
			return GetLanguageSpace(1);
		}
		
		/// <summary>
		/// Builds _iNumSpaces spaces, so 3 gives three U+3000 characters in Japanese and three
		/// ASCII spaces otherwise; zero or a negative count gives an empty string.
		/// </summary>
		public static string GetLanguageSpace(int _iNumSpaces) {
			string j = "";
			for (int i=0; i<_iNumSpaces; i++) { j += ms_bJapaneseLanguage? SPACE_J : SPACE; }
			return j;
		}
		
		// Used for any loading of txt/ or txt-all/ texts in the declared language: English, Spanish, French, German, etc with his section
	    public static void LanguageSectionLoad( String _zLanguageFile, int _iLanguageSection, string[] _zCustomArray ) {
			int[] conformLengths;
			
			int conformCounter = 0;
			int arrayLength = 0;
			
			int j;
			int k;
			
			int language_index = _iLanguageSection;
			System.GC.Collect();
			
			// Apart from cf.lng, each section lives in its own file: /en.lng with section 1
			// becomes /en_1.lng, and its offset table is read at slot 0.
			if(!_zLanguageFile.Equals("/cf.lng"))
			{
				String ll = _zLanguageFile.Substring(0, _zLanguageFile.Length - 4);
				String ext = _zLanguageFile.Substring(_zLanguageFile.Length - 4);
				_zLanguageFile = ll + "_" + _iLanguageSection + ext;
				language_index = 0;
				
			}

		 	DataInputStream input = null;
		    try {
		    	input = new DataInputStream(Settings.getResourceAsStream("/txt" + _zLanguageFile));
				
				// The file starts with a table of 4-byte big-endian section offsets, and this
				// reads the entry for language_index.
				input.skip(language_index * 4);
				int accu = input.readInt();

				// Moves to the absolute offset accu, because the position is now
				// language_index*4+4. For example, with index 1 and offset 100 it skips 4, reads
				// up to position 8, then skips 92 to reach 100.
				input.skip(accu - language_index * 4 - 4);
				
				// The section header holds the string count and then the longest string's byte
				// length, which sizes the shared read buffer.
				arrayLength = input.readShort();
				
				conformLengths = new int[arrayLength];
				
				conformCounter = input.readShort();
				
				byte[] b = new byte[conformCounter];
				
				// A length below 0x80 takes one byte; a byte with the top bit set is combined with
				// the byte after it.
				for(j = 0; j < arrayLength; j++)
				{
					conformLengths[j] = input.readByte();
					
					if ((conformLengths[j] & 0x80) != 0)
						conformLengths[j] = (-conformLengths[j] << 7 | input.readByte());
				}
				
				for(j = 0; j < arrayLength; j++)
				{
					k = 0;
					while(k < conformLengths[j])
					{
						b[k] = input.readByte();
						k++;
					}

					// Each string is UTF-8 decoded from the buffer, and a zero length gives a
					// single space rather than an empty string.
					_zCustomArray[j] = (k == 0)?" ":Encoding.UTF8.GetString(b, 0, conformLengths[j]);
				}

				input.close();
			}
			catch(global::System.Exception) { }
			
		    // Fetch the record´s trait
		    ms_zLanguage = _zLanguageFile.Substring(1,2);		    
		    // ms_zLanguage now holds the two characters after the slash, such as en from /en_0.lng
		    // or cf for the configuration. Section 0 of a real language appends the app version to
		    // entry 2 of ms_vTextAboutHelp.
		    if (!ms_zLanguage.Equals("cf") && _iLanguageSection == 0) {
				ms_vTextAboutHelp[2] += Settings.ms_zAppVersion;
		    }
			System.GC.Collect();
	    }

	    /// <summary>
	    /// Maps the device locale to an index in ms_zLanguageTextFile, stores it in ms_iLanguage,
	    /// and returns whether a match was found.
	    /// </summary>
	    public static bool LanguageDetection() {
			if (ms_iLanguage != -1) return true;
			
			string language = java.lang.System.getProperty("microedition.locale");

			if (language == null) {
			    language = java.util.Locale.getDefault().toString();
			}
			
			if (language != null) {
			    // Splits a locale such as en-US or en_US into language en and country US, dropping
			    // anything after a second separator.
			    int div = language.IndexOf('-'); //$NON-NLS-1$
			    if (div == -1) {
			        div = language.IndexOf('_');
			    }
			    if (div != -1) {
					ms_zLanguage = language.Substring(0, div);
					language = language.Substring(div + 1);		
					div = language.IndexOf('-'); //$NON-NLS-1$
					if (div == -1) {
						div = language.IndexOf('_');
						ms_zCountry = (div == -1) ? language : language.Substring(0, div);
					} else {
						ms_zCountry = language.Substring(0, div);
					}
			    } else {
					// With no separator the whole string becomes the language, and ms_zCountry
					// keeps its previous value.
					ms_zLanguage = language;
			    }
			}

			if (ms_zLanguage != null && ms_zLanguage.Length != 0) {
				ms_iLanguage = -1;
				int i;

				for (i=0; i<ms_zLanguageTextFile.Length; i++) {
					// An exact language-country file wins, such as /en-US.lng; a null country
					// concatenates as empty and gives /en-.lng.
					if (("/" + ms_zLanguage + "-" + ms_zCountry + ".lng").Equals(ms_zLanguageTextFile[i])) {
						ms_iLanguage = i;
						break;
					}
				}

				// Otherwise it falls back to the language-only file, such as /en.lng.
				if (ms_iLanguage == -1) {
					for (i=0; i<ms_zLanguageTextFile.Length; i++) {
						if (("/" + ms_zLanguage + ".lng").Equals(ms_zLanguageTextFile[i]))  {
							ms_iLanguage = i;
							break;
						}
					}				
				}
			} else return false;

			return !(ms_iLanguage == -1);
	    }
}
}
