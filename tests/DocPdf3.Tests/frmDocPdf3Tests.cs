/*
 * Checks that MakePdf turns a list of text files into one PDF with each file on its own page and
 * one top-level bookmark per file. The test expects each bookmark title to be that file's first
 * line. The output is read back with PdfPig.
 */
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Outline;
using Xunit;

namespace DocPdf3.Tests
{
    public class frmDocPdf3Tests
    {
        [Fact]
        public void MakePdf_PutsEachFileOnItsOwnPageWithAnOutlineEntry()
        {
            string folder = TestFiles.NewFolder();
            string pdfFileName = Path.Combine(folder, "both.pdf");
            // The form is disposed before the PDF is opened, so the checks only run after MakePdf
            // has finished.
            using (frmDocPdf3 form = new frmDocPdf3())
            {
                form.FIniFileName = TestFiles.Ini(folder);
                form.FCssFileName = TestFiles.Write(folder, "Default.css", "");
                form.lstFiles.Items.Add(TestFiles.Write(folder, "first.txt", "First Title\nalpha text\n"));
                // This first line is non-ASCII, so the bookmark check also covers Unicode titles.
                form.lstFiles.Items.Add(TestFiles.Write(folder, "second.txt", "二番目の題\nbeta text\n"));
                Assert.True(form.MakePdf(pdfFileName));
            }

            using (PdfDocument document = PdfDocument.Open(pdfFileName))
            {
                Assert.Equal(2, document.NumberOfPages);
                Assert.Contains("alpha text", document.GetPage(1).Text);
                // Checks that text from the second file does not spill onto the first page.
                Assert.DoesNotContain("beta", document.GetPage(1).Text);
                Assert.Contains("beta text", document.GetPage(2).Text);

                Bookmarks bookmarks;
                Assert.True(document.TryGetBookmarks(out bookmarks));
                // Bookmark roots must follow the list order of the files.
                Assert.Equal(new[] { "First Title", "二番目の題" }, bookmarks.Roots.Select(node => node.Title));
            }
        }
    }
}
