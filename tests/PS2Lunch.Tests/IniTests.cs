/*
 * Checks cIni. Section and key names match regardless of case. A missing key or section gives the
 * default, or "" when none is passed, and reading a missing file neither fails nor creates it.
 * Writing replaces a value in place, removes a key given null and appends new keys and sections,
 * keeping comments, blank lines and order.
 */
using System.IO;
using Xunit;

namespace PS2Lunch.Tests
{
    public class IniTests
    {
        [Fact]
        public void ReadsWithDefaultsAndIgnoresCase()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                string path = dir.Combine("a.ini");
                File.WriteAllText(path, "; note\n[Setting]\nTitle=Game\n[Other]\nTitle=Else\n");
                cIni ini = new cIni(path);
                Assert.Equal("Game", ini.GetIniString("setting", "TITLE", "x"));
                Assert.Equal("Else", ini.GetIniString("Other", "Title"));
                Assert.Equal("x", ini.GetIniString("Setting", "Missing", "x"));
                // The two-argument overload gives "" for a section that doesn't exist.
                Assert.Equal("", ini.GetIniString("Nowhere", "Title"));
                Assert.Equal("d", new cIni(dir.Combine("none.ini")).GetIniString("Setting", "Title", "d"));
                Assert.False(File.Exists(dir.Combine("none.ini")));
            }
        }

        [Fact]
        public void WritesKeepTheRestAndNullRemoves()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                string path = dir.Combine("b.ini");
                File.WriteAllText(path, "; keep me\n[Setting]\nTitle=Old\nGenre=RPG\n\n[Other]\nX=1\n");
                cIni ini = new cIni(path);
                ini.SetIniString("SETTING", "title", "New");
                ini.SetIniString("Setting", "Serial", "SLUS-12345");
                ini.SetIniString("Setting", "Genre", null);
                ini.SetIniString("Fresh", "Key", "v");
                ini.Close();
                // Title keeps its original spelling with the new value. Serial goes at the end of
                // [Setting] ahead of its blank line, Genre is gone, and [Fresh] is appended at the
                // end with no blank line before it.
                Assert.Equal(new[] { "; keep me", "[Setting]", "Title=New", "Serial=SLUS-12345", "", "[Other]", "X=1", "[Fresh]", "Key=v" },
                    File.ReadAllLines(path));

                string created = dir.Combine("c.ini");
                // No Close is called here, yet a fresh cIni reads the value back from the new
                // file.
                new cIni(created).SetIniString("Setting", "Title", "T");
                Assert.Equal("T", new cIni(created).GetIniString("Setting", "Title", ""));
            }
        }
    }
}
