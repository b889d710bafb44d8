/*
 * End-to-end tests of clsTxt2Pdf. Each writes marked-up text, converts it with the bundled
 * settings file changed through TestFiles, and checks the PDF that PdfPig reads back. They cover
 * list, table and note blocks, keyword and dropped lines, inline tags, titles and links between
 * files, images, page settings from the settings file, and outline nesting. Positions are compared
 * in points to one decimal place. Fonts are compared by the name after '+', since embedded subsets
 * carry a tag before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Actions;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Graphics.Colors;
using UglyToad.PdfPig.Outline;
using Xunit;

namespace DocPdf3.Tests
{
    public class clsTxt2PdfTests
    {
        [Fact]
        public void Blocks_KeepTheLineAfterThemAndMatchOnlyTheirOwnLines()
        {
            using (PdfDocument document = TestFiles.Convert(
                "Title\n・one\n・two\nAfter bullets\n1. first\n2. second\nAfter numbers\nA\tB\nC\tD\nAfter table\n  ・indented bullet\n12 apples here\n1) paren item\nEnd\n"))
            {
                Page page = document.GetPage(1);
                // Each expected line must be found after the end of the one before, so a line that
                // is lost or moved past its block fails.
                string text = TestFiles.VisualText(page);
                string[] lines = { "one", "two", "After bullets", "first", "second", "After numbers", "A", "D", "After table", "indented bullet", "12 apples here", "1) paren item", "End" };
                int position = 0;
                foreach (string line in lines)
                {
                    int found = text.IndexOf(line, position);
                    Assert.True(found >= 0, "missing in order: " + line + " in " + text);
                    position = found + line.Length;
                }
                // Neither "12 apples here" nor "1) paren item" may be taken as a list item:
                // "1.apples" must not appear, and "paren item" may not appear before the literal
                // "1) paren item".
                Assert.DoesNotContain("1.apples", text);
                Assert.DoesNotContain("paren item", text.Substring(0, text.IndexOf("1) paren item")));

                // 字下げした ・ も項目：本文の位置が他の項目と同じ
                Assert.Equal(TestFiles.FirstWord(page, "one").Letters[0].StartBaseLine.X, TestFiles.FirstWord(page, "indented").Letters[0].StartBaseLine.X, 1);
            }
        }

        [Fact]
        public void UsePageNumber_NumbersEveryPageFromTheFirst()
        {
            using (PdfDocument document = TestFiles.Convert("Title\nbody\n", "", "UsePageNumber=True"))
            {
                // Even a one-page document must carry "- 1 -" on page 1.
                Assert.Contains("- 1 -", document.GetPage(1).Text);
            }
        }

        [Fact]
        public void LineKinds_KeywordsNotesAndDroppedLines()
        {
            using (PdfDocument document = TestFiles.Convert("Title\nbody line\nFromIni\nMarked＠\n注：note text\n-----hidden\n", "", "k1=FromIni"))
            {
                Page page = document.GetPage(1);
                // Body text uses the body font. A word listed as k1 in the settings file and a
                // line ending in ＠ are both drawn in the keyword font at 10pt, and the ＠ itself is
                // not drawn.
                Assert.EndsWith("+IPAMincho", TestFiles.FirstWord(page, "body").FontName);
                foreach (string keyword in new[] { "FromIni", "Marked" })
                {
                    Letter letter = TestFiles.FirstWord(page, keyword).Letters[0];
                    Assert.EndsWith("+IPAPGothic", letter.FontName);
                    Assert.Equal(10, letter.PointSize, 1);
                }
                Assert.DoesNotContain("＠", page.Text);
                // A line starting with ----- leaves nothing on the page.
                Assert.DoesNotContain("hidden", page.Text);

                // 注： は本文幅 94% を中央に置いた一つのセル、アイコンなし
                Assert.DoesNotContain("注", page.Text);
                Assert.Empty(page.GetImages());
                PdfRectangle cell = page.Paths.Single(path => path.IsFilled).GetBoundingRectangle().Value;
                Assert.Equal(455 * 0.94, cell.Width, 1);
                // A 94% wide cell that is centred leaves 3% of 455 on each side: width 427.7 and
                // left 80 + 13.65 = 93.65.
                Assert.Equal(80 + 455 * 0.03, cell.Left, 1);
                Assert.True(TestFiles.FirstWord(page, "note").Letters[0].StartBaseLine.X > cell.Left);
            }
        }

        [Fact]
        public void Table_AtFirstRowIsAPlainHeaderOnThBackground()
        {
            using (PdfDocument document = TestFiles.Convert("Title\n＠<b>H1</b>\tH2\n<b>c1</b>\tc2\n"))
            {
                Page page = document.GetPage(1);
                // With ＠ before the first row, the tags in the header cells are drawn as literal
                // text, while <b> in the next row still makes c1 bold.
                Assert.Contains("<b>H1</b>H2", TestFiles.VisualText(page));
                Assert.Equal(TextRenderingMode.FillThenStroke, TestFiles.FirstWord(page, "c1").Letters[0].RenderingMode);
                double headerBaseLine = TestFiles.FirstWord(page, "H2").Letters[0].StartBaseLine.Y;
                List<PdfRectangle> filled = page.Paths.Where(path => path.IsFilled).Select(path => path.GetBoundingRectangle().Value).ToList();
                Assert.Equal(2, filled.Count);
                // Exactly two filled cells, both around the header baseline, so only the header
                // row gets a background.
                Assert.All(filled, cell => Assert.True(cell.Bottom < headerBaseLine && headerBaseLine < cell.Top));
                // 0.906 is E7/255 rounded, the th background default seen in clsStyleSheetTests.
                Assert.All(page.Paths.Where(path => path.IsFilled), path => Assert.Equal(new[] { 0.906, 0.906, 0.906 }, RGB(path.FillColor)));
            }
        }

        [Fact]
        public void Table_TakesTheMostCellsOfAnyRowAndShortRowsKeepTheirColumns()
        {
            using (PdfDocument document = TestFiles.Convert("Title\nA\tB\nC\tD\tE\nF\tG\nAfter table\n"))
            {
                Page page = document.GetPage(1);
                // The three-cell row sets the column count. The two-cell rows still start in the
                // first column and keep B and G in the same second column.
                Assert.Contains("CDE", TestFiles.VisualText(page));
                Assert.Contains("After table", page.Text);
                double left = TestFiles.FirstWord(page, "A").Letters[0].StartBaseLine.X;
                Assert.Equal(left, TestFiles.FirstWord(page, "C").Letters[0].StartBaseLine.X, 1);
                Assert.Equal(left, TestFiles.FirstWord(page, "F").Letters[0].StartBaseLine.X, 1);
                Assert.Equal(TestFiles.FirstWord(page, "B").Letters[0].StartBaseLine.X, TestFiles.FirstWord(page, "G").Letters[0].StartBaseLine.X, 1);
            }
        }

        [Fact]
        public void ConvertFromFileToPdf_ReadsAFileWhoseEncodingIsNotTold()
        {
            // "明朝" の UTF-8 は Shift_JIS としても同じバイト数に読めるので、文字コードは判定できない
            using (PdfDocument document = TestFiles.Convert("明朝\nbody text\n"))
            {
                Assert.Contains("body text", document.GetPage(1).Text);
            }
        }

        [Fact]
        public void InlineTags_SetBoldItalicAndColour()
        {
            using (PdfDocument document = TestFiles.Convert("Title\nplain <b>bold</b> <i>italic</i> <font color=\"red\">red</font>\n"))
            {
                Page page = document.GetPage(1);
                Letter plain = TestFiles.FirstWord(page, "plain").Letters[0];
                Letter bold = TestFiles.FirstWord(page, "bold").Letters[0];
                Letter italic = TestFiles.FirstWord(page, "italic").Letters[0];
                Assert.Equal(TextRenderingMode.Fill, plain.RenderingMode);
                // Bold is made by stroking the fill rather than by a bold font. Italic is made by
                // slanting: an italic letter's top-left corner lies more than 0.5pt right of its
                // bottom-left, while a plain letter's two corners agree.
                Assert.Equal(TextRenderingMode.FillThenStroke, bold.RenderingMode);
                Assert.Equal(plain.BoundingBox.TopLeft.X, plain.BoundingBox.BottomLeft.X, 2);
                Assert.True(italic.BoundingBox.TopLeft.X > italic.BoundingBox.BottomLeft.X + 0.5);
                Assert.Equal(new[] { 0.0, 0, 0 }, RGB(plain.Color));
                Assert.Equal(new[] { 1.0, 0, 0 }, RGB(TestFiles.FirstWord(page, "red").Letters[0].Color));
            }
        }

        [Fact]
        public void Titles_ChooseTheirFaceAndLinksGoToTheTitleOfAnotherFile()
        {
            string folder = TestFiles.NewFolder();
            clsTxt2Pdf pdf = TestFiles.NewTxt2Pdf(folder);
            // Two files go into one document the way MakePdf does it, with NewPage between them,
            // so b.txt starts page 2.
            pdf.ConvertFromFileToPdf(TestFiles.Write(folder, "a.txt", "Title A\nsee <a href=\"b.htm\">link</a>\n"));
            pdf.NewPage();
            pdf.ConvertFromFileToPdf(TestFiles.Write(folder, "b.txt", "日本語の題\nbody\n"));
            pdf.Close();

            using (PdfDocument document = PdfDocument.Open(Path.Combine(folder, "out.pdf")))
            {
                // A Latin title takes the bold Latin face; a Japanese title takes the Japanese one
                // at 12pt.
                Assert.EndsWith("+LiberationSans-Bold", document.GetPage(1).Letters[0].FontName);
                Assert.EndsWith("+IPAPGothic", document.GetPage(2).Letters[0].FontName);
                Assert.Equal(12, document.GetPage(2).Letters[0].PointSize, 1);

                Page page = document.GetPage(1);
                Assert.Equal(new[] { 0, 0, 1.0 }, RGB(TestFiles.FirstWord(page, "link").Letters[0].Color));
                GoToAction link = Assert.IsType<GoToAction>(page.GetAnnotations().Single().Action);
                // The href names b.htm, yet the link lands on page 2, where b.txt was converted;
                // page 1 has a single annotation, and its text is blue.
                Assert.Equal(2, link.Destination.PageNumber);
            }
        }

        [Fact]
        public void Images_FromTheImagesFolderAloneOrInlineAndTheNoteIcon()
        {
            string folder = TestFiles.NewFolder();
            string png = TestFiles.Png(folder);
            // The PNG sits in the images folder beside a.txt, and BlockquoteImageFile gives the
            // note an icon, so three images are expected: standalone, inline and note.
            using (PdfDocument document = TestFiles.ConvertIn(folder, "Title\n<img src=\"x.png\">\nbefore <img src=\"x.png\"> after\n注：日本語の注 note\n", "",
                "ImageAlign=2", "BlockquoteImageFile=" + png))
            {
                Page page = document.GetPage(1);
                // Sorted by top edge, highest first, so images[0] is the standalone image, [1] the
                // inline one and [2] the note icon.
                List<PdfRectangle> images = page.GetImages().Select(image => image.BoundingBox).OrderByDescending(box => box.Top).ToList();
                Assert.Equal(3, images.Count);
                // Each is drawn 40 * 0.645 = 25.8 points wide.
                foreach (PdfRectangle image in images) Assert.Equal(40 * 0.645, image.Width, 1);

                // 単独の画像は ImageAlign=2 で右寄せ、文中の画像は前後の語の間
                Assert.Equal(535, images[0].Right, 1);
                // The inline image lies between the two words and reaches below the top of
                // "after".
                Assert.InRange(images[1].Left, TestFiles.FirstWord(page, "before").BoundingBox.Right, TestFiles.FirstWord(page, "after").BoundingBox.Left);
                Assert.True(images[1].Bottom < TestFiles.FirstWord(page, "after").BoundingBox.Top);
                // The note icon lies left of the note text.
                Assert.True(images[2].Right < TestFiles.FirstWord(page, "note").BoundingBox.Left);
            }
        }

        [Fact]
        public void Settings_PageSizeMarginsFontsAndSizesComeFromTheIniFile()
        {
            using (PdfDocument document = TestFiles.Convert("日本語の題\nbody\nKW\n注：note\n", "",
                "PageSize=B5", "LeftMargin=50", "RightMargin=30", "TopMargin=40",
                "BodyFontName=ＭＳ ゴシック", "BodyFontSize=11", "TitleFontName=ＭＳ 明朝", "TitleFontSize=20",
                "KeywordFontName=ＭＳ Ｐ明朝", "KeywordFontSize=14", "k1=KW"))
            {
                Page page = document.GetPage(1);
                // B5 gives 498 by 708 points. The title starts at LeftMargin 50, and its baseline
                // sits TopMargin plus font size below the top: 708 - 40 - 20 = 648.
                Assert.Equal(new[] { 498.0, 708 }, new[] { page.Width, page.Height });
                Letter title = page.Letters[0];
                Assert.Equal(50, title.StartBaseLine.X, 1);
                Assert.Equal(708 - 40 - 20, title.StartBaseLine.Y, 1);
                // The note cell is 94% of the width left by the margins: (498 - 50 - 30) * 0.94 =
                // 392.92.
                Assert.Equal((498 - 50 - 30) * 0.94, page.Paths.Single(path => path.IsFilled).GetBoundingRectangle().Value.Width, 1);

                // Font names from the settings file come out as embedded fonts: ＭＳ 明朝 as
                // IPAMincho, ＭＳ ゴシック as IPAGothic and ＭＳ Ｐ明朝 as IPAPMincho.
                Assert.EndsWith("+IPAMincho", title.FontName);
                Assert.Equal(20, title.PointSize, 1);
                Letter body = TestFiles.FirstWord(page, "body").Letters[0];
                Assert.EndsWith("+IPAGothic", body.FontName);
                Assert.Equal(11, body.PointSize, 1);
                Letter keyword = TestFiles.FirstWord(page, "KW").Letters[0];
                Assert.EndsWith("+IPAPMincho", keyword.FontName);
                Assert.Equal(14, keyword.PointSize, 1);
            }
        }

        [Fact]
        public void MakeOutline_NestsEntriesAsTheirLevelsSay()
        {
            string folder = TestFiles.NewFolder();
            string textFileName = TestFiles.Write(folder, "a.txt", "Title\nbody\n");
            clsTxt2Pdf pdf = TestFiles.NewTxt2Pdf(folder);
            pdf.ConvertFromFileToPdf(textFileName);
            // Each entry nests under the closest earlier entry with a lower level, so levels
            // 0,1,1,2,1,0,1 give T0(T1,T2(T3),T4),T5(T6).
            int[] levels = { 0, 1, 1, 2, 1, 0, 1 };
            List<FILEDATA> list = new List<FILEDATA>();
            for (int i = 0; i < levels.Length; i++)
            {
                FILEDATA dataRec = new FILEDATA();
                dataRec.Level = levels[i];
                dataRec.PageFileName = textFileName;
                dataRec.PageTitle = "T" + i;
                list.Add(dataRec);
            }
            pdf.MakeOutline(list);
            pdf.Close();

            using (PdfDocument document = PdfDocument.Open(Path.Combine(folder, "out.pdf")))
            {
                Bookmarks bookmarks;
                Assert.True(document.TryGetBookmarks(out bookmarks));
                Assert.Equal("T0(T1,T2(T3),T4),T5(T6)", Tree(bookmarks.Roots));
            }
        }

        private static string Tree(IEnumerable<BookmarkNode> nodes)
        {
            // Writes a bookmark tree as title(children), with siblings joined by commas and leaves
            // left without brackets.
            return string.Join(",", nodes.Select(node => node.Title + (node.IsLeaf ? "" : "(" + Tree(node.Children) + ")")));
        }

        private static double[] RGB(IColor color)
        {
            var rgb = color.ToRGBValues();
            // Rounded to three places, so 231/255 = 0.90588 compares as 0.906.
            return new[] { Math.Round(rgb.r, 3), Math.Round(rgb.g, 3), Math.Round(rgb.b, 3) };
        }
    }
}
