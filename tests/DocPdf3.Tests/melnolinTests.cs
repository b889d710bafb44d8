/*
 * Tests two helpers. clsSetProgressBar swaps a ToolStrip item at a given index for a progress bar
 * and puts the original item back on Close. clsFormPositionIni sets a form's bounds from an INI
 * key, or from the defaults passed in when that key is absent.
 */
using System.Drawing;
using System.Windows.Forms;
using melnolin;
using melnolin.Class;
using Xunit;

namespace DocPdf3.Tests
{
    public class melnolinTests
    {
        [Fact]
        public void clsSetProgressBar_TakesTheItemsPlaceAndPutsItBack()
        {
            using (ToolStrip strip = new ToolStrip())
            {
                ToolStripLabel label = new ToolStripLabel("status");
                strip.Items.AddRange(new ToolStripItem[] { new ToolStripButton("a"), label, new ToolStripButton("b") });
                // Index 1 is the label between the two buttons.
                clsSetProgressBar bar = new clsSetProgressBar(strip, 1);

                // With arguments 0, 3, 1 the bar must show maximum 3 and value 1, and one
                // PerformStep must raise the value to 2.
                bar.Start(0, 3, 1);
                ToolStripProgressBar progress = Assert.IsType<ToolStripProgressBar>(strip.Items[1]);
                // The count stays at 3, so the label is replaced rather than having a bar inserted
                // next to it.
                Assert.Equal(3, strip.Items.Count);
                Assert.Equal(3, progress.Maximum);
                Assert.Equal(1, progress.Value);
                bar.PerformStep();
                Assert.Equal(2, progress.Value);

                bar.Close();
                // Assert.Same proves that the original label instance comes back, not a copy.
                Assert.Same(label, strip.Items[1]);
                Assert.Equal(3, strip.Items.Count);
            }
        }

        [Fact]
        public void clsFormPositionIni_ReadsTheBoundsOrTheDefaults()
        {
            // The value holds x, y, width and height as comma-separated numbers, matching the
            // Rectangle expected below.
            string ini = TestFiles.Write(TestFiles.NewFolder(), "DocPdf3.ini", "[FormPosition]\nMainForm=12,34,560,470\n");
            using (Form form = new Form())
            {
                clsFormPositionIni.ReadFromIniFile(ini, form, "FormPosition", "MainForm", 1, 2, 300, 200);
                Assert.Equal(new Rectangle(12, 34, 560, 470), form.Bounds);

                // CustomForm is not in the file, so the last four arguments become the bounds.
                clsFormPositionIni.ReadFromIniFile(ini, form, "FormPosition", "CustomForm", 1, 2, 300, 200);
                Assert.Equal(new Rectangle(1, 2, 300, 200), form.Bounds);
            }
        }
    }
}
