/*
 * Helpers the tests share. Each test gets a fresh folder under the temp path and writes its
 * settings, style sheet and text there. clsTxt2Pdf converts them into out.pdf in that folder, and
 * PdfPig reads the result back. Convert and ConvertIn cover the one-file case, while NewTxt2Pdf
 * lets a test convert several files or build an outline before Close. FirstWord and VisualText
 * turn a page into words and lines the tests can compare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

namespace DocPdf3.Tests
{
    /// <summary>
    /// 一時フォルダに設定ファイル・テキストを書き、変換した PDF を読み返す
    /// </summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            // A GUID per call keeps tests from sharing files.
            string folder = Path.Combine(Path.GetTempPath(), "DocPdf3Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Write(string folder, string name, string text)
        {
            string path = Path.Combine(folder, name);
            // UTF-8 without a byte order mark, so the encoding of test text has to be found from
            // its bytes.
            File.WriteAllText(path, text, new UTF8Encoding(false));
            return path;
        }

        /// <summary>
        /// 同梱の DocPdf3.ini の "Key=Value" 行を lines で置き換えた設定ファイル。
        /// 同梱の設定にないキーは最後のセクション [Keyword] に入る。
        /// </summary>
        public static string Ini(string folder, params string[] lines)
        {
            List<string> ini = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocPdf3.ini")).ToList();
            foreach (string line in lines)
            {
                // Matches the first line that starts with the key and '=' with no spaces between
                // them, in any section. For example, "UsePageNumber=True" replaces a line such as
                // "UsePageNumber=False", and a key that is not found is appended at the end of the
                // file.
                int index = ini.FindIndex(l => l.StartsWith(line.Split('=')[0] + "="));
                if (index >= 0) ini[index] = line; else ini.Add(line);
            }
            return Write(folder, "DocPdf3.ini", string.Join("\n", ini) + "\n");
        }

        /// <summary>folder の images に 40x20 の赤い x.png を置き、そのパスを返す</summary>
        public static string Png(string folder)
        {
            string path = Path.Combine(folder, "images", "x.png");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, System.Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAACgAAAAUCAIAAABwJOjsAAAAI0lEQVR42u3NsQ0AAAjAoP7/tJ7hIAk7TZ1ILBaLxWKx+E+8ffodDqIehz0AAAAASUVORK5CYII="));
            return path;
        }

        /// <summary>text を a.txt に書いて clsTxt2Pdf で変換し、PDF を開く</summary>
        public static PdfDocument Convert(string text, string css = "", params string[] ini)
        {
            return ConvertIn(NewFolder(), text, css, ini);
        }

        public static PdfDocument ConvertIn(string folder, string text, string css, params string[] ini)
        {
            // The document is closed before PdfPig opens out.pdf; the caller disposes the returned
            // PdfDocument.
            clsTxt2Pdf pdf = NewTxt2Pdf(folder, css, ini);
            pdf.ConvertFromFileToPdf(Write(folder, "a.txt", text));
            pdf.Close();
            return PdfDocument.Open(Path.Combine(folder, "out.pdf"));
        }

        /// <summary>folder に書いた設定ファイルと CSS で folder の out.pdf を作る clsTxt2Pdf</summary>
        public static clsTxt2Pdf NewTxt2Pdf(string folder, string css = "", params string[] ini)
        {
            return new clsTxt2Pdf(Path.Combine(folder, "out.pdf"), Ini(folder, ini), Write(folder, "Default.css", css));
        }

        /// <summary>頁の中で text を含む最初の語</summary>
        public static Word FirstWord(Page page, string text)
        {
            // Matches by substring, and throws, failing the test, when no word on the page
            // contains text.
            return page.GetWords().First(word => word.Text.Contains(text));
        }

        /// <summary>頁の文字を上から行ごとに、行の中は左から並べたテキスト</summary>
        public static string VisualText(Page page)
        {
            // Letters whose baselines round to the same whole point form one line. Lines are
            // sorted by falling Y because PDF y grows upward, so the top line comes first. Letters
            // are joined without separators, so table cells C, D and E on one row read as "CDE".
            return string.Join("\n", page.Letters
                .GroupBy(letter => Math.Round(letter.StartBaseLine.Y))
                .OrderByDescending(line => line.Key)
                .Select(line => string.Concat(line.OrderBy(letter => letter.StartBaseLine.X).Select(letter => letter.Value))));
        }
    }
}
