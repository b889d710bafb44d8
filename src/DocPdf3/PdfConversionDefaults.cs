/*
 * Central store of constants for converting documents to PDF with iTextSharp. It holds the INI
 * file name, its section and key names, the tag names, the spellings of the Japanese system fonts,
 * the CSS property names, the alignment, border and font-style codes (some copied from
 * iTextSharp), and the default styles for blockquote, pre, table, th and img. Of the members
 * shown, the one with behaviour is GetCombinedFileName, which builds a path from a directory and a
 * file name. DEF_PRE_FONT is built from clsTxt2Pdf.FBaseFontMincho when the static fields are
 * initialized, before any static field here is first used.
 */
using System;
using System.Windows.Forms;
using iTextSharp.text;

namespace DocPdf3
{
    /// <summary>
    /// Every member is const or static, so the class is used without an instance. The colour and
    /// font defaults are public static fields that are not readonly, so any code that assigns one
    /// changes that default for all later readers.
    /// </summary>
    class PdfConversionDefaults
    {
        #region 定数

        /// <summary>
        /// The INI, stylesheet and help file names are bare names with no directory;
        /// GetCombinedFileName can join one to a folder. Const values are copied into the code that
        /// reads them at compile time, so a changed value only takes effect once that code is
        /// rebuilt.
        /// </summary>
        public const string INI_FILE_BASE = "DocPdf3.ini";
        public const string DEFAULT_CSS = "Default.css";

        public const string HELP_FILE = "DocPdf3.chm";

        /// <summary>
        /// Section names for the INI file. The key constants below do not show which section each
        /// key belongs under.
        /// </summary>
        public const string GENERAL_SEC        = "General";
        public const string CUSTOM_SEC         = "Customize";
        public const string KEYWORD_SEC        = "Keyword";

        /// <summary>
        /// KEYWORD_FONTNAME and TITLE_FONTNAME hold exactly the same strings as KEYWORD_FONT and
        /// TITLE_FONT further down. Within one section, the two constants of each pair name the
        /// same INI key.
        /// </summary>
        public const string BODY_FONTNAME      = "BodyFontName";
        public const string KEYWORD_FONTNAME   = "KeywordFontName";
        public const string TITLE_FONTNAME     = "TitleFontName";
        public const string BODY_FONTSIZE      = "BodyFontSize";
        /// <summary>
        /// Key names for saved window placement. FORM_POSITION is a key, while MAIN_FORM and
        /// CUSTOM_FORM are further strings whose role is not shown here.
        /// </summary>
        public const string FORM_POSITION      = "FormPosition";
        public const string MAIN_FORM          = "MainForm";
        public const string CUSTOM_FORM        = "CustomForm";



        /// <summary>
        /// Key names for the page size, the four margins, the fonts for body, h3 and h4, Arial use,
        /// page numbering and line spacing.
        /// </summary>
        public const string PAGESIZE_KEY      = "PageSize";
        public const string LEFT_MARGIN       = "LeftMargin";
        public const string RIGHT_MARGIN      = "RightMargin";
        public const string TOP_MARGIN        = "TopMargin";
        public const string BOTTOM_MARGIN     = "BottomMargin";
        public const string FONTNAME_BODY     = "FontName_Body";
        public const string FONTNAME_H3       = "FontName_H3";
        public const string FONTNAME_H4       = "FontName_H4";
        public const string USE_ARIAL         = "UseArial";
        /// <summary>
        /// PAGE_NUMBER ("PageNumber") and USE_PAGE_NUMBER ("UsePageNumber") are different keys, so
        /// a value saved under one is not found under the other.
        /// </summary>
        public const string PAGE_NUMBER       = "PageNumber";
        public const string LINE_SPACE        = "LineSpace";

        /// <summary>
        /// Key names for the text, keyword and title fonts and their sizes. KEYWORD_FONT and
        /// TITLE_FONT repeat the strings of KEYWORD_FONTNAME and TITLE_FONTNAME above.
        /// </summary>
        public const string TEXT_FONT         = "TextFontName";
        public const string KEYWORD_FONT      = "KeywordFontName";
        public const string TITLE_FONT        = "TitleFontName";
        public const string TEXT_FONTSIZE     = "TextFontSize";
        public const string KEYWORD_FONTSIZE  = "KeywordFontSize";
        public const string TITLE_FONTSIZE    = "TitleFontSize";

        /// <summary>
        /// Key names for the blockquote image file, the image and table alignment, and the
        /// page-number switch.
        /// </summary>
        public const string IMAGE_KEY         = "BlockquoteImageFile";
        public const string IMAGE_ALIGN       = "ImageAlign";
        public const string TABLE_ALIGN       = "TableAlign";
        public const string USE_PAGE_NUMBER   = "UsePageNumber";


