using System.Text;
using System.Runtime.InteropServices;

namespace melnolin
{
	/// <summary>
	/// プラットフォームInvoke用のメソッドを定義。
	/// </summary>
	internal class NativeMethods
	{
		/// <summary>
		/// 初期化ファイルから文字列を得る
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Auto)]
		public static extern int GetPrivateProfileString(
			string appName,
			string keyName,
			string defValue,
			System.Text.StringBuilder result,
			int size,
			string fileName);

		/// <summary>
		/// 初期化ファイルから文字列群を得る
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Auto)]
		public static extern int GetPrivateProfileStringByteArray(
			string appName,
			string keyName,
			string defValue,
			[Out] char[] result,
			int size,
			string fileName);

		/// <summary>
		/// 初期化ファイルから整数を取得
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileInt", CharSet = CharSet.Auto)]
		public static extern int GetPrivateProfileInt(
			string appName,
			string keyName,
			int defValue,
			string fileName);

		/// <summary>
		/// 初期化ファイルに文字列を書き込む
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileString", CharSet = CharSet.Auto)]
		public static extern int WritePrivateProfileString(
			string appName,
			string keyName,
			string setValue,
			string fileName);
	}
}
