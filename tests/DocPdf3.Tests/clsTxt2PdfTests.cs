using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

namespace DocPdf3.Tests
{
    public class clsTxt2PdfTests
    {
        private static Word FirstWord(Page page, string text)
        {
            return page.GetWords().First(word => word.Text.Contains(text));
        }

        [Fact]
        public void Blocks_KeepTheLineAfterThemAndMatchOnlyTheirOwnLines()
        {
            using (PdfDocument document = TestFiles.Convert(
                "Title\n・one\n・two\nAfter bullets\n1. first\n2. second\nAfter numbers\nA\tB\nC\tD\nAfter table\n  ・indented bullet\n12 apples here\n1) paren item\nEnd\n"))
            {
                Page page = document.GetPage(1);
                string text = TestFiles.VisualText(page);
                string[] lines = { "one", "two", "After bullets", "first", "second", "After numbers", "A", "D", "After table", "indented bullet", "12 apples here", "1) paren item", "End" };
                int position = 0;
                foreach (string line in lines)
                {
                    int found = text.IndexOf(line, position);
                    Assert.True(found >= 0, "missing in order: " + line + " in " + text);
                    position = found + line.Length;
                }
                Assert.DoesNotContain("1.apples", text);
                Assert.DoesNotContain("paren item", text.Substring(0, text.IndexOf("1) paren item")));

                // 字下げした ・ も項目：本文の位置が他の項目と同じ
                Assert.Equal(FirstWord(page, "one").Letters[0].StartBaseLine.X, FirstWord(page, "indented").Letters[0].StartBaseLine.X, 1);
            }
        }

        [Fact]
        public void UsePageNumber_NumbersEveryPageFromTheFirst()
        {
            using (PdfDocument document = TestFiles.Convert("Title\nbody\n", "", "UsePageNumber=True"))
            {
                Assert.Contains("- 1 -", document.GetPage(1).Text);
            }
        }
    }
}