        /// <summary>タグ名: blockquote</summary>
        public const string BLOCKQUOTE = "blockquote";
        /// <summary>タグ名: body</summary>
        public const string BODY = "body";
        /// <summary>タグ名: body_bold</summary>
        public const string BODY_BOLD = "body_bold";
        /// <summary>タグ名: body_italic</summary>
        public const string BODY_ITALIC = "body_italic";
        /// <summary>タグ名: h3</summary>
        public const string H3 = "h3";
        /// <summary>タグ名: h3_arial</summary>
        public const string H3_ARIAL = "h3_arial";
        /// <summary>タグ名: h4</summary>
        public const string H4 = "h4";
        /// <summary>タグ名: img</summary>
        public const string IMG = "img";
        /// <summary>タグ名: keyword</summary>
        public const string KEYWORD = "keyword";
        /// <summary>タグ名: pre</summary>
        public const string PRE = "pre";
        /// <summary>タグ名: table</summary>
        public const string TABLE = "table";
        /// <summary>タグ名: th</summary>
        public const string TH = "th";

        /// <summary>ＭＳ ゴシック の書き方 その１</summary>
        public const string GOTHIC  = "ＭＳ ゴシック";
        /// <summary>ＭＳ ゴシック の書き方 その２</summary>
        public const string GOTHIC2 = "ｍｓゴシック";
        /// <summary>ＭＳ ゴシック の書き方 その３</summary>
        public const string GOTHIC3 = "MS-Gothic";
        /// <summary>ＭＳ Ｐゴシック の書き方 その１</summary>
        public const string PGOTHIC = "ＭＳ Ｐゴシック";
        /// <summary>ＭＳ Ｐゴシック の書き方 その２</summary>
        public const string PGOTHIC2 = "ｍｓｐゴシック";
        /// <summary>ＭＳ Ｐゴシック の書き方 その３</summary>
        public const string PGOTHIC3 = "MS-PGothic";

        /// <summary>ＭＳ 明朝 の書き方 その１</summary>
        public const string MINCHO = "ＭＳ 明朝";
        /// <summary>ＭＳ 明朝 の書き方 その２</summary>
        public const string MINCHO2 = "ｍｓ明朝";
        /// <summary>ＭＳ 明朝 の書き方 その３</summary>
        public const string MINCHO3 = "MS-MINCHO";
        /// <summary>ＭＳ Ｐ明朝 の書き方 その１</summary>
        public const string PMINCHO = "ＭＳ Ｐ明朝";
        /// <summary>ＭＳ Ｐ明朝 の書き方 その２</summary>
        public const string PMINCHO2 = "ｍｓｐ明朝";
        /// <summary>ＭＳ Ｐ明朝 の書き方 その３</summary>
        public const string PMINCHO3 = "MS-PMINCHO";
        /// <summary>Arial の書き方</summary>
        public const string ARIAL = "arial";

        /// <summary>CSS: background-color</summary>
        public const string BACKGROUND_COLOR = "background-color";
        /// <summary>CSS: border-color</summary>
        public const string BORDER_COLOR = "border-color";
        /// <summary>CSS: border-style</summary>
        public const string BORDER_STYLE = "border-style";
        /// <summary>CSS: border-width</summary>
        public const string BORDER_WIDTH = "border-width";
        /// <summary>CSS: color</summary>
        public const string COLOR = "color";
        /// <summary>CSS: font</summary>
        public const string FONT = "font";
        /// <summary>CSS: font-family</summary>
        public const string FONT_FAMILY = "font-family";
        /// <summary>CSS: font-size</summary>
        public const string FONT_SIZE = "font-size";
        /// <summary>CSS: font-style</summary>
        public const string FONT_STYLE = "font-style";
        /// <summary>CSS: font-weight</summary>
        public const string FONT_WEIGHT = "font-weight";
        /// <summary>CSS: image</summary>
        public const string IMAGE = "image";
        /// <summary>CSS: margin-left</summary>
        public const string MARGIN_LEFT = "margin-left";
        /// <summary>CSS: text-align</summary>
        public const string TEXT_ALIGN = "text-align";

        /// <summary>ALIGN左寄せの値</summary>
        public const int ALIGN_LEFT = 0;
        /// <summary>ALIGNセンターの値</summary>
        public const int ALIGN_CENTER = 1;
        /// <summary>ALIGN右寄せの値</summary>
        public const int ALIGN_RIGHT = 2;
        /// <summary>BOXの値</summary>
        public const int BOX = Rectangle.BOX;
        /// <summary>NO_BORDERの値</summary>
        public const int NO_BORDER = 0;
        /// <summary>NONEの値</summary>
        public const string NONE = "none";
        /// <summary>SOLIDの値</summary>
        public const string SOLID = "solid";
        /// <summary>BOLDの値</summary>
        public const int BOLD       = iTextSharp.text.Font.BOLD;
        /// <summary>BOLDITALICの値</summary>
        public const int BOLDITALIC = iTextSharp.text.Font.BOLDITALIC;
        /// <summary>ITALICの値</summary>
        public const int ITALIC     = iTextSharp.text.Font.ITALIC;
        /// <summary>NORMALの値</summary>
        public const int NORMAL     = iTextSharp.text.Font.NORMAL;
        /// <summary>STRIKETHRUの値</summary>
        public const int STRIKETHRU = iTextSharp.text.Font.STRIKETHRU;
        /// <summary>UNDERLINEの値</summary>
        public const int UNDERLINE  = iTextSharp.text.Font.UNDERLINE;

