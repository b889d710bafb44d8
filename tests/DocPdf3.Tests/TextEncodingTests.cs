/*
 * Tests for TextEncoding. They check that GetEncoding names ASCII, UTF-8, Shift_JIS, EUC-JP and
 * ISO-2022-JP from bytes alone. They also check that it reads the UTF-16 byte order from a BOM and
 * takes little-endian without one, and that GetEncodingFromFile can read a file another stream
 * holds open.
 */
using System.IO;
using System.Text;
using melnolin;
using Xunit;

namespace DocPdf3.Tests
{
    public class TextEncodingTests
    {
        private const string JAPANESE = "日本語のテキスト、かなカナ。";

        [Fact]
        public void GetEncoding_TellsEachJapaneseEncodingFromItsBytes()
        {
            Assert.Same(Encoding.ASCII, TextEncoding.GetEncoding(Encoding.ASCII.GetBytes("plain text 123")));
            Assert.Same(Encoding.UTF8, TextEncoding.GetEncoding(Encoding.UTF8.GetBytes(JAPANESE)));
            // Code pages 932, 51932 and 50220 are Shift_JIS, EUC-JP and ISO-2022-JP; the result is
            // compared by code page rather than by instance.
            Assert.Equal(932, TextEncoding.GetEncoding(Encoding.GetEncoding("shift-jis").GetBytes(JAPANESE)).CodePage);
            Assert.Equal(51932, TextEncoding.GetEncoding(Encoding.GetEncoding("euc-jp").GetBytes(JAPANESE)).CodePage);
            Assert.Equal(50220, TextEncoding.GetEncoding(Encoding.GetEncoding("iso-2022-jp").GetBytes(JAPANESE)).CodePage);
        }

        [Fact]
        public void GetEncoding_TakesTheUtf16ByteOrderFromTheBom()
        {
            byte[] little = Encoding.Unicode.GetBytes("Text テキスト");
            byte[] big = Encoding.BigEndianUnicode.GetBytes("Text テキスト");

            // Bytes with no BOM are taken as little-endian; the expected encodings are built with
            // the BOM flag set, so the result must carry it too.
            Assert.Equal(new UnicodeEncoding(false, true), TextEncoding.GetEncoding(little));
            Assert.Equal(new UnicodeEncoding(false, true), TextEncoding.GetEncoding(Join(new byte[] { 0xFF, 0xFE }, little)));
            Assert.Equal(new UnicodeEncoding(true, true), TextEncoding.GetEncoding(Join(new byte[] { 0xFE, 0xFF }, big)));
        }

        [Fact]
        public void GetEncodingFromFile_ReadsAFileThatIsHeldOpenForReading()
        {
            string path = TestFiles.Write(TestFiles.NewFolder(), "held.txt", JAPANESE);
            // The open stream shares only reading, so the read below succeeds only if
            // GetEncodingFromFile opens the file for reading and lets other readers share it.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Same(Encoding.UTF8, TextEncoding.GetEncodingFromFile(path));
            }
        }

        private static byte[] Join(byte[] bom, byte[] text)
        {
            byte[] bytes = new byte[bom.Length + text.Length];
            bom.CopyTo(bytes, 0);
            text.CopyTo(bytes, bom.Length);
            return bytes;
        }
    }
}
