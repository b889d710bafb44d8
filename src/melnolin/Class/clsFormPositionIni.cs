/*
 * Saves a form's restored position and size to an INI file, and restores them, as one
 * comma-separated value of the form left,top,width,height. WriteToIniFile reads the window
 * placement through user32's GetWindowPlacement and converts it to screen coordinates.
 * ReadFromIniFile parses the same four numbers back onto the form and uses the caller's numbers
 * when the key is absent. Errors in either direction are shown in a message box instead of being
 * thrown.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace melnolin.Class
{
  internal class clsFormPositionIni
  {
    public static void ReadFromIniFile(string iniFileName, Form form, string sectionName,
                                      string keyName, int left, int top, int width, int height)
    {
      clsIniFile iniFile = null;
      try
      {
        iniFile = new clsIniFile(iniFileName);
        // The fallback is formatted the same way as a stored value, so a missing key goes through
        // the same parsing. For 10,20,800,600 the form gets Left 10, Top 20, Width 800 and Height
        // 600.
        string str = iniFile.GetString(sectionName, keyName, string.Format("{0},{1},{2},{3}", left, top, width, height));
        string[] items = str.Split(',');

        // A value with fewer than four parts, or a part that is not a number, throws into the
        // catch. Properties set before the bad part keep their new values.
        form.Left = Convert.ToInt32(items[0]);
        form.Top = Convert.ToInt32(items[1]);
        form.Width = Convert.ToInt32(items[2]);
        form.Height = Convert.ToInt32(items[3]);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }//.ReadFromIniFile

    public static void WriteToIniFile(string iniFileName, Form form, string sectionName, string keyName)
    {
      int left, top, width, height;
      NativeMethods.WINDOWPLACEMENT windowPlacement = new NativeMethods.WINDOWPLACEMENT();

      // Win32 needs length to hold the structure's size before the call.
      windowPlacement.length = Marshal.SizeOf(windowPlacement);
      NativeMethods.GetWindowPlacement(new HandleRef(form, form.Handle), ref windowPlacement);

      // The normal (restored) rectangle is used, so a minimised or maximised window still saves
      // its restored size. It is in workspace coordinates, whose origin is the corner of the work
      // area (the screen less the taskbar), so the work area's offset is added back to give the
      // screen coordinates that ReadFromIniFile sets as Left and Top.
      Screen screen = Screen.FromHandle(form.Handle);
      left = windowPlacement.rcNormalPosition_left + screen.WorkingArea.Left - screen.Bounds.Left;
      top = windowPlacement.rcNormalPosition_top + screen.WorkingArea.Top - screen.Bounds.Top;
      // Width and height come from the rectangle's edges; for a left edge of 100 and a right edge
      // of 900 the width is 800.
      width = windowPlacement.rcNormalPosition_right - windowPlacement.rcNormalPosition_left;
      height = windowPlacement.rcNormalPosition_bottom - windowPlacement.rcNormalPosition_top;

      // A negative left or top is clamped to zero, so a window partly off the left or top edge is
      // saved at that edge.
      if (left < 0)
        left = 0;

      if (top < 0)
        top = 0;

      clsIniFile iniFile = null;
      try
      {
        iniFile = new clsIniFile(iniFileName);
        iniFile.WriteString(sectionName, keyName, string.Format("{0},{1},{2},{3}", left, top, width, height));
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }//.WriteToIniFile
  }//.clsFormPositionIni



  //-------------------------
  //Win32API
  //-------------------------
  internal class NativeMethods
  {
    /// <summary>
    /// Sequential layout keeps the fields in the order of the Win32 WINDOWPLACEMENT structure, with
    /// its POINT and RECT members flattened into separate ints.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
      public int length;
      public int flags;
      public int showCmd;
      public int ptMinPosition_x;
      public int ptMinPosition_y;
      public int ptMaxPosition_x;
      public int ptMaxPosition_y;
      public int rcNormalPosition_left;
      public int rcNormalPosition_top;
      public int rcNormalPosition_right;
      public int rcNormalPosition_bottom;
    }
    [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
    public static extern int GetWindowPlacement(HandleRef hWnd, ref WINDOWPLACEMENT placement);
    [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
    public static extern bool SetWindowPlacement(HandleRef hWnd, [In] ref WINDOWPLACEMENT placement);
  }//.NativeMethods
}
