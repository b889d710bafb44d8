/*
 * Guesses a text file's encoding from at most its first 1000 bytes. GetEncodingFromFile reads that
 * prefix and passes it to GetEncoding, which tests in order. Pure 7-bit text without escape bytes
 * is ASCII, and bytes typical of UTF-16 lead to Unicode or to null. Otherwise ISO-2022-JP escape
 * sequences are checked, and Shift-JIS, EUC-JP and UTF-8 byte patterns are counted, with the
 * strictly highest count picking the result. A null return means no guess could be made.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace melnolin
{
	/// <summary>
	/// テキスト文字コード変換クラス
	/// </summary>
	public class TextEncoding
	{
//-------------------------------------------------------------------------------------------------------
    // 指定のファイルのバイト配列を取得し、テキストと判定した場合、エンコーディングオブジェクトを返します
    //-------------------------------------------------------------------------------------------------------
    public static Encoding GetEncodingFromFile(string fileName)
    {
      int num;

      // A missing file shows a message box and returns null instead of throwing.
      if (!File.Exists(fileName))
      {
        MessageBox.Show("指定のファイルは存在しません。");
        return null; 
      }

      //ファイルを開く
      FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
      BinaryReader br = new BinaryReader(fs);
      //ファイルから指定バイト数分取得
      if (fs.Length > 1000)
      {
        num = 1000;
      }
      else
      {
        num = Convert.ToInt32(fs.Length);
      }
      // An empty file yields no bytes, which GetEncoding reports as ASCII.
      byte[] bytes = br.ReadBytes(num);
      fs.Close();
      br.Close();
      return GetEncoding(bytes);
    }//GetEncodingFromFile

    //--------------------------------------------------------------------------------------------
    // 取得したバイト配列から、テキストと判定した場合エンコーディングオブジェクトを返します
    //--------------------------------------------------------------------------------------------
    public static Encoding GetEncoding(byte[] bytes)
    {
      Encoding enc = null;
      int length = bytes.Length;
      int NgCount = 0, BgCount = 0, EUCgCount = 0, SJISgCount = 0;
      int UTF8Count = 0;

      bool IsAscii = true;                    //ASCIIと仮定

      for (int i = 0; i < length; i++)
      {
        if (bytes[i] > 0x7F)                  //ASCIIの範囲か？
          IsAscii = false;
        if (bytes[i] == 0x1B)                 //制御文字か？
          IsAscii = false;
      }
      if (IsAscii == true)                    //ASCIIならば返す
      {
        enc = Encoding.ASCII;
      }
      else
      {
        for (int i = 0; i < length; i++)
        {
          if (bytes[i] <= 0x06 ||             //Unicodeの判定(ヌル文字かいくつかの制御文字か）
            bytes[i] == 0x7F ||
            bytes[i] == 0xFF)
          {
            NgCount++;
            //UnicodeLE用判定
            if (length - 1 > i && i > 0)
            {
              // In UTF-16 an ASCII character carries a zero byte; for A stored as 41 00, the 00
              // follows 41 and BgCount rises. Zeros at the first or last position are not checked.
              if (bytes[i] == 0x00 && bytes[i - 1] <= 0x7F)
                BgCount++;
            }
          }
        }
        // Low control bytes without a zero after an ASCII byte give null, and the caller must then
        // supply its own encoding.
        if (NgCount > 0)                      //Unicodeの可能性あり
        {
          if (BgCount > 0)                    //Unicodeと確定
          {
            enc = Encoding.Unicode;
          }
          else
          {
            enc = null;
          }
        }
        else                                  //それ以外かどうかを判定
        {
          for (int i = 0; i < length - 1; i++) //コード系を利用した判定
          {
            byte b1 = bytes[i];
            byte b2 = bytes[i + 1];

            // ESC begins an ISO-2022-JP shift sequence. Each recognised sequence sets iso-2022-jp,
            // while ESC followed by a byte of 0x80 or more returns ASCII at once.
            if (b1 == 0x1B)                   //ISO-2022-JP
            {
              if (b2 >= 0x80)
                return Encoding.ASCII;
              if (length - 2 > i && b2 == 0x24 && bytes[i + 2] == 0x40)
              {
                enc = Encoding.GetEncoding("iso-2022-jp");
              }
              else if (length - 2 > i && b2 == 0x24 && bytes[i + 2] == 0x42)
              {
                enc = Encoding.GetEncoding("iso-2022-jp");
              }
              else if (length - 5 > i && b2 == 0x26 && bytes[i + 2] == 0x40 && bytes[i + 3] == 0x1B && bytes[i + 4] == 0x24 && bytes[i + 5] == 0x42)
              {
                enc = Encoding.GetEncoding("iso-2022-jp");
              }
              else if (length - 3 > i && b2 == 0x24 && bytes[i + 2] == 0x28 && bytes[i + 3] == 0x44)
              {
                enc = Encoding.GetEncoding("iso-2022-jp");
              }
              else if (length - 2 > i && b2 == 0x28 && (bytes[i + 2] == 0x42 || bytes[i + 2] ==  0x4A))
              {
                enc = Encoding.GetEncoding("iso-2022-jp");
                continue;
              }
              else if (length - 2 > i && b2 == 0x28 && bytes[i + 2] == 0x49)
              {
                enc = Encoding.GetEncoding("iso-2022-jp");
              }
            }
          }//for
          for (int i = 0; i < length - 1; i++) //Shift-JIS用のカウント
          {
            byte b1 = bytes[i];
            byte b2 = bytes[i + 1];

            // A lead byte in 0x81–0x9F or 0xE0–0xFC with a valid trail byte adds two to the count
            // and skips the trail byte.
            if ((b1 >= 0x81 && b1 <= 0x9F) || (b1 >= 0xE0 && b1 <= 0xFC))
            {
              if ((b2 >= 0x40 && b2 <= 0x7E) || (b2 >= 0x80 && b2 <= 0xFC))
              {
                SJISgCount += 2;
                i++;
              }
            }
          }//for
          for (int i = 0; i < length - 1; i++) //EUC用カウント
          {
            byte b1 = bytes[i];
            byte b2 = bytes[i + 1];

            if ((b1 >= 0xA1 && b1 <= 0xFE && b2 >= 0xA1 && b2 <= 0xFE) ||
                 (b1 == 0x8E && b2 >= 0xA1 && b2 <= 0xDF))
            {
              EUCgCount += 2;
              i++;
            }
            else if (length - 2 > i && b1 == 0x8F && b2 >= 0xA1 && b2 <= 0xFE
                     && bytes[i + 2] >= 0xA1 && bytes[i + 2] <= 0xFE)
            {
              EUCgCount += 3;
              i += 2;
            }
          }//for
          for (int i = 0; i < length - 1; i++) //UTF-8用カウント
          {
            byte b1 = bytes[i];
            byte b2 = bytes[i + 1];

            if (b1 >= 0xC0 && b1 <= 0xDF && b2 >= 0x80 && b2 <= 0xBF)
            {
              UTF8Count += 2;
              i++;
            }
            else if (length - 2 > i && b1 >= 0xE0 && b1 <= 0xEF && b2 >= 0x80 && b2 <= 0xBF
                     && bytes[i + 2] >= 0x80 && bytes[i + 2] <= 0xBF)
            {
              UTF8Count += 3;
              i += 2;
            }
          }//for
          // A count must be strictly the greatest. On a tie, or when all counts are zero as in
          // pure ISO-2022-JP text, enc keeps its earlier value, iso-2022-jp or null. Example: E3
          // 81 82 counts 3 for UTF-8, 2 for Shift-JIS and 0 for EUC-JP, so UTF-8 wins.
          if (EUCgCount > SJISgCount && EUCgCount > UTF8Count)
          {
            enc = Encoding.GetEncoding("euc-jp");
          }
          else if (SJISgCount > EUCgCount && SJISgCount > UTF8Count)
          {
            enc = Encoding.GetEncoding("shift-jis");
          }
          else if (UTF8Count > EUCgCount && UTF8Count > SJISgCount)
          {
            enc = Encoding.UTF8;
          }
        }//if それ以外かどうかを判定
      }//if IsAscii

      // BgCount above zero needs a zero byte at an interior position, so at least three bytes
      // exist and bytes[0] and bytes[1] are in range. The second constructor argument asks for a
      // byte order mark when encoding.
      if (enc == Encoding.Unicode)       //確定しているUnicodeの判別
      {
        if (bytes[0] == 0xFF && bytes[1] == 0xFE)
        {
          enc = new UnicodeEncoding(false, true);
        }
        else if (bytes[0] == 0xFE && bytes[1] == 0xFF)
        {
          enc = new UnicodeEncoding(true, true);
        }
        else
        {
          //Unicodeで先頭にバイトマークがなかった場合（BOMなし）
          enc = new UnicodeEncoding(false, true);
        }
      }
      return enc;
    }//GetEncoding
  }//TextEncoding
}
