/*
 * xUnit tests of the ADMIN statics INIT, Config, INI_FILES and Log, run against real files. Each
 * test first calls TempFolder.New(), and the assertions later look for Config.ini and the LOGS
 * folder in the folder it returns. Several tests write values, then reload them from disk with
 * Config.Load_config, so a pass proves a value went through the saved file and not just through
 * memory.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;
using Xunit;
using ADMIN;

namespace Tests
{
    public class AdminTests
    {
        [Fact]
        public void InitConfigIsSavedAndLoadedBackFromDisk()
        {
            string path = TempFolder.New();
            INIT.UseDB = false;
            INIT.MinimizeToTray = true;
            INIT.WaitAfterRun = 12;
            INIT.SAVE_INIT_CONFIG();
            Assert.Contains("INIT_WaitAfterRun=12", File.ReadAllText(path + "Config.ini"));

            // Every value is changed before reloading, so the asserts below pass only if
            // LOAD_INIT_CONFIG took the values from the file.
            INIT.UseDB = true;
            INIT.MinimizeToTray = false;
            INIT.WaitAfterRun = 5;
            Config.Load_config(true, false, true);
            INIT.LOAD_INIT_CONFIG();
            Assert.False(INIT.UseDB);
            Assert.True(INIT.MinimizeToTray);
            Assert.Equal(12, INIT.WaitAfterRun);
        }

        [Fact]
        public void TypedReadsGiveTheFallbackForMissingOrBadValues()
        {
            TempFolder.New();
            Config.WriteValue("S", "B", true);
            Config.WriteValue("S", "I", 42);
            Config.WriteValue("S", "D", 2.5);
            Config.WriteValue("S", "BAD", "abc");
            Assert.True(Config.ReadBoolValue("S", "B", false));
            Assert.Equal(42, Config.ReadIntValue("S", "I", 0));
            Assert.Equal(2.5, Config.ReadDoubleValue("S", "D", 0));
            // "abc" parses as neither bool nor int, so the given fallback comes back, just as it
            // does for a missing key.
            Assert.True(Config.ReadBoolValue("S", "BAD", true));
            Assert.Equal(7, Config.ReadIntValue("S", "BAD", 7));
            Assert.Equal(1.5, Config.ReadDoubleValue("S", "MISSING", 1.5));
            Assert.Equal("x", Config.ReadValue("S", "MISSING", "x"));
        }

        [Fact]
        public void KeysWithoutSectionUseTheLastSection()
        {
            TempFolder.New();
            Config.WriteValue("A", "K", "a");
            Config.WriteValue("B", "K", "b");
            // With no section, K2 lands in B, the last section named; the next read names A, so
            // the section-less read after it finds A's K.
            Config.WriteValue("K2", "b2");
            Assert.Equal("a", Config.ReadValue("A", "K"));
            Assert.Equal("a", Config.ReadValue("K"));
            Assert.Equal("b2", Config.ReadValue("B", "K2"));
        }

        [Fact]
        public void MultiLineAndEncryptedValuesSurviveTheSavedFile()
        {
            string path = TempFolder.New();
            // The text holds a real CR LF and a NUL as well as a backslash followed by n, and
            // these must come back as different characters.
            string text = "line 1\r\nline\t2 \\n\0end";
            Config.WriteMultiLineValue("S", "M", text);
            Config.WriteEncryptedValue("S", "E", "secret\r\nzażółć");
            Config.WriteConfig();
            string file = File.ReadAllText(path + "Config.ini");
            Assert.DoesNotContain("secret", file);
            Assert.DoesNotContain("line 1\r\n", file);

            Config.Load_config(true, false, true);
            Assert.Equal(text, Config.ReadMultiLineValue("S", "M"));
            Assert.Equal("secret\r\nzażółć", Config.ReadEncryptedValue("S", "E"));
        }

        [Fact]
        public void RemoveValueDropsOnlyThatKey()
        {
            TempFolder.New();
            Config.WriteValue("S", "A", 1);
            Config.WriteValue("S", "B", 2);
            // Values read back as text, so the int 2 is "2", and a removed key gives the empty
            // default.
            Assert.True(Config.RemoveValue("S", "A"));
            Assert.Equal("", Config.ReadValue("S", "A"));
            Assert.Equal("2", Config.ReadValue("S", "B"));
        }

        [Fact]
        public void IniFileKeepsSectionsAndKeys()
        {
            string file = TempFolder.New() + "test.ini";
            var ini = new INI_FILES(file, false, true);
            ini.WriteValue("ONE", "a", "1");
            ini.WriteValue("TWO", "a", "2");
            ini.WriteValue("ONE", "b", "3");
            // Section-less keys are written above the first section, and the second write of g
            // replaces the first, so the file starts with g=5.
            ini.WriteValue("", "g", "4");
            ini.WriteValue("", "g", "5");
            Assert.True(ini.WriteIni(file));
            Assert.StartsWith("g=5\r\n\r\n[ONE]", File.ReadAllText(file));

            var read = new INI_FILES(file, false, true);
            Assert.True(read.ReadIni(file));
            Assert.Equal("1", read.ReadValue("ONE", "a"));
            Assert.Equal("2", read.ReadValue("TWO", "a"));
            Assert.Equal("3", read.ReadValue("ONE", "b"));
            // Sections keep the order in which they were first written, so ONE comes first even
            // though b was added to it after TWO.
            Assert.True(read.getSectionLine("TWO") > read.getSectionLine("ONE"));

            // A failed save (an empty list cannot be encrypted) leaves the old file as it was.
            Assert.False(new INI_FILES().WriteIni(file));
            // The constructor with a path reads the file itself, since no ReadIni call is made
            // here.
            Assert.Equal("5", new INI_FILES(file, false, true).ReadValue("", "g"));
        }

        [Fact]
        public void EncryptDataNeedsTheRightPassword()
        {
            string secret = INI_FILES.EncryptData("tekst jawny", "hasło");
            Assert.NotEqual("tekst jawny", secret);
            Assert.Equal("tekst jawny", INI_FILES.DecryptData(secret, "hasło"));
            string wrong;
            // A wrong password may either throw CryptographicException or give other text; both
            // count as failure.
            try { wrong = INI_FILES.DecryptData(secret, "inne"); }
            catch(CryptographicException) { wrong = null; }
            Assert.NotEqual("tekst jawny", wrong);
        }

        [Fact]
        public void LogAddWritesTheDaysFileWithHeaderAndException()
        {
            string path = TempFolder.New();
            Log.Add("pierwszy");
            Log.AddException(new InvalidOperationException("zły stan"));
            string name = Log.getLogFileName();
            Assert.Equal(Path.Combine(path, "LOGS", DateTime.Now.ToString("yyyy_MM_dd") + ".log"),
                Path.GetFullPath(name.Replace('\\', Path.DirectorySeparatorChar)));
            string[] lines = File.ReadAllLines(name);
            Assert.Equal(" DATE \t TIME \t MESSAGE", lines[0]);
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd "), lines[1]);
            Assert.EndsWith("\t pierwszy", lines[1]);
            Assert.Contains("ERROR : [zły stan]", lines[2]);
        }

        [Fact]
        public void UnloadWritesConfigAndTheEndLine()
        {
            string path = TempFolder.New();
            Config.WriteValue("S", "K", "v");
            INIT.UNLOAD();
            Assert.Contains("K=v", File.ReadAllText(path + "Config.ini"));
            Assert.Contains("Zakończenie działania programu", File.ReadAllText(Log.getLogFileName()));
        }

        [Fact]
        public void InitializeStartsTheLogAndRunWithWindowsWritesAndRemovesTheRunValue()
        {
            TempFolder.New();
            const string run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            // Creates the Run key under HKCU if it is absent, before setRunWithWindows writes its
            // value there.
            Registry.CurrentUser.CreateSubKey(run).Close();
            INIT.INITIALIZE();
            Assert.Contains("START PROGRAMU", File.ReadAllText(Log.getLogFileName()));
            string name = Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);

            // The value is named after the executable's file name without extension and holds its
            // full path; each call returns the state it asked for.
            Assert.True(INIT.setRunWithWindows(true));
            using(var key = Registry.CurrentUser.OpenSubKey(run))
                Assert.Equal(System.Windows.Forms.Application.ExecutablePath, key.GetValue(name));
            Assert.False(INIT.setRunWithWindows(false));
            using(var key = Registry.CurrentUser.OpenSubKey(run))
                Assert.Null(key.GetValue(name));
        }
    }
}
