/*
 * Loads a CSS file into a flat list of selector, property and value entries and answers PDF
 * styling questions from it. The constructor reads the file through GetStyleSheetDataFromCSSFile,
 * which joins its lines and strips spaces, quotes and case. GetStyleData then pairs each selector
 * with its brace block and fills FStyleList. Each public getter starts from a
 * PdfConversionDefaults value and scans the whole list, so the last matching entry wins, as in
 * CSS. Lengths go through Markup.ParseLength, colours through ColorTranslator, and fonts are built
 * from base fonts held in static fields of clsTxt2Pdf.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using Color = iTextSharp.text.BaseColor;
using iTextSharp.text.xml;


namespace DocPdf3
{
	/// <summary>
	/// スタイルシートと取得したスタイル情報クラス
	/// </summary>
  internal class clsStyleSheet
	{
    //スタイルリストパブリックプロパティ
    public List<StyleData> StyleList
    {
      // Returns the live list rather than a copy, so a caller that adds or removes entries changes
      // what every getter sees.
      get { return FStyleList; }
    }

    private List<StyleData> FStyleList = new List<StyleData>(); 

    //----------
    //コンストラクタ
    //----------
    public clsStyleSheet(string cssFileName)
	  {
      // If the file is missing the list stays empty and every getter returns its
      // PdfConversionDefaults value.
      FStyleList = new List<StyleData>();
      //スタイルシートファイル名にスタイルシートファイル名をセットし、スタイルリストを取得
      //存在しない場合は何もしません
      if (File.Exists(cssFileName))
      {
        // The method returns FStyleList itself, so its return value is not needed here.
        GetStyleList(cssFileName);
      }
	  }

    //----------------
    //以下，パブリックメソッド
    //----------------
    //----------------------------------------------
    // blockquoteのスタイルシートからBGColorを取得
    //----------------------------------------------
    public Color GetBlockquoteBackgroundColor()
    {
      StyleData item;
      // The loop does not stop at a match, so a later rule overrides an earlier one. With
      // blockquote{background-color:#eee} followed by blockquote{background-color:#ccc}, the
      // colour is built from #ccc.
      Color color = PdfConversionDefaults.DEF_BLOCKQUOTE_BACKGROUND_COLOR;
      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        // Tag holds the whole selector text, so only a bare blockquote selector matches. A rule
        // for div blockquote is stored as divblockquote once spaces are removed, and it is not
        // seen here.
        if (item.Tag == "blockquote" && item.Property == "background-color")
        {
          color = GetColorFromString(item.Value);
        }
      }
      return color;
    }

    //----------------------------------------------
    // blockquoteのスタイルシートからBorderStyleを取得
    //----------------------------------------------
    public int GetBlockquoteBorderStyle()
    {
      StyleData item;
      int style = PdfConversionDefaults.DEF_BLOCKQUOTE_BORDER_STYLE;
      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == "blockquote" && item.Property == "border-style")
        {
          if (item.Value == "none")
          {
            style = PdfConversionDefaults.NO_BORDER;
          }
          else
          {
            // BOX turns on all four sides of the border; any value other than "none" gives this.
            style = PdfConversionDefaults.BOX;
          }
        }
      }
      return style;
    }

    //----------------------------------------------
    // blockquoteのスタイルシートからBorderWidth取得
    //----------------------------------------------
    public float GetBlockquoteBorderWidth()
    {
      StyleData item;
      float width = PdfConversionDefaults.DEF_BLOCKQUOTE_BORDER_WIDTH;
      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == "blockquote" && item.Property == "border-width")
        {
          width = GetTextSharpSize(item.Value);
        }
      }
      return width;
    }

    //----------------------------------------------
    // 指定Classのスタイルシートからbackground取得
    //----------------------------------------------
    public Color GetPreBackgroundColor(string name)
    {
      StyleData item;
      Color color = PdfConversionDefaults.DEF_PRE_BACKGROUND_COLOR;
      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        // The name must match the stored selector exactly, in lower case and with no spaces. A
        // rule written as Pre.Code { is stored under pre.code, so the caller passes pre.code.
        if (item.Tag == name && item.Property == "background-color")
        {
          color = GetColorFromString(item.Value);
        }
      }
      return color;
    }

    //----------------------------------------------
    // 指定ClassのスタイルシートからborderStyle取得
    //----------------------------------------------
    public int GetPreBorderStyle(string name)
    {
      StyleData item;
      int style = PdfConversionDefaults.DEF_PRE_BORDER_STYLE;
      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == name && item.Property == "border-style")
        {
          if (item.Value == "none")
          {
            style = PdfConversionDefaults.NO_BORDER;
          }
          else
          {
            style = PdfConversionDefaults.BOX;
          }
        }
      }
      return style;
    }

    //----------------------------------------------
    // 指定ClassのスタイルシートからborderWidth取得
    //----------------------------------------------
    public float GetPreBorderWidth(string name)
    {
      StyleData item;
      float width = PdfConversionDefaults.DEF_PRE_BORDER_WIDTH;
      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == name && item.Property == "border-width")
        {
          width = GetTextSharpSize(item.Value);
        }
      }
      return width;
    }

    //----------------------------------------------
    // 指定Classのスタイルシートからfont取得
    //----------------------------------------------
    public Font GetPreFont(string name)
    {
      string family = PdfConversionDefaults.DEF_PRE_FONT_FAMILY;
      float size = PdfConversionDefaults.DEF_PRE_FONT_SIZE;
      int style = PdfConversionDefaults.DEF_PRE_FONT_STYLE;
      int weight = PdfConversionDefaults.DEF_PRE_FONT_WEIGHT;
      StyleData item;

      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == name && item.Property == "font-family")
        {
          // The family arrives lowercased with its spaces and quotes removed. A family written as
          // "MS Gothic" becomes msgothic, which matches no case in GetTextSharpFont, so the Mincho
          // base font is used.
          family = item.Value;
        }
        else if (item.Tag == name && item.Property == "font-size")
        {
          size = GetTextSharpSize(item.Value);
        }
        else if (item.Tag == name && item.Property == "font-style")
        {
          style = GetTextSharpFontStyle(item.Value);
        }
        else if (item.Tag == name && item.Property == "font-weight")
        {
          weight = GetTextSharpFontWeight(item.Value);
        }
      }
      // Style and weight stay separate until GetTextSharpFont merges them into one iTextSharp
      // style value.
      return GetTextSharpFont(family, size, style, weight);
    }

    //----------------------------------------------
    // 指定ClassのスタイルシートからfontStyle取得
    //----------------------------------------------
    private int GetTextSharpFontStyle(string s)
    {
      int style = PdfConversionDefaults.NORMAL;

      // Only an exact "italic" turns on the italic bit.
      if (s == "italic") style = PdfConversionDefaults.ITALIC;

      return style;
    }

    //----------------------------------------------
    // 指定ClassのスタイルシートからfontWeight取得
    //----------------------------------------------
    private int GetTextSharpFontWeight(string s)
    {
      int style = PdfConversionDefaults.NORMAL;

      // Only "bold" turns on the bold bit; numeric weights such as 700 do not count.
      if (s == "bold") style = PdfConversionDefaults.BOLD;

      return style;
    }

    //----------------------------------------------
    // 指定Classのスタイルシートからmargin-left取得
    //----------------------------------------------
    public float GetPreMarginLeft(string name)
    {
      StyleData item;
      float length = PdfConversionDefaults.DEF_PRE_MARGIN_LEFT;
      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == name && item.Property == "margin-left")
        {
          length = GetTextSharpSize(item.Value);
        }
      }
      return length;
    }

    //----------------------------------------------
    // テーブルスタイルシートから罫線スタイル取得
    //----------------------------------------------
    public int GetTableBorderStyle()
    {
      StyleData item;
      // Only the plain table selector is read here; border rules for td or th do not change this
      // result.
      int style = PdfConversionDefaults.DEF_TABLE_BORDER_STYLE;

      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == "table" && item.Property == "border-style")
        {
          if (item.Value == "none")
          {
            style = PdfConversionDefaults.NO_BORDER;
          }
          else
          {
            style = PdfConversionDefaults.BOX;
          }
        }
      }
      return style;
    }

    //----------------------------------------------
    // テーブルスタイルシートから罫線の太さ取得
    //----------------------------------------------
    public float GetTableBorderWidth()
    {
      StyleData item;
      float width = PdfConversionDefaults.DEF_TABLE_BORDER_WIDTH;

      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == "table" && item.Property == "border-width")
        {
          width = GetTextSharpSize(item.Value);
        }
      }
      return width;
    }

    //----------------------------------------------
    // テーブルスタイルシートからmargin-left取得
    //----------------------------------------------
    public float GetTableMarginLeft()
    {
      StyleData item;
      float length = PdfConversionDefaults.DEF_TABLE_MARGIN_LEFT;
      for (int i = 0; i < FStyleList.Count; i++)
      {
        item = FStyleList[i];
        if (item.Tag == "table" && item.Property == "margin-left")
        {
          length = GetTextSharpSize(item.Value);
        }
      }
      return length;
    }

		//----------------------------------------------
		// テーブルスタイルシートからthの背景色取得
		//----------------------------------------------
		public Color GetThBackgroundColor()
		{
			StyleData item;
			Color color = PdfConversionDefaults.DEF_TH_BACKGROUND_COLOR;
			for (int i = 0 ; i < FStyleList.Count ; i++)
			{
				item = FStyleList[i] ;
				// Only the bare th selector counts. A rule for table th is stored under tableth
				// and does not match.
				if (item.Tag == "th" && item.Property == "background-color")
				{
					color = GetColorFromString(item.Value) ;
				}
			}
			return color ;
		}
    
    //----------------------------------------------
    // テーブルスタイルシートから横　配置取得
    //----------------------------------------------
		public int GetThTextAlign()
		{
			StyleData item;
			int alignMode = PdfConversionDefaults.DEF_TH_TEXT_ALIGN ;
			for (int i = 0 ; i < FStyleList.Count ; i++)
			{
				item = FStyleList[i] ;
				if (item.Tag == "th" && item.Property == "text-align")
				{
					// Values arrive lowercased, so Right or CENTER in the file still match these
					// cases.
					switch (item.Value)
					{
						// Any other value goes back to left.
						case "right" : alignMode = PdfConversionDefaults.ALIGN_RIGHT ; break;
						case "center" : alignMode = PdfConversionDefaults.ALIGN_CENTER ; break;
						default : alignMode = PdfConversionDefaults.ALIGN_LEFT ; break;
					}
				}
			}
			return alignMode ;
		}
//---------------
//以下，プライベートメソッド
//---------------
		//----------------------------------------------
		// 名からColorオブジェクトを取得
		//----------------------------------------------
		private Color GetColorFromString(string name)
		{
      System.Drawing.Color source = System.Drawing.Color.Black;
			try
			{
        // FromHtml accepts forms such as #rrggbb and named colours such as red. Text it cannot
        // parse throws, and the catch turns that into black so the whole lookup does not fail.
        source = System.Drawing.ColorTranslator.FromHtml(name);
			}
			catch (Exception)
			{
				return Color.Black;
			}
			// ToArgb packs alpha, red, green and blue into one int, and BaseColor's int
			// constructor unpacks it, so #ff0000 gives opaque red.
			return new Color(source.ToArgb());
		}
		
    //----------------------------------------------
		// フォント名からフォントオブジェクトを取得
		//----------------------------------------------
		private Font GetTextSharpFont(string fontName, float size, int style, int weight)
		{
			BaseFont baseFont;
			// Only the listed names pick a specific base font; any other family falls back to
			// FBaseFontMincho. The base fonts are read from static fields of clsTxt2Pdf when this
			// method runs.
			switch (fontName)
			{
        case "ＭＳ Ｐ明朝":
				case "ｍｓｐ明朝":
        case "ms-pmincho":
          baseFont = clsTxt2Pdf.FBaseFontPMincho;
					break;
				case "ＭＳ ゴシック":
				case "ｍｓゴシック":
				case "ms-gothic":
          baseFont = clsTxt2Pdf.FBaseFontGothic;
					break;
        case "ＭＳ Ｐゴシック":
        case "ｍｓｐゴシック":
        case "ms-pgothic":
          baseFont = clsTxt2Pdf.FBaseFontPGothic;
          break;
				default:
          baseFont = clsTxt2Pdf.FBaseFontMincho;
					break;
			}
      // Merges the style and weight flags into one value: bold, italic or both.
      if (style == PdfConversionDefaults.NORMAL)
      {
        // Example: font-style:italic with font-weight:bold arrives here as ITALIC and BOLD and
        // leaves as BOLDITALIC. NORMAL with NORMAL stays NORMAL.
        if (weight == PdfConversionDefaults.NORMAL)
          style = PdfConversionDefaults.NORMAL;
        else
          style = PdfConversionDefaults.BOLD;
      }
      else
      {
        if (weight == PdfConversionDefaults.NORMAL)
          style = PdfConversionDefaults.ITALIC;
        else
          style = PdfConversionDefaults.BOLDITALIC;
      }
			return new Font(baseFont, size, style);
		}//GetTextSharpFont
		
    
    //--------------------------------
		// サイズ名からサイズを取得
		//--------------------------------
		private float GetTextSharpSize(string sizeName)
		{
      // Turns CSS length text into points; for example 12pt yields 12.
      return Markup.ParseLength(sizeName);
		}//GetTextSharpSize

    //---------
    // スタイルシートファイルからスタイルリストを取得し、setter
    //---------
    private List<StyleData> GetStyleList(string cssFileName)
		{
			//CSSファイルが存在しない場合は空を返す
			if (!File.Exists(cssFileName)) return (new List<StyleData>());
			// The text comes back as one lowercase line with no spaces or quotes, which is the
			// form that every later Tag, Property and Value comparison expects.
			string src = GetStyleSheetDataFromCSSFile(cssFileName);

      //取れなかった場合はこれで終了
      if (src == "") return new List<StyleData>();

      // Entries are appended to FStyleList rather than to a new list.
      GetStyleData(src);
			return FStyleList;
		}//GetStyleList

    private string GetCSSFileNameFromIniFile(string iniFileName)
    {
      // Scans every key of the Header section for the first value that links a stylesheet and
      // returns the .css name from its href. An empty string means no match was found.
      melnolin.clsIniFile iniFile = new melnolin.clsIniFile(iniFileName);
      string src;
      string fileName = "";

      string[] keys =  iniFile.GetKeyNames("Header");

      for (int i =0; i < keys.Length;i++)
      {
        src = iniFile.GetString("Header", keys[i], "");
        // Spaces are removed and the text is lowercased first, so the href pattern only needs
        // lowercase letters, digits, hyphen and underscore.
        src = src.Replace(" ", "");
        src = src.ToLower();
        if (src.IndexOf("stylesheet", StringComparison.CurrentCultureIgnoreCase) > 0)
        {
          // A value such as <link rel="stylesheet" href="main.css"> becomes
          // <linkrel="stylesheet"href="main.css">. The group captures main, so fileName becomes
          // main.css.
          Match m = Regex.Match(src, "href=\"([- _0-9a-z]+).css\"");
          if (!m.Success)
            continue;
          fileName = m.Groups[1].Value + ".css";
          break;
        }
        else if (src.IndexOf("<style", StringComparison.CurrentCultureIgnoreCase) > 0)
        {
          Match m = Regex.Match(src, @">([.]+)</style>");
          if (m.Success)
          {
            fileName = m.Groups[1].Value;
            break;
          }
        }
      }
      return fileName;
    }

    //-------
    // スタイルシートリストを作成
    //-------
    private void GetStyleData(string src)
    {
      // classList holds the selectors and stlList the matching brace contents, paired by index.
      List<string> classList = new List<string>();
      List<string> stlList = new List<string>();
      Regex r;

      //まずスタイルシートのセレクタを取っておく
      // The selector is all the text before each '{' since the last '}', ';' (after @charset)
      // or '/' (the end of a comment), so every brace block gets exactly one entry.
      r = new Regex("([^{};/]*){");
      MatchCollection mc = r.Matches(src);
      if (mc.Count > 0)
      {
        foreach (Match m in mc)
        {
          classList.Add(m.Groups[1].Value);
        }
      }
      //{}の中身
      int pos = 0;
      int pos1;
      int pos2;
      string s;
      // The i-th selector is paired with the i-th brace block.
      for (int i = 0; i < classList.Count; i++)
      {
        // Both searches start just past the previous '}', so each pass takes the next block. For
        // pre{color:red}th{text-align:center} the passes yield color:red and then
        // text-align:center.
        pos1 = src.IndexOf("{", pos);
        pos2 = src.IndexOf("}", pos);
        s = src.Substring(pos1 + 1, pos2 - pos1 - 1);
        // Dropping the trailing ';' avoids an empty last declaration; an empty piece would also be
        // skipped by the length check below.
        s = s.TrimEnd(';');
        s = s.Replace("\"", "");
        s = s.Replace("'", "");
        stlList.Add(s);
        pos = pos2 + 1;
      }

			//スタイルシートリストを登録する
			string[] attrs;
			StyleData stl;
			for (int i = 0 ; i < stlList.Count ; i++)
			{
				// A selector list such as "pre,blockquote" gives the rules to each of its selectors.
				foreach (string tag in classList[i].Split(','))
				foreach (string item in stlList[i].Split(';'))
				{
					// color:red splits into color and red. Only the text between the first and
					// second colon becomes Value.
					attrs = item.Split(':');
          if (attrs.Length >= 2)
          {
            stl = new StyleData();
            stl.Tag = tag;
            stl.Property = attrs[0];
            stl.Value = attrs[1];
            // Nothing is merged or deduplicated, so repeated properties remain separate entries,
            // and the getters' scan order decides which one wins.
            FStyleList.Add(stl);
          }
				}
			}
		}//GetStyleData

    private string GetStyleSheetDataFromIniFile(string iniFileName)
    {
      // Returns the text of the first Header value that contains an inline <style> element, or an
      // empty string when none does.
      melnolin.clsIniFile iniFile = new melnolin.clsIniFile(iniFileName);
      string src;
      string str = "";
      
      string[] keys = iniFile.GetKeyNames("Header");

      for (int i = 0; i < keys.Length; i++)
      {
        src = iniFile.GetString("Header", keys[i], "");
        src = src.Replace(" ", "");
        src = src.Replace("\"", "");
        src = src.Replace("'", "");
        src = src.ToLower();
        if (src.IndexOf("<style", StringComparison.CurrentCultureIgnoreCase) >= 0)
        {
          // The content lies between the first '>' and the first '</', so
          // <style>pre{color:red}</style> gives pre{color:red}.
          int pos1 = src.IndexOf(">");
          int pos2 = src.IndexOf("</");
          str = src.Substring(pos1 + 1, pos2 - pos1 - 1);
          break;
        }
      }
      return str;
    }

    private string GetStyleSheetDataFromCSSFile(string cssFileName)
    {
      string src;
      StringBuilder sb = new StringBuilder();
      // The encoding is detected from the file's first bytes; if the guess fails the system's
      // default encoding is used.
      System.Text.Encoding enc = melnolin.TextEncoding.GetEncodingFromFile(cssFileName) ?? System.Text.Encoding.Default;

      // Lines are appended with no separator, so the whole stylesheet becomes one string and a
      // rule may span several lines.
      StreamReader sr = new StreamReader(cssFileName, enc);
      while ((src = sr.ReadLine()) != null)
      {
        sb.Append(src);
      }
      sr.Close();

      src = sb.ToString();
      
      //空白、'、"を消す
      src = src.Replace(" ", "");
      src = src.Replace("\"", "");
      src = src.Replace("'", "");
      // Lowercasing here is why all the getters compare against lowercase literals.
      src = src.ToLower();
      return src;
    }
  }//class
}
