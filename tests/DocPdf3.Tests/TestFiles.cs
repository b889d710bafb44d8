using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UglyToad.PdfPig;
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
            string folder = Path.Combine(Path.GetTempPath(), "DocPdf3Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Write(string folder, string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text, new UTF8Encoding(false));
            return path;
        }

        /// <summary>[Pdf]・[Customize] の既定値に extra の行を足した設定ファイル</summary>
        public static string Ini(string folder, string extra = "")
        {
            return Write(folder, "DocPdf3.ini", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocPdf3.ini")) + extra);
        }

        /// <summary>text を a.txt に書いて clsTxt2Pdf で変換し、PDF を開く</summary>
        public static PdfDocument Convert(string text, string ini = "", string css = "")
        {
            string folder = NewFolder();
            string pdfFileName = Path.Combine(folder, "out.pdf");
            clsTxt2Pdf pdf = new clsTxt2Pdf(pdfFileName, Ini(folder, ini), Write(folder, "Default.css", css));
            pdf.ConvertFromFileToPdf(Write(folder, "a.txt", text));
            pdf.Close();
            return PdfDocument.Open(pdfFileName);
        }

        public static string AllText(PdfDocument document)
        {
            return string.Join("\n", document.GetPages().Select(page => page.Text));
        }
    }
}
