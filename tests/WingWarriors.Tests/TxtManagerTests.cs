/*
 * Checks TxtManager's language handling: the four-language configuration, choosing a language from
 * the LC_ALL locale, and loading the TEXT and TEXT_ABOUT_HELP sections of every language file
 * without gaps.
 */
using System;
using Xunit;

namespace WingWarriors.Tests
{
    public class TxtManagerTests
    {
        [Fact]
        public void ConfigurationListsTheFourLanguages()
        {
            TxtManager.LanguageLoadConfiguration();
            Assert.Equal(new[] { "/en.lng", "/es.lng", "/es-MX.lng", "/ja.lng" }, TxtManager.ms_zLanguageTextFile);
            // Index 1 of the configuration is Spanish, whose menu name keeps its accented capital.
            Assert.Equal("ESPAÑOL", TxtManager.ms_vTextLanguageMenu[1]);
            // The last string of the file loses its last character.
            Assert.Equal("日本語", TxtManager.ms_vTextLanguageWord[3]);
        }

        [Theory]
        [InlineData("es_MX.UTF-8", true, 2)]
        [InlineData("es_AR.UTF-8", true, 1)]
        [InlineData("fr_FR.UTF-8", false, -1)]
        public void DetectionPrefersTheCountryFileThenTheLanguageFile(string _zLocale, bool _bFound, int _iLanguage)
        {
            // LC_ALL is process-wide, so its old value is saved and put back in finally.
            string zOld = Environment.GetEnvironmentVariable("LC_ALL");
            try
            {
                Environment.SetEnvironmentVariable("LC_ALL", _zLocale);
                TxtManager.LanguageLoadConfiguration();
                // Reset before detection, so a failed detection shows as -1 rather than an earlier
                // choice.
                TxtManager.ms_iLanguage = -1;
                Assert.Equal(_bFound, TxtManager.LanguageDetection());
                Assert.Equal(_iLanguage, TxtManager.ms_iLanguage);
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", zOld);
                TxtManager.ms_iLanguage = -1;
            }
        }

        [Fact]
        public void LoadingALanguageFillsBothTextArrays()
        {
            TxtManager.LanguageLoadConfiguration();
            // Both sections are cleared before each file loads, so a null entry points to a gap in
            // that file. The loop ends on Japanese, which the checks below read.
            for (int i = 0; i < TxtManager.ms_zLanguageTextFile.Length; i++)
            {
                TxtManager.LanguageSectionClear(TxtManager.ms_vText);
                TxtManager.LanguageSectionClear(TxtManager.ms_vTextAboutHelp);
                TxtManager.LanguageSectionLoad(TxtManager.ms_zLanguageTextFile[i], IndexTexts.TEXT, TxtManager.ms_vText);
                TxtManager.LanguageSectionLoad(TxtManager.ms_zLanguageTextFile[i], IndexTexts.TEXT_ABOUT_HELP, TxtManager.ms_vTextAboutHelp);
                Assert.All(TxtManager.ms_vText, Assert.NotNull);
                Assert.All(TxtManager.ms_vTextAboutHelp, Assert.NotNull);
            }
            Assert.Equal(TxtManager.LANG_JP, TxtManager.ms_zLanguage);
            Assert.Equal("プレイ", TxtManager.ms_vText[TxtManager.TXT_PLAY]);
            Assert.Equal("ボスせっきん中！", TxtManager.ms_vText[TxtManager.TXT_BOSSAPROACHING]);
            // The version label keeps its trailing space.
            Assert.Equal("バージョン ", TxtManager.ms_vTextAboutHelp[IndexTexts.ABOUT_VERSION]);
            // An empty entry reads as one space.
            Assert.Equal(" ", TxtManager.ms_vTextAboutHelp[TxtManager.TXT_ABOUT_TXT]);
        }
    }
}
