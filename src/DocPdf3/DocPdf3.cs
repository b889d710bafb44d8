/*
 * Declares two value types that hold only public fields: one for a page entry with flags, numbers
 * and text, and one that holds three strings.
 */
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace DocPdf3
{
    /// <summary>
    /// Assignment copies the whole struct, so changing a field on a copy leaves the stored entry
    /// unchanged.
    /// </summary>
    public struct FILEDATA
    {
        public bool Enable;
        public bool Tag;
        public bool Tag2;
        public bool Tag3;
        public bool HScroll;
        public int Level;
        public int Serial;
        public string Keyword1;
        public string Keyword2;
        public string Keyword3;
        public string PageFileName;
        public string PageTitle;
    }

    public struct StyleData
    {
        public string Tag;
        public string Property;
        public string Value;
    }
}
