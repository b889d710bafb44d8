/*
 * Tests for clsIniFile over small files written to a fresh folder. They cover typed reads and
 * their defaults, the listing of sections and keys in file order, writes and deletes seen by later
 * reads on the same object, and a missing file. Each test builds its own file through NewIniFile,
 * so no test sees another's writes.
 */
using System;
using System.Drawing;
using System.IO;
using melnolin;
using Xunit;

namespace DocPdf3.Tests
{
    public class clsIniFileTests
    {
        private static clsIniFile NewIniFile(string text)
        {
            return new clsIniFile(TestFiles.Write(TestFiles.NewFolder(), "test.ini", text));
        }

        [Fact]
        public void TypedReads_GiveTheValueOrTheDefaultForAMissingKey()
        {
            clsIniFile ini = NewIniFile("[Customize]\nBodyFontName = ＭＳ 明朝\nBodyFontSize=10.5\nImageAlign=2\nUsePageNumber=True\nBack=Color [A=255, R=1, G=2, B=3]\n");

            // Section and key are matched without regard to case, and the spaces around '=' are
            // not part of the value.
            Assert.Equal("ＭＳ 明朝", ini.GetString("customize", "bodyfontname", "x"));
            Assert.Equal(10.5f, ini.GetSingle("Customize", "BodyFontSize", 8.0f));
            Assert.Equal(2, ini.GetInt32("Customize", "ImageAlign", 0));
            Assert.True(ini.GetBoolean("Customize", "UsePageNumber", false));
            // The stored value is the text Color.ToString gives; FromArgb(1, 2, 3) has alpha 255,
            // matching A=255.
            Assert.Equal(Color.FromArgb(1, 2, 3), ini.GetColor("Customize", "Back", Color.Red));

            Assert.Equal("x", ini.GetString("Customize", "Missing", "x"));
            // A missing section gives the default just as a missing key does.
            Assert.Equal(8.0f, ini.GetSingle("Other", "BodyFontSize", 8.0f));
            Assert.Equal(7, ini.GetInt32("Customize", "Missing", 7));
            Assert.False(ini.GetBoolean("Customize", "Missing", false));
            Assert.Equal(Color.FromArgb(4, 5, 6), ini.GetColor("Customize", "Missing", Color.FromArgb(4, 5, 6)));
            Assert.Equal(Color.Red, ini.GetColor("Customize", "Missing", Color.Red));
        }

        [Fact]
        public void GetKeyNamesAndGetSectionNames_ListTheFileInOrder()
        {
            // The leading BOM must not become part of the first section name, and the ';' line
            // counts as a comment even though it holds '='.
            clsIniFile ini = NewIniFile("\uFEFF[Pdf]\nPageSize=A4\n; comment=no\n[Keyword]\nk1=one\nk2=two\n");

            Assert.Equal(new[] { "k1", "k2" }, ini.GetKeyNames("Keyword"));
            Assert.Equal(new[] { "PageSize" }, ini.GetKeyNames("Pdf"));
            Assert.Equal(new[] { "Pdf", "Keyword" }, ini.GetSectionNames());
        }

        [Fact]
        public void WritesAndDeletes_AreSeenByALaterRead()
        {
            clsIniFile ini = NewIniFile("[FormPosition]\nMainForm=1,2,3,4\n[Keyword]\nk1=one\nk2=two\n");

            ini.WriteString("FormPosition", "MainForm", "10,20,30,40");
            ini.WriteString("FormPosition", "CustomForm", 5);
            // A section not in the file is created by the write; after FormPosition is deleted
            // below, it is listed after Keyword.
            ini.WriteString("New", "Key", "value");
            Assert.Equal("10,20,30,40", ini.GetString("FormPosition", "MainForm", ""));
            Assert.Equal(5, ini.GetInt32("FormPosition", "CustomForm", 0));
            Assert.Equal("value", ini.GetString("New", "Key", ""));
            Assert.Equal("one", ini.GetString("Keyword", "k1", ""));

            ini.DeleteKey("Keyword", "k1");
            Assert.Equal(new[] { "k2" }, ini.GetKeyNames("Keyword"));

            ini.DeleteSection("FormPosition");
            Assert.Equal("gone", ini.GetString("FormPosition", "MainForm", "gone"));
            Assert.Equal(new[] { "Keyword", "New" }, ini.GetSectionNames());
        }

        [Fact]
        public void Reads_ThrowArgumentExceptionForAMissingFile()
        {
            clsIniFile ini = new clsIniFile(Path.Combine(TestFiles.NewFolder(), "missing.ini"));

            // A missing file throws on read instead of returning the default.
            Assert.Throws<ArgumentException>(() => ini.GetString("Pdf", "PageSize", "A4"));
            Assert.Throws<ArgumentException>(() => ini.GetKeyNames("Keyword"));
        }
    }
}