        /// <summary>blockquoteのborder-styleのデフォルト値</summary>
        public const int DEF_BLOCKQUOTE_BORDER_STYLE = 0;
        /// <summary>blockquoteのborder-widthのデフォルト値</summary>
        public const float DEF_BLOCKQUOTE_BORDER_WIDTH = 0.1f;
        /// <summary>blockquoteのbackground-colorのデフォルト値</summary>
        public static iTextSharp.text.BaseColor DEF_BLOCKQUOTE_BACKGROUND_COLOR = iTextSharp.text.BaseColor.White;


        /// <summary>preのborder-styleのデフォルト値</summary>
        public const int DEF_PRE_BORDER_STYLE = 0;
        /// <summary>preのborder-widthのデフォルト値</summary>
        public const float DEF_PRE_BORDER_WIDTH = 0.1f;
        /// <summary>preのbackground-colorのデフォルト値</summary>
        public static iTextSharp.text.BaseColor DEF_PRE_BACKGROUND_COLOR = iTextSharp.text.BaseColor.White;
        /// <summary>preのmargin-leftのデフォルト値</summary>
        public const float DEF_PRE_MARGIN_LEFT = 0f;
        /// <summary>preのfont-familyのデフォルト値</summary>
        public const string DEF_PRE_FONT_FAMILY = MINCHO;
        /// <summary>preのfont-sizeのデフォルト値</summary>
        public const float DEF_PRE_FONT_SIZE = 8f;
        /// <summary>preのfont-styleのデフォルト値</summary>
        public const int DEF_PRE_FONT_STYLE = iTextSharp.text.Font.NORMAL;
        /// <summary>preのfont-weightのデフォルト値</summary>
        public const int DEF_PRE_FONT_WEIGHT = iTextSharp.text.Font.NORMAL;
        /// <summary>preのFontのデフォルト値</summary>
        public static iTextSharp.text.Font DEF_PRE_FONT =
              new iTextSharp.text.Font(
                  clsTxt2Pdf.FBaseFontMincho, DEF_PRE_FONT_SIZE, DEF_PRE_FONT_STYLE);

        /// <summary>tableのborder-styleのデフォルト値</summary>
        public const int DEF_TABLE_BORDER_STYLE = iTextSharp.text.Rectangle.BOX;
        /// <summary>tableのborder-widthのデフォルト値</summary>
        public const float DEF_TABLE_BORDER_WIDTH = 0.1f;
        /// <summary>tableのmargin-leftのデフォルト値</summary>
        public const float DEF_TABLE_MARGIN_LEFT = 0f;
        /// <summary>tableのAlignのデフォルト値</summary>
        public const int DEF_TABLE_ALIGN = ALIGN_LEFT;

        /// <summary>thのbackground-colorのデフォルト値</summary>
        public static iTextSharp.text.BaseColor DEF_TH_BACKGROUND_COLOR = new BaseColor(0xE7, 0xE7, 0xE7);
        /// <summary>thのalignのデフォルト値</summary>
        public const int DEF_TH_TEXT_ALIGN = ALIGN_LEFT;
        /// <summary>
        /// The img alignment default reuses the integer codes 0 = left, 1 = center and 2 = right,
        /// so here it is 0, the same default as table and th.
        /// </summary>
        public const int DEF_IMG_ALIGN = ALIGN_LEFT;

        /// <summary>タグimgの初期倍率: 64.5 %</summary>
        public const float IMG_SCALE_PERCENT = 64.5f; // %

        #endregion


        /// <summary>
        /// Joins a directory and a file name with a Windows backslash, adding one only when dirName
        /// does not already end with it. For example, "C:\Data" and "DocPdf3.ini" give
        /// "C:\Data\DocPdf3.ini", and "C:\Data\" gives the same result. A null dirName throws
        /// NullReferenceException on EndsWith.
        /// </summary>
        public static String GetCombinedFileName(String dirName, String fileName)
        {
            // Holds dirName, ending in exactly one added backslash when it lacked one. A name that
            // already ends in several backslashes keeps them all.
            String dir;

            // Only a backslash counts as a separator. "C:/Data/" therefore becomes "C:/Data/\"
            // before the file name is added, and an empty dirName gives "\" followed by the file
            // name, a path rooted at the current drive.
            if (dirName.EndsWith("\\"))
                dir = dirName;
            else
                dir = dirName + "\\";

            // The file name is appended as given, with no check for a leading separator or an
            // absolute path. In C#, concatenating a null fileName adds nothing, so the result is
            // just the directory with its trailing backslash.
            return dir + fileName;
        }
    }
}
