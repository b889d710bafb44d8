/*
 * Temporarily replaces one ToolStrip item with a progress bar of the same size, then puts the
 * original item back. Start creates the bar, so it must run before PerformStep or Close, and it
 * also advances the bar one step at once. Close disposes the bar and reinserts the saved item at
 * the same index.
 */
using System.Windows.Forms;

namespace melnolin
{
  /// <summary>
  /// ProgressBar表示クラス
  /// </summary>
  class clsSetProgressBar
  {
    private ToolStrip FStrip;
    private ToolStripProgressBar FBar;
    private int FIndex;
    private ToolStripItem FItem;

    //コンストラクタ
    public clsSetProgressBar(ToolStrip strip, int index)
    {
      FStrip = strip;
      FIndex = index;
      // The item is captured here so that it can be restored after Start removes it from the
      // strip.
      FItem = FStrip.Items[FIndex];
    }

    //--------------------------------
    // バーのスタート
    //--------------------------------
    public void Start(int minimum, int maximum, int step)
    {
      FBar = new ToolStripProgressBar();
      FBar.Minimum = minimum;
      FBar.Maximum = maximum;
      FBar.Step = step;
      FBar.Size = FItem.Size;
      FStrip.Items.RemoveAt(FIndex);
      FStrip.Items.Insert(FIndex, FBar);
      FBar.PerformStep();
    }//Start

    //--------------------------------
    // ステップを進める
    //--------------------------------
    public void PerformStep()
    {
      FBar.PerformStep();
    }//PerformStep

    //--------------------------------
    // 終了
    //--------------------------------
    public void Close()
    {
      FStrip.Items.RemoveAt(FIndex);
      FBar.Dispose();
      FStrip.Items.Insert(FIndex, FItem);
    }//Close
  }// clsSetProgressBar
}
