using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;

namespace melnolin
{
	#region クラス・private メンバー | Class & Private member
	/// <summary>
	/// Windows 標準の INI ファイルを操作する .NET クラス | .NET class for Windows standard INI files
	/// </summary>
	internal class clsIniFile
	{
		#region 変数・プロパティ | Variables / Property

		/// <summary>
		/// INIファイル名
		/// </summary>
		private string FFileName;

		#endregion

		#region コンストラクタ・デストラクタ | Constructor / Destructor

		/// <summary>
		/// INI ファイルを指定して clsIniFile オブジェクトを作成 | Create a clsIniFile object for an INI file
		/// </summary>
		/// <param name="fileName">clsIniFile オブジェクトで操作する INI ファイル名を指定 | INI file name handled by the clsIniFile object</param>
		public clsIniFile(string fileName)
		{
			//パス付き | With path
			if (fileName.Length > 0)
			{
				//フォルダのみ取得
				string Path = System.IO.Path.GetDirectoryName(fileName);

				//パス付き | With path
				if (Path.Length > 0)
				{
					// A name with a folder is used as given. A bare name such as "app.ini" gets
					// the current directory prepended, because the profile API would otherwise
					// look in the Windows directory. An empty name leaves the file name unset, so
					// every reading method then throws.
					FFileName = fileName;
				}
				//パス無しは、カレント付きにする | Path is not the current with
				else
				{
					//カレントを取得
					Path = System.IO.Directory.GetCurrentDirectory();

					//パス付きに変更
					FFileName = Path + "\\" + fileName;
				}
			}
		}

		#endregion

		#region private メンバー | private member
		#region 文字列→値 変換メソッド | String → Value conversion method

		/// <summary>
		/// System.Drawing.Color構造体の名前とFromNameが使用可能な色名から色を決定します。
		/// 名前のない色は "Color [A=255, R=1, G=2, B=3]" の A, R, G, B の値から決定します。
		/// </summary>
		/// <param name="s">Color指定値</param>
		/// <returns>System.Drawing.Color構造体</returns>
		private Color GetColorFromString( string s )
		{
			int posStart = s.IndexOf("[");
			int posEnd = s.IndexOf("]");

			// Colors without a name print as "Color [A=255, R=1, G=2, B=3]", which this match
			// turns into FromArgb(255, 1, 2, 3). Numbers above 255 make FromArgb throw.
			Match m = Regex.Match(s, @"\[A=(\d+), R=(\d+), G=(\d+), B=(\d+)\]");
			if (m.Success)
			{
				return Color.FromArgb(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value));
			}
			// Otherwise the text between the first brackets is taken as a name, so "Color [Red]"
			// gives Color.FromName("Red"). An unknown name gives a color whose ARGB parts are all
			// zero.
			return Color.FromName( s.Substring(posStart + 1, posEnd - posStart - 1) );
		}

		#endregion

		#region INI ファイルチェック | INI file check

		/// <summary>
		/// INI ファイルでエラーが発生しているかを調べる | Checks for Errors in INI files
		/// </summary>
		private void CheckIniFile()
		{
			// Every reader and deleter calls this first, so a missing file raises
			// ArgumentException rather than returning defaults.
			if( !File.Exists( FFileName )){
				throw new ArgumentException("指定の INI ファイルは存在しません");
			}
		}

		#endregion
		#endregion

		#region public メンバー | public member
		#region データ列挙メソッド | Enumeration method

		/// <summary>
		/// セクションに存在するキー名をすべて取得
		/// </summary>
		/// <param name="sectionName">セクション名</param>
		/// <returns>存在するキー名</returns>
		public string[] GetKeyNames(string sectionName)
		{
			CheckIniFile();

			char[] chrBuff = new char[4096];

			NativeMethods.GetPrivateProfileStringByteArray(
				sectionName, null, null, chrBuff, chrBuff.Length, FFileName);

			// With a null key name the call fills the buffer with key names, each ended by a null
			// char, plus one extra null at the end. Trailing nulls are trimmed before splitting.
			// An empty or missing section yields one empty string, and a list longer than 4096
			// chars is cut off.
			string[] rValue = new string( chrBuff ).TrimEnd( '\0' ).Split( '\0' );

			return rValue;

		}

