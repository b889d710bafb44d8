/*
 * Converts a plain-text file into a PDF with iTextSharp. The constructor reads page size and
 * margins from an INI file, creates the writer, loads fonts, keywords and footer settings, and
 * opens the document. ConvertFromFileToPdf reads the lines and passes them to
 * ConvertFromListToPdf. That method turns the first line into a title with a named destination,
 * then sorts each later line by its leading or trailing markers and sends it to a handler that
 * adds paragraphs, lists, tables, boxed notes or preformatted blocks. Handlers that use several
 * lines return the extra count so the main loop skips them. MakeOutline adds bookmarks that jump
 * to those destinations, and every handler shares FFontDic, FLineSpace and FStyle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using iTextSharp.text;
using iTextSharp.text.pdf;
using Color = iTextSharp.text.BaseColor;

namespace DocPdf3
{
    /// <summary>
    /// Txtファイルを PDFファイルに変換する。
    /// </summary>
    class clsTxt2Pdf
    {
        #region メンバ変数
        /// <summary>
        /// The document every handler adds to. It is opened at the end of the constructor and
        /// finished by Close.
        /// </summary>
        private Document FDocument;
        /// <summary>
        /// Writes FDocument to the output file. Its DirectContent is used for the horizontal rule
        /// and for the outline root.
        /// </summary>
        private PdfWriter FWriter;
        /// <summary>
        /// Set only when the INI enables UsePageNumber.
        /// </summary>
        private HeaderFooter footer;

        private string FIniFileName;
        /// <summary>
        /// Icon placed in front of each note. An empty string (the INI default) means no icon is
        /// drawn.
        /// </summary>
        private string FImageFileName;
        /// <summary>
        /// Folder that inline image tags are resolved against. It is recomputed on every
        /// ConvertFromListToPdf call.
        /// </summary>
        private string FImageFolderName;
        /// <summary>
        /// When non-empty, images are looked up under this file's directory plus html\images
        /// instead of beside the text file.
        /// </summary>
        private string FPdm3FileName = "";
        /// <summary>
        /// Extra points added to a font size to get line leading. With 0, the leading equals the
        /// font size.
        /// </summary>
        private float FLineSpace; // 行間
        /// <summary>
        /// Used only for an image that stands alone on its line. Inline images are always
        /// left-aligned.
        /// </summary>
        private int FImageAlign;  // 挿入画像
        private int FTableAlign;  // テーブルの横方向の配置（数値はHorizontalAlignの値）

        /// <summary>
        /// DoLineText treats any tag containing one of these substrings as an image reference. The
        /// match is case-sensitive, so ".PNG" is not recognised.
        /// </summary>
        private string[] FImageExtensions = { ".gif", ".jpg", ".jpeg", ".bmp", ".png" };

        /// <summary>
        /// Static, so every instance shares these fonts. Each construction reloads them in
        /// ReadFromIniFile.
        /// </summary>
        public static BaseFont FBaseFontMincho;
        public static BaseFont FBaseFontPMincho;
        public static BaseFont FBaseFontGothic;
        public static BaseFont FBaseFontPGothic;
        public static BaseFont FBaseFontArial;

        /// <summary>
        /// Keys are body, blockquote, pre, table, th, body_bold, body_italic, h3, h3_arial, h4 and
        /// keyword. Several keys point to the same Font object.
        /// </summary>
        public Dictionary<string, Font> FFontDic;

        /// <summary>
        /// Line buffer reused by ConvertFromFileToPdf and cleared on each call.
        /// </summary>
        private List<string> FTextList;
        /// <summary>
        /// Values (not key names) of the INI Keyword section. A line exactly equal to one of them
        /// is rendered as a keyword heading.
        /// </summary>
        private List<string> FKeywordList;

        /// <summary>
        /// Supplies the colours, border styles and widths for notes, pre blocks and tables.
        /// </summary>
        private clsStyleSheet FStyle;
        #endregion

        #region プロパティ
        /// <summary>
        /// Write-only. It must be set before ConvertFromListToPdf to change where images are looked
        /// up.
        /// </summary>
        public string Pdm3FileName
        {
            set { FPdm3FileName = value; }
        }
        #endregion

        #region 初期化メソッド
        /// <summary>
        /// Creates or overwrites the PDF file at once, so the file exists even if no conversion
        /// follows.
        /// </summary>
        public clsTxt2Pdf(string pdfFileName, string iniFileName, string cssFileName)
        {
            FIniFileName = iniFileName;
            FTextList = new List<string>();
            FStyle = new clsStyleSheet(cssFileName);

            Rectangle ps;
            float ml, mr, mt, mb;
            melnolin.clsIniFile ini = new melnolin.clsIniFile(FIniFileName);

            // Only "B5" is recognised. Any other value, such as "A5" or a misspelling, falls back
            // to A4.
            string s = ini.GetString("Pdf", "PageSize", "A4");
            switch (s)
            {
                case "B5":
                    ps = PageSize.B5;
                    break;
                default:
                    ps = PageSize.A4;
                    break;
            }

            // Margins are in points. The defaults are 80 on the left and 60 on the other sides,
            // passed to Document in left, right, top, bottom order.
            ml = ini.GetSingle("Pdf", "LeftMargin", 80.0f);
            mr = ini.GetSingle("Pdf", "RightMargin", 60.0f);
            mt = ini.GetSingle("Pdf", "TopMargin", 60.0f);
            mb = ini.GetSingle("Pdf", "BottomMargin", 60.0f);

            FDocument = new Document(ps, ml, mr, mt, mb);
            // FileMode.Create truncates an existing file of the same name.
            FWriter = PdfWriter.GetInstance(FDocument, new FileStream(pdfFileName, FileMode.Create));

            // Fonts have to be loaded here, because the footer set up in ReadFromIniFile needs
            // FFontDic. The document is opened after it, so page 1 has the footer too.
            ReadFromIniFile();
            FDocument.Open();
        }

        /// <summary>
        /// 新頁をスタートする
        /// </summary>
        public void NewPage()
        {
            FDocument.NewPage();
        }

        public void Close()
        {
            // Closing the document finishes the PDF. The IsOpen guard makes a second call do
            // nothing.
            if (FDocument.IsOpen()) FDocument.Close();
        }

        /// <summary>
        /// Walks the entries in order and compares each level with the previous entry's level.
        /// Level 0 is always a child of the root. The same level becomes a sibling under the
        /// previous entry's parent, and one level deeper becomes a child of the previous entry. A
        /// shallower level climbs up the parents. An entry more than one level deeper than the
        /// previous one matches no branch and gets no outline entry.
        /// </summary>
        public void MakeOutline(List<FILEDATA> list)
        {
            int prevLevel = 0;
            string title;
            FILEDATA dataRec;
            PdfAction action;
            PdfOutline ol = null;
            PdfOutline ol1 = null;

            // Used only for its RootOutline, the parent of level-0 entries.
            PdfContentByte cb = FWriter.DirectContent;

            // Outlineを表示する設定
            FWriter.ViewerPreferences = PdfWriter.PageModeUseOutlines;

            for (int i = 0; i < list.Count; i++)
            {
                dataRec = list[i];

                // pdf内のName付き位置へのリンク（Action）を作る
                title = Path.GetFileNameWithoutExtension(dataRec.PageFileName);
                // Jumps to the named destination that DoTitle set from the same file name without
                // extension. For example, "intro.htm" targets "intro".
                action = PdfAction.GotoLocalPage(title, false);

                if (dataRec.Level == 0)
                { // 章
                    ol = new PdfOutline(cb.RootOutline, action, new Paragraph(dataRec.PageTitle, FFontDic["body"]), false);
                }
                else if (dataRec.Level == prevLevel)
                {  // 前と同じ階層の場合
                    if (dataRec.Level == 0)
                    {
                        ol = new PdfOutline(cb.RootOutline, action, new Paragraph(dataRec.PageTitle, FFontDic["body"]), false);
                    }
                    else
                    {
                        ol = new PdfOutline(ol.Parent, action, new Paragraph(dataRec.PageTitle, FFontDic["body"]), false);
                    }

                }
                else if (dataRec.Level - 1 == prevLevel)
                {
                    ol = new PdfOutline(ol, action, new Paragraph(dataRec.PageTitle, FFontDic["body"]), false);
                }
                else if (dataRec.Level < prevLevel)
                { // 上の階層に戻る場合
                    // Outline levels are one above data levels, since root children are outline
                    // level 1. For example, after data level 2 (outline level 3), data level 1
                    // climbs from outline level 2 to level 1 and attaches there, giving outline
                    // level 2.
                    ol1 = ol.Parent;
                    while (ol1.Level > dataRec.Level)
                    {
                        ol1 = ol1.Parent;
                    }
                    if (ol1.Level == 0)
                    {
                        ol = new PdfOutline(cb.RootOutline, action, new Paragraph(dataRec.PageTitle, FFontDic["body"]), false);
                    }
                    else
                    {
                        ol = new PdfOutline(ol1, action, new Paragraph(dataRec.PageTitle, FFontDic["body"]), false);
                    }
                }
                prevLevel = dataRec.Level;
            }// for (int i;
        }

        #endregion

        #region Pdf作成用メソッド
        /// <summary>
        /// The list is changed in place: lines are right-trimmed and dotted lines removed. An empty
        /// list only shows a warning and adds nothing.
        /// </summary>
        public void ConvertFromListToPdf(List<string> list, string fileName)
        {
            if (list.Count < 1)
            {
                MessageBox.Show("指定のファイルにテキストデータがありません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            string s;
            // With Pdm3FileName set, images come from "<its dir>\html\images". Otherwise they come
            // from "<text file dir>\images". The folder is created if it does not exist.
            if (FPdm3FileName.Length > 0)
            {
                s = Path.GetDirectoryName(FPdm3FileName);
                FImageFolderName = PdfConversionDefaults.GetCombinedFileName(s, @"html\images");
            }
            else
            {
                s = Path.GetDirectoryName(fileName);
                FImageFolderName = PdfConversionDefaults.GetCombinedFileName(s, "images");
            }

            if (!Directory.Exists(FImageFolderName)) Directory.CreateDirectory(FImageFolderName);

            // For example, "C:\doc\intro.txt" becomes "intro", the destination name used by
            // outline entries and links.
            fileName = Path.GetFileNameWithoutExtension(fileName);
            DoTitle(list[0], fileName);

            // Trailing whitespace must go first so the '＠' suffix test and the blank-line test see
            // the real line ends.
            TrimAllLines(list);
            DeleteDottedLine(list);

            string ss,s2,a1;
            Match m;
            Phrase ph;

            // Starts at 1 because line 0 is always taken as the title. Handlers that consume
            // several lines return the count after the first, so the loop's i++ lands on the next
            // line.
            for (int i = 1; i < list.Count; i++)
            {
                a1 = list[i];
                // ss (leading whitespace removed) is used for prefix tests. a1 stays raw for tab
                // detection and plain text, so indentation is kept in the output.
                ss = a1.TrimStart();

                s2 = a1.Trim();
                // After TrimAllLines, a whitespace-only line is empty here and becomes a blank
                // spacer line.
                if (s2.Length < 1)
                {
                    DoReturnMark();
                }
                else if (CheckKeywordList(s2))
                { // キーワードの定義
                    DoKeyword(s2);
                }
                else if (s2.EndsWith("＠"))
                { // キーワードの定義
                    // TrimEnd removes every trailing '＠'. For example, "設定＠＠" becomes the heading
                    // "設定".
                    s = s2.TrimEnd('＠');
                    DoKeyword(s);
                }
                else if (ss.StartsWith("注："))
                { // blockquoteの処理
                    // TrimStart removes any leading run of '注' and '：', not just one prefix. For
                    // example, "注：注意" becomes "意".
                    s = ss.TrimStart('注', '：');
                    DoBlockquote(s);
                }
                else if (ss.StartsWith("・"))
                { // 順序なしリスト
                    i += DoUnorderList(list, i);
                }
                else
                {
                    // Only "1. " starts an item. DoOrderList uses the same pattern.
                    m = Regex.Match(ss, @"^[0-9]+\. ");
                    if (m.Success)
                    { // 順序リスト
                        i += DoOrderList(list, i);
                    }
                    else if (ss.StartsWith("====="))
                    { // 水平線
                        DoHorizontalLine();
                    }
                    else if (ss.StartsWith("<pre"))
                    { // 文章中のクラス指定の処理
                        i += DoPre(list, i);
                    }
                    else if (a1.IndexOf('\t') >= 0)
                    {
                        i += DoTable(list, i);

                    }
                    else
                    {
                        // Lines with no marker go through inline markup handling. The added
                        // Newline ends the line.
                        ph = DoLineText(a1);
                        ph.Add(Chunk.Newline);
                        FDocument.Add(ph);
                    }
                }
            }
        }

        /// <summary>
        /// メインの変換処理
        /// </summary>
        /// <param name="textFileName"></param>
        public void ConvertFromFileToPdf(string textFileName)
        {
            FTextList.Clear();

            // Encodingを調べてテキストファイルを読み込む（判定できない場合はシステムの既定）
            Encoding encoding = melnolin.TextEncoding.GetEncodingFromFile(textFileName) ?? Encoding.Default;
            StreamReader sr = new StreamReader(textFileName, encoding);
            // Reads to the end of the stream. The whole file is held in memory before conversion
            // starts.
            while (sr.Peek() > -1)
            {
                FTextList.Add(sr.ReadLine());
            }
            sr.Close();

            ConvertFromListToPdf(FTextList, textFileName);
        }
        #endregion

        #region 小メソッド
        /// <summary>
        /// Uses a case-sensitive culture comparison and returns on the first match. An empty
        /// keyword list always gives false.
        /// </summary>
        private bool CheckKeywordList(string s)
        {
            for (int i = 0; i < FKeywordList.Count; i++)
            {
                if (String.Compare(s, FKeywordList[i], false) == 0)
                {
                    // 一つでも見つかればTrueを返す
                    return true;
                }
            }
            return false;
        }

        private void DeleteDottedLine(List<string> list)
        {
            string s;
            // Iterates backwards so RemoveAt does not shift lines that have not been checked yet.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                s = list[i];
                // Any line whose first five characters are hyphens is dropped, including
                // "-----end". Indented hyphen lines stay, because leading whitespace is not
                // trimmed.
                if (s.Length >= 5 && s.Substring(0, 5) == "-----")
                {
                    list.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Draws a note as a one-cell table, with an optional icon in front of the text.
        /// </summary>
        private void DoBlockquote(string s)
        {
            PdfPTable table = new PdfPTable(1);
            table.WidthPercentage = 94;
            // Centring the 94% table gives the note an inset on both sides.
            table.HorizontalAlignment = PdfConversionDefaults.ALIGN_CENTER;

            Phrase ph = new Phrase();
            ph.Font = FFontDic["blockquote"];

            if (FImageFileName.Length > 0)
            {
                // The icon is loaded from the INI path on every note.
                Image img = Image.GetInstance(FImageFileName);
                // The note icon is scaled by the same factor as inline images.
                img.ScalePercent(PdfConversionDefaults.IMG_SCALE_PERCENT);
                Chunk ck = new Chunk(img, 0, 0, false);
                ph.Add(ck);
                ph.Add(new Chunk(" ", FFontDic["blockquote"]));
            }
            // Inline markup in the note text is handled here, so bold, links and images work
            // inside notes.
            ph.Add(DoLineText(s));

            PdfPCell cell = new PdfPCell(ph);
            cell.BackgroundColor = FStyle.GetBlockquoteBackgroundColor();
            cell.Border = FStyle.GetBlockquoteBorderStyle();
            cell.BorderWidth = FStyle.GetBlockquoteBorderWidth();

            table.AddCell(cell);
            FDocument.Add(table);
        }

        private void DoHorizontalLine()
        {
            PdfContentByte cb = FWriter.DirectContent;
            // Passing true makes the writer end the current line first, so the rule sits below the
            // text already added.
            float y = FWriter.GetVerticalPosition(true);

            cb.SetLineWidth(0.5f);
            // The line is drawn straight onto the page across the text area between the margins,
            // and it takes no space in the text flow.
            cb.MoveTo(FDocument.Left, y);
            cb.LineTo(FDocument.Right, y);
            cb.Stroke();
        }

        private void DoKeyword(string s)
        {
            Paragraph p = new Paragraph(s, FFontDic["keyword"]);
            // For example, a 10-point keyword font with LineSpace 0 gives 10-point leading.
            // Spacing of 10 before and 4 after sets the heading apart.
            p.Leading = FFontDic["keyword"].Size + FLineSpace;
            p.SpacingBefore = 10;
            p.SpacingAfter = 4;
            FDocument.Add(p);
        }

        /// <summary>
        /// 行テキストの処理
        /// 注意：ここに来るのは必ず１行です。
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private Phrase DoLineText(string text)
        {
            string s;
            int index = 0;
            List<string> ss = new List<string>();

            // Only tags made of spaces, =, ., ", #, /, digits and ASCII letters count as tags.
            // Text such as "<日本>" stays plain text.
            Regex reg = new Regex("<[ =.\"#/0-9a-zA-Z]+>");
            MatchCollection matches = reg.Matches(text);
            int i;
            // Splits the line into alternating plain runs and tags. For example, "A<b>B</b>C"
            // gives ["A","<b>","B","</b>","C"]. Every piece is non-empty, and an empty line gives
            // an empty Phrase.
            for (i = 0; i < matches.Count; i++)
            {
                if (matches[i].Index > index)
                {
                    s = text.Substring(index, matches[i].Index - index);
                    ss.Add(s);
                    ss.Add(matches[i].Value);
                }
                else
                {
                    ss.Add(matches[i].Value);
                }
                index = matches[i].Index + matches[i].Value.Length;
            }

            if (index < text.Length)
            {
                s = text.Substring(index, text.Length - index);
                ss.Add(s);
            }

            bool writeTextDone;
            Chunk ck = null;
            Phrase ph = new Phrase();
            // Body leading is the body size plus FLineSpace, the same rule used by the list
            // handlers.
            ph.Leading = FFontDic["body"].Size + FLineSpace;

            Font ft;
            for (int m = 0; m < ss.Count; m++)
            {
                writeTextDone = false;
                s = ss[m];

                // Unrecognised tags such as "<u>" or a stray "</b>" fall through and are printed
                // literally in the body font.
                if (s[0] == '<')
                {
                    if (s == "<b>")
                    {
                        // Takes the next piece as the styled text and then skips the piece after
                        // it, taken to be the closing tag. In the example above, "B" is bold,
                        // "</b>" is skipped and "C" follows. A tag must be followed by two more
                        // pieces.
                        ph.Add(new Chunk(ss[++m], FFontDic["body_bold"]));
                        writeTextDone = true;
                        m++;
                    }
                    else if (s == "<i>")
                    {
                        ph.Add(new Chunk(ss[++m], FFontDic["body_italic"]));
                        writeTextDone = true;
                        m++;
                    }
                    else if (s == "<br>")
                    {
                        ph.Add(Chunk.Newline);
                        writeTextDone = true;
                    }
                    if (s.Length > 7 && s.Substring(0, 7) == "<a href")
                    {
                        // Links are blue Mincho at body size, whatever the body font name.
                        ft = new iTextSharp.text.Font(FBaseFontMincho, FFontDic["body"].Size, Font.NORMAL, Color.Blue);
                        ck = new Chunk(ss[++m], ft);
                        // Jumps to the destination that DoTitle set for the target file. See
                        // GetLocalGotoName.
                        ck.SetLocalGoto(GetLocalGotoName(s));
                        ph.Add(ck);
                        writeTextDone = true;
                        m++;
                    }
                    if (s.Length > 5 && s.Substring(0, 6) == "<font ")
                    {
                        Color color = GetColorFromFontTag(s);
                        ft = new iTextSharp.text.Font(FBaseFontMincho, FFontDic["body"].Size, Font.NORMAL, color);
                        ph.Add(new Chunk(ss[++m], ft));
                        writeTextDone = true;
                        m++;
                    }

                    for (int i1 = 0; i1 < FImageExtensions.Length; i1++)
                    {
                        if (s.IndexOf(FImageExtensions[i1]) >= 0)
                        {
                            s = GetImageFileName(s);
                            // A missing file shows a message and leaves writeTextDone false, so
                            // the original tag text is printed in its place.
                            if (!File.Exists(s))
                            {
                                MessageBox.Show(Path.GetFileName(s) + " がありません。", "画像ファイル", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            else
                            {
                                Image img = Image.GetInstance(s);
                                img.ScalePercent(PdfConversionDefaults.IMG_SCALE_PERCENT);
                                // Scales the image to fit the text width and keeps its aspect
                                // ratio. For example, with a text width of 455, a 600x300 image
                                // becomes 455x227.5.
                                if (img.ScaledWidth > FDocument.Right - FDocument.Left)
                                {
                                    float anw = FDocument.Right - FDocument.Left;
                                    float orw = img.ScaledWidth;
                                    float orh = img.ScaledHeight;
                                    img.ScaleAbsoluteWidth(anw);
                                    img.ScaleAbsoluteHeight(anw * orh / orw);
                                }
                                // An image that is the whole line goes straight into the document
                                // as a block with the configured alignment and 10-point spacing.
                                // The Phrase returned is then empty.
                                if (m == 0 && ss.Count == 1)
                                {
                                    img.Alignment = FImageAlign;
                                    img.SpacingBefore = 10;
                                    img.SpacingAfter = 10;
                                    FDocument.Add(img);
                                    writeTextDone = true;
                                }
                                else
                                {
                                    img.Alignment = PdfConversionDefaults.ALIGN_LEFT;
                                    // Otherwise the image becomes an inline chunk followed by a
                                    // space.
                                    ck = new Chunk(img, 0, 0, false);
                                    ph.Add(ck);
                                    ph.Add(new Chunk(" ", FFontDic["body"]));
                                    writeTextDone = true;
                                }
                            }
                        }
                    }
                }
                // Plain runs, and tags nothing handled, are written in the body font.
                if (!writeTextDone) ph.Add(new Chunk(ss[m], FFontDic["body"]));
            }

            return ph;
        }

        /// <summary>
        /// 順序ありリストの処理
        /// </summary>
        /// <returns>処理した行数を返す</returns>
        private int DoOrderList(List<string> list, int index)
        {
            string s;
            iTextSharp.text.List ls = new iTextSharp.text.List(true, 10);
            ls.IndentationLeft = 10;

            for (int i = index; i < list.Count; i++)
            {
                s = list[i].TrimStart();
                Match m = Regex.Match(s, @"^[0-9]+\. ");
                if (!m.Success)
                {
                    break;
                }
                else
                {
                    // Removes the matched number prefix, including its trailing space.
                    s = s.Substring(m.Length, s.Length - m.Length);
                    iTextSharp.text.ListItem li = new iTextSharp.text.ListItem(s, FFontDic["body"]);
                    li.Leading = FFontDic["body"].Size + FLineSpace;
                    ls.Add(li);
                }
            }

            // An empty item is added after the real items, so Size is the item count plus one.
            ls.Add(new iTextSharp.text.ListItem(""));
            FDocument.Add(ls);
            // Returns the lines after the first one. The caller's i++ moves past that one.
            return ls.Size - 2;
        }

        /// <summary>
        /// class指定の文章の処理
        /// </summary>
        /// <param name="list"></param>
        /// <param name="index"></param>
        private int DoPre(List<string> list, int index)
        {
            string s;
            string stag = "pre";  // 模範コード用
            int lineCount = 0;
            float leftMargin, w2p;

            s = list[index];
            Match m = Regex.Match(s, "class[ =\"]+([- _0-9a-zA-Z]+)[ \"]+");
            if (m.Success)
            {
                stag = "pre." + m.Groups[1].Value;
            }

            PdfPTable table = new PdfPTable(1);
            // With SplitLate false, a long block starts on the current page and breaks across
            // pages instead of moving whole to the next page first.
            table.SplitLate = false;

            leftMargin = FStyle.GetPreMarginLeft(stag);

            if (leftMargin < 1)
            {
                table.WidthPercentage = 100;
                table.HorizontalAlignment = PdfConversionDefaults.ALIGN_LEFT;
            }
            else
            {
                // Narrows the table by the style's left margin as a percentage of the text width.
                // For example, a text width of 455 with a margin of 45.5 gives 90%, centred.
                w2p = (FDocument.Right - FDocument.Left - leftMargin) * 100 / (FDocument.Right - FDocument.Left);
                table.WidthPercentage = w2p;
                table.HorizontalAlignment = PdfConversionDefaults.ALIGN_CENTER;
            }

            Phrase ph = new Phrase();
            ph.Leading = FFontDic["pre"].Size + FLineSpace; // 行間
            ph.Font = FFontDic["pre"];
            // Lines are passed raw, so indentation is kept and inline markup still applies.
            // Without a closing line, the block runs to the end of the list.
            for (int i = index + 1; i < list.Count; i++)
            {
                s = list[i].TrimStart();
                if (s.StartsWith("</pre"))
                {
                    // The closing line is counted so the caller skips it. An opening line, two
                    // content lines and a closing line give 3.
                    lineCount++;
                    break;
                }
                ph.Add(DoLineText(list[i]));
                ph.Add(Chunk.Newline);
                lineCount++;
            }

            PdfPCell cell = new PdfPCell(ph);
            cell.BackgroundColor = FStyle.GetPreBackgroundColor(stag);
            cell.Border = FStyle.GetPreBorderStyle(stag);
            cell.BorderWidth = FStyle.GetPreBorderWidth(stag);
            table.AddCell(cell);

            FDocument.Add(table);
            return lineCount;
        }

        /// <summary>
        /// 空行の処理
        /// </summary>
        private void DoReturnMark()
        {
            // Leading equals the body size with no FLineSpace, so a blank line can be shorter than
            // a text line.
            float lh = FFontDic["body"].Size;
            Phrase ph = new Phrase(lh);
            ph.Font = FFontDic["body"];
            ph.Add(new Chunk(" ", ph.Font));
            ph.Add(Chunk.Newline);
            FDocument.Add(ph);
        }

        /// <summary>
        /// タブで区切ったテキストを行単位にして表として処理する
        /// </summary>
        /// <param name="list"></param>
        /// <param name="index"></param>
        private int DoTable(List<String> list, int index)
        {
            List<string> rows = new List<string>();
            int i;
            for (i = index; i < list.Count; i++)
            {
                if (list[i].IndexOf('\t') < 0) break;
                // Runs of tabs collapse to one, so doubled tabs never produce an empty column.
                rows.Add(Regex.Replace(list[i], "\t+", "\t"));
            }

            // 列数を調べて　配列を確保する（列数は一番多い行に合わせ、少ない行は空のセルで埋める）
            string s;
            string[] ss;
            int ccount = 0;
            foreach (string row in rows) ccount = Math.Max(ccount, row.Split('\t').Length);
            // Pads short rows with trailing tabs up to the widest row. For example, "a\tb\tc" and
            // "d\te" give 3 columns, and the second row splits to "d", "e", "".
            for (int n = 0; n < rows.Count; n++) rows[n] += new string('\t', ccount - rows[n].Split('\t').Length);
            float[] reqWidths = new float[ccount];
            float[] maxWidths = new float[ccount];

            // 列幅を調べる
            for (int n = 0; n < rows.Count; n++)
            {
                s = rows[n];
                ss = s.Split('\t');
                for (int j = 0; j < ss.Length; j++)
                {
                    // Only a <br> after position 0 is measured per segment. Any other text,
                    // including tags, is measured whole in the table font.
                    if (ss[j].IndexOf("<br>") > 0)
                    { // 改行がある場合は長さが一番長い改行文のを取る
                        float w1 = 0;
                        float w0 = 0;

                        string tx1 = ss[j].Replace("<br>", "\t");
                        string[] ss2 = tx1.Split('\t');

                        for (int k = 0; k < ss2.Length; k++)
                        {
                            w1 = FFontDic["table"].BaseFont.GetWidthPoint(ss2[k], FFontDic["table"].Size);
                            if (w1 < w0)
                            {
                                w1 = w0;
                            }
                            else
                            {
                                w0 = w1;
                            }
                        }
                        reqWidths[j] = w1;
                    }
                    else
                    {
                        reqWidths[j] = FFontDic["table"].BaseFont.GetWidthPoint(ss[j], FFontDic["table"].Size);
                    }
                    // Keeps the widest value seen so far for each column. After the last row,
                    // reqWidths holds each column's widest cell.
                    if (reqWidths[j] < maxWidths[j])
                    {
                        reqWidths[j] = maxWidths[j];
                    }
                    else
                    {
                        maxWidths[j] = reqWidths[j];
                    }
                }
            }

            // 列幅を補正する
            float tw = 0;
            for (int j = 0; j < reqWidths.Length; j++)
            {
                // Narrow columns get a minimum width and wider ones get padding. For example,
                // widths of 15, 35 and 100 become 30, 50 and 110, a total of 190.
                if (reqWidths[j] < 20)
                {
                    reqWidths[j] = 30;
                }
                else if (reqWidths[j] < 40)
                {
                    reqWidths[j] = 50;
                }
                else
                {
                    reqWidths[j] += 10;
                }
            }
            for (int j = 0; j < reqWidths.Length; j++)
            {
                tw = tw + reqWidths[j];
            }

            // Pdfのテーブルの初期化
            PdfPTable table = new PdfPTable(reqWidths);
            table.SplitLate = false;

            // PDFテーブルの幅を決定する
            float doclen = FDocument.Right - FDocument.Left;
            // Natural width as a share of the text width, clamped to 50–100%. For example, 190
            // over 455 gives about 41.8, raised to 50.
            float ww = tw / doclen * 100;
            if (ww > 100)
            {
                ww = 100;
            }
            else if (ww < 50)
            {
                ww = 50;
            }
            table.WidthPercentage = ww;
            table.HorizontalAlignment = FTableAlign;

            int k1 = 0;
            // A first row starting with '＠' becomes the header row. Its cells use plain text with
            // no markup, the th background and the styled alignment.
            if (rows[0].StartsWith("＠"))
            {
                k1 = 1;
                string s2 = rows[0].TrimStart('＠');

                string[] ss3 = s2.Split('\t');
                foreach (string thText in ss3)
                {
                    PdfPCell tc1 = new PdfPCell(new Phrase(thText, FFontDic["table"]));
                    tc1.Border = FStyle.GetTableBorderStyle();
                    tc1.BorderWidth = FStyle.GetTableBorderWidth();
                    tc1.BackgroundColor = FStyle.GetThBackgroundColor();
                    tc1.PaddingBottom = 4;
                    tc1.PaddingLeft = 4;
                    tc1.PaddingRight = 4;
                    tc1.PaddingTop = 2;
                    tc1.HorizontalAlignment = FStyle.GetThTextAlign();
                    table.AddCell(tc1);
                }
            }

            for (int n = k1; n < rows.Count; n++)
            {
                s = rows[n];
                ss = s.Split('\t');
                for (int j = 0; j < ss.Length; j++)
                {
                    // Body cells go through DoLineText, so markup and images work in cells. An
                    // empty padded cell gives an empty phrase.
                    PdfPCell cell = new PdfPCell(DoLineText(ss[j]));
                    cell.Border = FStyle.GetTableBorderStyle();
                    cell.BorderWidth = FStyle.GetTableBorderWidth();
                    cell.PaddingBottom = 4;
                    cell.PaddingLeft = 4;
                    cell.PaddingRight = 4;
                    cell.PaddingTop = 2;
                    table.AddCell(cell);
                }
            }

            FDocument.Add(table);
            // Adds a blank line so following text does not touch the table.
            FDocument.Add(Chunk.Newline);
            // Returns the lines after the first one. The caller's i++ moves past that one.
            return rows.Count - 1;
        }

        private void DoTitle(string s, string fileName)
        {
            bool arialMode = true;
            Font ft;

            // Any character above code 126, such as kana or kanji, selects the configured title
            // font. A pure-ASCII title like "Chapter 1" uses bold Arial.
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] > 126)
                {
                    arialMode = false;
                    break;
                }
            }
            if (arialMode)
            {
                ft = FFontDic["h3_arial"];
            }
            else
            {
                ft = FFontDic["h3"];
            }
            // 追加するテキスト、フォントを指定
            Chunk ck = new Chunk(s, ft);

            // ジャンプ位置を設定
            ck.SetLocalDestination(fileName);

            Paragraph p = new Paragraph(ck);
            p.Leading = ft.Size + FLineSpace;
            FDocument.Add(p);
        }

        /// <summary>
        /// ・で始まる順序の無いリストの処理
        /// </summary>
        /// <returns>返り値は処理した行数</returns>
        private int DoUnorderList(List<string> list, int index)
        {
            string s;

            // An unnumbered list with '・' as its bullet symbol.
            iTextSharp.text.List ls = new iTextSharp.text.List(false, false, 10);
            ls.IndentationLeft = 10;
            ls.Symbol = new Chunk("・", FFontDic["body"]);

            for (int i = index; i < list.Count; i++)
            {
                s = list[i].TrimStart();
                if (!s.StartsWith("・")) break;

                // Removes every leading '・', so "・・a" becomes "a".
                s = s.TrimStart('・');
                iTextSharp.text.ListItem li = new iTextSharp.text.ListItem(s, FFontDic["body"]);
                li.Leading = FFontDic["body"].Size + FLineSpace;
                ls.Add(li);
            }

            ls.Add(new iTextSharp.text.ListItem(""));
            FDocument.Add(ls);
            // Returns the lines after the first one. The caller's i++ moves past that one.
            return ls.Size - 2;
        }

        private Color GetColorFromFontTag(string s)
        {
            string cs = "";
            // Captures the colour value after "color". For example, color="#FF0000" gives
            // "#FF0000", which FromHtml turns into red.
            Match m = Regex.Match(s, "color[ =\"]*([#0-9a-zA-Z]+)[\"]*");
            if (m.Success)
            {
                cs = m.Groups[1].Value;
            }
            System.Drawing.Color sc1 = System.Drawing.Color.Black;
            try
            {
                // FromHtml accepts hex codes and named colours. An unparsable value ends in the
                // catch, which returns black.
                sc1 = System.Drawing.ColorTranslator.FromHtml(cs);
            }
            catch
            {
                // 失敗した場合は　黒を返す
                return Color.Black;
            }

            // The ARGB value carries over, alpha included.
            return new Color(sc1.ToArgb());
        }

        /// <summary>
        /// ディレクトリ名、ファイル名から　フルファイル名を取得する
        /// </summary>
        /// <param name="dirName">/ も \ もある場合がある</param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string GetCombinedFileName(string dirName, string fileName)
        {
            string s;
            if (dirName.EndsWith(@"\"))
            {
                s = dirName;
            }
            else
            {
                s = dirName + @"\";
            }
            return s + fileName;
        }

        /// <summary>
        /// フォントを取得する
        /// フォント名に応じたBaseFontからフォントをつくる
        /// </summary>
        /// <param name="fontName"></param>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        private Font GetFont(string fontName, float fontSize, int style)
        {
            BaseFont bf;

            switch (fontName)
            {
                case "ＭＳ Ｐ明朝":
                    bf = FBaseFontPMincho;
                    break;
                case "ＭＳ ゴシック":
                    bf = FBaseFontGothic;
                    break;
                case "ＭＳ Ｐゴシック":
                    bf = FBaseFontPGothic;
                    break;
                default:
                    bf = FBaseFontMincho;
                    break;
            }
            return new Font(bf, fontSize, style);
        }

        private string GetImageFileName(string text)
        {
            // All spaces are removed first, including spaces inside the file name, so `<img
            // src="a.png">` becomes `<imgsrc="a.png">`, whose prefix is 9 characters.
            text = text.Replace(" ", "");
            // The last two characters ("> ) are dropped. For `<imgsrc="a.png">`, the length is 16,
            // k is 5 and the slice is "a.png". Any other tag shape gives a different slice.
            int k = text.Length - 11;
            string s = text.Substring(9, k); // 9は <img src="  の文字数 
            s = PdfConversionDefaults.GetCombinedFileName(FImageFolderName, s);
            return s;
        }

        private string GetLocalGotoName(string s)
        {
            // Strips ".htm" or ".html" so the link target matches the destination name set by
            // DoTitle, which is the file name without its extension.
            s = Regex.Replace(s, @"\.html?", "");
            // For example, `<a href="intro.html">` gives "intro". With no match, the name is
            // empty.
            Match m = Regex.Match(s, "href[ =\"]*([-_0-9a-zA-Z]+)[\"]*");
            s = m.Groups[1].Value;
            return s;
        }

        private void ReadFromIniFile()
        {
            // The fonts are static and built on each construction. Font files are taken from the
            // system fonts folder, and CreateFont fails if a file is missing.
            string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            // The ",0" and ",1" suffixes pick a face inside the .ttc collection file.
            FBaseFontMincho = BaseFont.CreateFont(Path.Combine(fonts, "msmincho.ttc,0"), BaseFont.IDENTITY_H, false);
            FBaseFontPMincho = BaseFont.CreateFont(Path.Combine(fonts, "msmincho.ttc,1"), BaseFont.IDENTITY_H, false);
            FBaseFontGothic = BaseFont.CreateFont(Path.Combine(fonts, "msgothic.ttc,0"), BaseFont.IDENTITY_H, false);
            FBaseFontPGothic = BaseFont.CreateFont(Path.Combine(fonts, "msgothic.ttc,1"), BaseFont.IDENTITY_H, false);
            FBaseFontArial = BaseFont.CreateFont(Path.Combine(fonts, "arialbd.ttf"), BaseFont.IDENTITY_H, false);

            melnolin.clsIniFile ini = new melnolin.clsIniFile(FIniFileName);
            FFontDic = new Dictionary<string, iTextSharp.text.Font>();
            Font ft;

            // These body settings also feed the blockquote, pre, table and th keys, because they
            // share one Font object.
            string fontName = ini.GetString("Customize", "BodyFontName", "ＭＳ 明朝");
            float fontSize = ini.GetSingle("Customize", "BodyFontSize", 8.0f);
            ft = GetFont(fontName, fontSize, Font.NORMAL);
            FFontDic.Add("body", ft);
            FFontDic.Add("blockquote", ft);
            FFontDic.Add("pre", ft);
            FFontDic.Add("table", ft);
            FFontDic.Add("th", ft);

            ft = GetFont(fontName, fontSize, Font.BOLD);
            FFontDic.Add("body_bold", ft);
            ft = GetFont(fontName, fontSize, Font.ITALIC);
            FFontDic.Add("body_italic", ft);

            fontName = ini.GetString("Customize", "TitleFontName", "ＭＳ Ｐゴシック");
            fontSize = ini.GetSingle("Customize", "TitleFontSize", 12.0f);
            ft = GetFont(fontName, fontSize, Font.NORMAL);
            FFontDic.Add("h3", ft);
            // Uses the bold Arial file at the title size whatever TitleFontName says, and only for
            // ASCII titles.
            FFontDic.Add("h3_arial", new Font(FBaseFontArial, fontSize, Font.NORMAL));

            fontName = ini.GetString("Customize", "KeywordFontName", "ＭＳ Ｐゴシック");
            fontSize = ini.GetSingle("Customize", "KeywordFontSize", 10.0f);
            ft = GetFont(fontName, fontSize, Font.NORMAL);
            FFontDic.Add("h4", ft);
            FFontDic.Add("keyword", ft);

            FLineSpace = ini.GetSingle("Customize", "LineSpace", 0.0f);

            FKeywordList = new List<string>();
            // Each key's value, not its name, becomes a keyword.
            string[] ss = ini.GetKeyNames("Keyword");
            for (int i = 0; i < ss.Length; i++)
            {
                FKeywordList.Add(ini.GetString("Keyword", ss[i], ""));
            }

            FImageFileName = ini.GetString("Customize", "BlockquoteImageFile", "");
            // Alignments are read as raw integers and applied without checks.
            FImageAlign = ini.GetInt32("Customize", "ImageAlign", PdfConversionDefaults.DEF_IMG_ALIGN);
            FTableAlign = ini.GetInt32("Customize", "TableAlign", PdfConversionDefaults.DEF_TABLE_ALIGN);

            if (ini.GetBoolean("Customize", "UsePageNumber", false))
            {
                Phrase ph = new Phrase("- ", FFontDic["body"]);
                ph.Leading = FFontDic["body"].Size + FLineSpace;
                // The true flag numbers pages, so the footer reads "- n -", centred, with no
                // border, from page 1. It must be set before FDocument.Open, as the constructor
                // does.
                footer = new HeaderFooter(ph, true);
                ph = new Phrase(" -", FFontDic["body"]);
                footer.After = ph;
                footer.SetAlignment("Center");

                footer.Border = Rectangle.NO_BORDER;
                footer.PageNumber = 1;
                FDocument.Footer = footer;
            }
            

        }

        /// <summary>
        /// Trims only the end of each line in place. Leading whitespace is kept, because prefix
        /// tests use TrimStart and plain text keeps its indentation.
        /// </summary>
        private void TrimAllLines(List<string> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = list[i].TrimEnd();
            }
        }
        #endregion
    }
}
