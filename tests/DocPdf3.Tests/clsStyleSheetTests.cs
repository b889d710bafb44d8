/*
 * Tests for clsStyleSheet: how it reads rules from a CSS file, and what each getter returns for
 * present, absent and unusable values. One conversion also shows a pre class rule reaching the
 * drawn block. Style sheets are written to a fresh folder through Css, and colours are compared as
 * RGB byte triples.
 */
using System;
using System.IO;
using System.Linq;
using iTextSharp.text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Core;
using Xunit;

namespace DocPdf3.Tests
{
    public class clsStyleSheetTests
    {
        private static clsStyleSheet Css(string text)
        {
            return new clsStyleSheet(TestFiles.Write(TestFiles.NewFolder(), "test.css", text));
        }

        private static int[] RGB(BaseColor color)
        {
            return new[] { color.R, color.G, color.B };
        }

        [Fact]
        public void Rules_TheLastWinsUpperCaseMatchesAndAMissingFileGivesEveryDefault()
        {
            // Two rules for the same selector: the later one wins whatever the case of selector,
            // property and unit, so 2PT gives 2.
            clsStyleSheet css = Css("blockquote { border-width: 1pt; }\nBLOCKQUOTE { Border-Width: 2PT; }\nTABLE { BORDER-STYLE: NONE; }\n");
            Assert.Equal(2f, css.GetBlockquoteBorderWidth());
            Assert.Equal(0, css.GetTableBorderStyle());

            // A style sheet path with no file behind it is not an error. Every getter returns its
            // default, and the defaults differ between elements, for example border style 0 for
            // blockquote and pre but 15 for table.
            clsStyleSheet none = new clsStyleSheet(Path.Combine(TestFiles.NewFolder(), "missing.css"));
            Assert.Equal(new[] { 255, 255, 255 }, RGB(none.GetBlockquoteBackgroundColor()));
            Assert.Equal(0, none.GetBlockquoteBorderStyle());
            Assert.Equal(0.1f, none.GetBlockquoteBorderWidth());
            Assert.Equal(new[] { 255, 255, 255 }, RGB(none.GetPreBackgroundColor("pre")));
            Assert.Equal(0, none.GetPreBorderStyle("pre"));
            Assert.Equal(0.1f, none.GetPreBorderWidth("pre"));
            Assert.Equal(0f, none.GetPreMarginLeft("pre"));
            Assert.Equal(15, none.GetTableBorderStyle());
            Assert.Equal(0.1f, none.GetTableBorderWidth());
            Assert.Equal(0f, none.GetTableMarginLeft());
            Assert.Equal(new[] { 0xE7, 0xE7, 0xE7 }, RGB(none.GetThBackgroundColor()));
            Assert.Equal(0, none.GetThTextAlign());
        }

        [Fact]
        public void Load_EverySelectorKeepsItsOwnBlockAndAnUndetectedEncodingIsRead()
        {
            // The @charset line and the comment are skipped, and "pre.code-block" keeps its own
            // rule apart from "pre". The group "pre, blockquote" applies to both, while the "*"
            // rule reaches neither, so the blockquote border width stays at the 0.1 default.
            clsStyleSheet css = Css("@charset \"utf-8\";\n/* notes */\npre.code-block { margin-left: 20pt; }\n" +
                "* { border-width: 3pt; }\npre, blockquote { border-style: solid; }\nth { text-align: right; }\n");
            Assert.Equal(20f, css.GetPreMarginLeft("pre.code-block"));
            Assert.Equal(15, css.GetPreBorderStyle("pre"));
            Assert.Equal(15, css.GetBlockquoteBorderStyle());
            Assert.Equal(0.1f, css.GetBlockquoteBorderWidth());
            Assert.Equal(2, css.GetThTextAlign());

            // "明朝" の UTF-8 は Shift_JIS としても同じバイト数に読めるので、文字コードは判定できない
            Assert.Equal(2, Css("/* 明朝 */\nth { text-align: right; }\n").GetThTextAlign());
        }

        [Fact]
        public void GetPreFont_TakesTheLatinFontNames()
        {
            // A conversion is run and discarded before the clsTxt2Pdf font fields are read; the
            // checks then require GetPreFont to return those same instances for the three Latin
            // names.
            TestFiles.Convert("Title\n").Dispose();
            clsStyleSheet css = Css("pre.a { font-family: MS-PMincho; }\npre.b { font-family: MS-Gothic; }\npre.c { font-family: MS-PGothic; }\n");
            Assert.Same(clsTxt2Pdf.FBaseFontPMincho, css.GetPreFont("pre.a").BaseFont);
            Assert.Same(clsTxt2Pdf.FBaseFontGothic, css.GetPreFont("pre.b").BaseFont);
            Assert.Same(clsTxt2Pdf.FBaseFontPGothic, css.GetPreFont("pre.c").BaseFont);
        }

        [Fact]
        public void Values_BorderStylesColoursAndThAlignment()
        {
            clsStyleSheet css = Css("blockquote { border-style: dotted; background-color: red; }\n" +
                "pre.code { border-style: none; background-color: #00ff80; }\n" +
                "table { border-style: solid; }\nth { background-color: nonsense; text-align: center; }\n");
            // Any style but none gives 15, and none gives 0. Named and six-digit hex colours are
            // read, and for th an unreadable colour gives black, not the E7E7E7 default.
            Assert.Equal(15, css.GetBlockquoteBorderStyle());
            Assert.Equal(0, css.GetPreBorderStyle("pre.code"));
            Assert.Equal(15, css.GetTableBorderStyle());
            Assert.Equal(new[] { 255, 0, 0 }, RGB(css.GetBlockquoteBackgroundColor()));
            Assert.Equal(new[] { 0, 255, 0x80 }, RGB(css.GetPreBackgroundColor("pre.code")));
            Assert.Equal(new[] { 0, 0, 0 }, RGB(css.GetThBackgroundColor()));
            Assert.Equal(1, css.GetThTextAlign());
            Assert.Equal(2, Css("th { text-align: right; }").GetThTextAlign());
            // Text alignment maps center to 1 and right to 2; justify gives 0, and as the later
            // rule it overrides right.
            Assert.Equal(0, Css("th { text-align: right; } th { text-align: justify; }").GetThTextAlign());
        }

        [Fact]
        public void PreClassRules_ReachThePreBlockOfThatClass()
        {
            using (PdfDocument document = TestFiles.Convert("Title\n<pre class=\"code-block\">\nin the block\n</pre>\nafter\n",
                "pre { background-color: #0000ff; }\npre.code-block { margin-left: 91pt; background-color: #ff0000; }\n"))
            {
                UglyToad.PdfPig.Content.Page page = document.GetPage(1);
                UglyToad.PdfPig.Graphics.PdfPath cell = page.Paths.Single(path => path.IsFilled);
                // The class rule's red beats the plain pre rule's blue, so the class rule decides
                // the fill.
                Assert.Equal((1.0, 0.0, 0.0), cell.FillColor.ToRGBValues());
                PdfRectangle box = cell.GetBoundingRectangle().Value;
                // The 91pt margin is taken off the 455pt width and half of it added to the left
                // edge. That gives width 364 and left 80 + 45.5 = 125.5, so the cell ends at
                // 489.5, leaving 45.5 on each side within 80 to 535.
                Assert.Equal(455 - 91, box.Width, 1);
                Assert.Equal(80 + 91 / 2.0, box.Left, 1);
                Assert.Contains("after", page.Text);
            }
        }
    }
}