		/// <summary>
		/// セクション名一覧を取得
		/// </summary>
		/// <returns>セクション名一覧</returns>
		public string[] GetSectionNames()
		{
			CheckIniFile();

			char[] chrBuff = new char[4096];

			// A null section name lists every section name, in the same null-separated form as
			// GetKeyNames.
			NativeMethods.GetPrivateProfileStringByteArray(null, null, null, chrBuff, chrBuff.Length, FFileName);

			string[] rValue = new string( chrBuff ).TrimEnd( '\0' ).Split( '\0' );

			return rValue;

		}

		#endregion

		#region データ削除メソッド | Data Deletion Method

		/// <summary>
		///セクション単位でデータを削除
		/// </summary>
		/// <param name="sectionName">ターゲットセクション名</param>
		public void DeleteSection(string sectionName)
		{
			CheckIniFile();

			// A null key name makes the API remove the whole section.
			NativeMethods.WritePrivateProfileString(sectionName, null, null, FFileName);

		}

		/// <summary>
		/// キー単位でデータを削除
		/// </summary>
		/// <param name="sectionName">ターゲットセクション名</param>
		/// <param name="keyName">ターゲットキー</param>
		public void DeleteKey(string sectionName, string keyName)
		{
			CheckIniFile();

			// A null value removes the key rather than writing an empty one.
			NativeMethods.WritePrivateProfileString(sectionName, keyName, null, FFileName);

		}

		#endregion

		#region データ取得メソッド | Data Acquisition Method

		#region "値"型

		#region String 型モジュール

		/// <summary>
		/// 指定のキーの値(文字列)を指定のデフォルト値付きで取得
		/// </summary>
		/// <remarks>
		/// 指定のキーが InI ファイル上にない場合は
		/// デフォルト値として指定された値が返される
		/// </remarks>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public string GetString(string sectionName, string keyName, string defValue)
		{
			CheckIniFile();
			StringBuilder result = new StringBuilder(1024);

			// A missing key yields defValue. A value longer than 1023 chars is cut off, since the
			// 1024-char buffer includes the terminator.
			NativeMethods.GetPrivateProfileString(sectionName, keyName, defValue, result, 1024, FFileName);

			return result.ToString();
		}

		#endregion

		#region DateTime 型モジュール

		/// <summary>
		/// DateTime 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public DateTime GetDateTime(string sectionName, string keyName, DateTime defValue)
		{
			CheckIniFile();
			//日付は文字列にしてデフォルト値に渡す
			string defaultValue = defValue.ToString();			//2004/05/26 21:12:05

			string str = GetString(sectionName, keyName, defaultValue);
			// The default goes out through ToString and back through DateTime.Parse, both under
			// the current culture, so stored dates must use that culture's format.
			return DateTime.Parse(str);
		}

		#endregion

		#region Color 型モジュール

		/// <summary>
		/// Color 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public Color GetColor(string sectionName, string keyName, Color defValue)
		{
			CheckIniFile();

			string defaultValue = defValue.ToString();			//Color [Red]
			// The default becomes the same "Color [...]" text that WriteString stores for a Color,
			// so a default and a saved value parse the same way.
			string str = GetString(sectionName, keyName, defaultValue);
			return GetColorFromString(str);
		}

		#endregion

		#region Boolean 型モジュール

		/// <summary>
		/// Boolean 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public Boolean GetBoolean(string sectionName, string keyName, Boolean defValue)
		{
			CheckIniFile();

			//Boolean は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//False
			string str = GetString(sectionName, keyName, defaultValue);
			// Convert.ToBoolean accepts only "True" or "False", ignoring case. A key present with
			// an empty value returns an empty string, not the default, and throws here.
			return Convert.ToBoolean(str);							//文字から判別 | Differentiation from characters
		}

		#endregion

		#region Byte 型モジュール

		/// <summary>
		/// Byte 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public byte GetByte(string sectionName, string keyName, byte defValue)
		{
			CheckIniFile();

			//Byte は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//255
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToByte(str);							//文字から判別 | Differentiation from characters
		}

		#endregion

		#region Char 型モジュール

		/// <summary>
		/// Char 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public char GetChar(string sectionName, string keyName, char defValue)
		{
			CheckIniFile();
			//Char は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//t
			string str = GetString(sectionName, keyName, defaultValue);
			// Convert.ToChar needs a string of exactly one character.
			return Convert.ToChar(str);							//文字から判別 | Differentiation from characters
		}

		#endregion

		#region Decimal 型モジュール

		/// <summary>
		/// Decimal 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public decimal GetDecimal(string sectionName, string keyName, decimal defValue)
		{
			CheckIniFile();

			//Decimal は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//3.1416
			string str = GetString(sectionName, keyName, defaultValue);
			// Decimal, double and float text is read with the current culture's decimal separator,
			// the same one ToString used for the default.
			return Convert.ToDecimal(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region Double 型モジュール

		/// <summary>
		/// Double 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public double GetDouble(string sectionName, string keyName, double defValue)
		{
			CheckIniFile();

			//Double は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//3.1416
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToDouble(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region Single 型モジュール

		/// <summary>
		/// Single 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public float GetSingle(string sectionName, string keyName, float defValue)
		{
			CheckIniFile();

			//Single は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//3.1416
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToSingle(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region Int16 型モジュール

		/// <summary>
		/// Int16 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public short GetInt16(string sectionName, string keyName, short defValue)
		{
			CheckIniFile();

			//Int16 は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//3
			string str = GetString(sectionName, keyName, defaultValue);
			// Numeric getters throw FormatException on non-numeric text and OverflowException when
			// the value is outside the type's range, for example 70000 for Int16.
			return Convert.ToInt16(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region Int32 型モジュール

		/// <summary>
		/// Int32 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public int GetInt32(string sectionName, string keyName, int defValue)
		{
			CheckIniFile();

			//Int32 は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//-3
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToInt32(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region Int64 型モジュール

		/// <summary>
		/// Int64 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public long GetInt64(string sectionName, string keyName, long defValue)
		{
			CheckIniFile();

			//Int64 は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//3
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToInt64(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region SByte 型モジュール

		/// <summary>
		/// SByte 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public sbyte GetSByte(string sectionName, string keyName, sbyte defValue)
		{
			CheckIniFile();

			//SByte は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//-3
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToSByte(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region UInt16 型モジュール

		/// <summary>
		/// UInt16 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public ushort GetUInt16(string sectionName, string keyName, ushort defValue)
		{
			CheckIniFile();

			//UInt16 は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//3
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToUInt16(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region UInt32 型モジュール

		/// <summary>
		/// UInt32 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public uint GetUInt32(string sectionName, string keyName, uint defValue)
		{
			CheckIniFile();

			//UInt32 は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//3
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToUInt32(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#region UInt64 型モジュール

		/// <summary>
		/// UInt64 型の取得
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="defValue">指定のキーに値が存在しない場合のデフォルト値</param>
		/// <returns>取得した値</returns>
		public ulong GetUInt64(string sectionName, string keyName, ulong defValue)
		{
			CheckIniFile();

			//UInt64 は書式を整える必要がないが、統一した書式で受け付ける
			string defaultValue = defValue.ToString();			//3
			string str = GetString(sectionName, keyName, defaultValue);
			return Convert.ToUInt64(str);						//文字から判別 | Differentiation from characters
		}

		#endregion

		#endregion
		#endregion

		#region データ書き込みメソッド | Data writing method

		#region 書き込みメソッド | Writing method

		/// <summary>
		/// 値を文字列にして書き込み
		/// </summary>
		/// <param name="sectionName">セクション名 </param>
		/// <param name="keyName">キー名</param>
		/// <param name="Value">Object クラスなので何でもOK</param>
		public void WriteString( string sectionName, string keyName, Object Value )
		{
			// Nothing checks for the file here, so writing can create it. Value must not be null,
			// since ToString is called on it.
			NativeMethods.WritePrivateProfileString( sectionName, keyName, Value.ToString(), FFileName );
		}

		#endregion
		#endregion
		#endregion
	}
	#endregion
}
