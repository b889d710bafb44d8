/*
 * Main window that collects text file paths in a list box and joins them into one PDF. The toolbar
 * buttons add paths through a multi-select open dialog, drop the selected path, or ask for a save
 * path and call MakePdf. MakePdf walks the list in its displayed order and converts each file with
 * clsTxt2Pdf into the same document. It reads each file's first line as that file's outline title,
 * then writes the outline and closes the document. The window position is read from the settings
 * file on Load and written back on FormClosing, both through FIniFileName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DocPdf3
{
    /// <summary>
    /// メイン画面：テキストファイルの一覧を順に変換して一つの PDF にする。
    /// </summary>
    public partial class frmDocPdf3 : Form
    {
        #region メンバ変数
        /// <summary>
        /// Settings file path, used for the window position and passed to clsTxt2Pdf.
        /// </summary>
        internal string FIniFileName;
        /// <summary>
        /// Passed with FIniFileName to each clsTxt2Pdf that MakePdf creates.
        /// </summary>
        internal string FCssFileName;
        #endregion

        #region 初期化メソッド
        public frmDocPdf3()
        {
            InitializeComponent();

            // 設定ファイルとスタイルシートはプログラムと同じフォルダに置く
            FIniFileName = PdfConversionDefaults.GetCombinedFileName(Application.StartupPath, PdfConversionDefaults.INI_FILE_BASE);
            FCssFileName = PdfConversionDefaults.GetCombinedFileName(Application.StartupPath, PdfConversionDefaults.DEFAULT_CSS);
        }
        #endregion

        #region イベント
        private void frmDocPdf3_Load(object sender, EventArgs e)
        {
            melnolin.Class.clsFormPositionIni.ReadFromIniFile(FIniFileName, this,
                PdfConversionDefaults.FORM_POSITION, PdfConversionDefaults.MAIN_FORM, 100, 100, 520, 400);
        }

        private void frmDocPdf3_FormClosing(object sender, FormClosingEventArgs e)
        {
            melnolin.Class.clsFormPositionIni.WriteToIniFile(FIniFileName, this,
                PdfConversionDefaults.FORM_POSITION, PdfConversionDefaults.MAIN_FORM);
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            if (dlgOpen.ShowDialog(this) == DialogResult.OK)
            {
                // AddRange does not check for paths already listed, so a file picked twice becomes
                // two separate sections of the PDF.
                lstFiles.Items.AddRange(dlgOpen.FileNames);
            }
        }

        private void tsbRemove_Click(object sender, EventArgs e)
        {
            // Only the one selected item is removed; with nothing selected SelectedIndex is -1 and
            // the click does nothing.
            if (lstFiles.SelectedIndex >= 0)
            {
                lstFiles.Items.RemoveAt(lstFiles.SelectedIndex);
            }
        }

        private void tsbMakePdf_Click(object sender, EventArgs e)
        {
            // An empty list is refused before the save dialog opens, so the user is never asked
            // for a file name for nothing.
            if (lstFiles.Items.Count < 1)
            {
                MessageBox.Show("変換するテキストファイルを追加してください。", "PDF作成", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Cancelling the save dialog ends the click with no message.
            if (dlgSave.ShowDialog(this) != DialogResult.OK) return;

            // On failure MakePdf has already shown the error, so only success is reported here.
            if (MakePdf(dlgSave.FileName))
            {
                MessageBox.Show("PDFファイルを作成しました。", "PDF作成", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region Pdf作成用メソッド
        /// <summary>
        /// 一覧のファイルを順に変換して PDF を作る。各ファイルは新しい頁から始まり、
        /// 最初の行をタイトルにしてアウトラインを付ける。
        /// </summary>
        /// <returns>作成できた場合は true</returns>
        internal bool MakePdf(string pdfFileName)
        {
            clsTxt2Pdf pdf = null;
            List<FILEDATA> list = new List<FILEDATA>();
            // The progress bar is placed at the index of the status label in the toolbar and moves
            // one step per file; with three files Start(0, 3, 1) and three PerformStep calls fill
            // it.
            melnolin.clsSetProgressBar bar = new melnolin.clsSetProgressBar(tsMain, tsMain.Items.IndexOf(tslStatus));

            bar.Start(0, lstFiles.Items.Count, 1);
            try
            {
                pdf = new clsTxt2Pdf(pdfFileName, FIniFileName, FCssFileName);
                for (int i = 0; i < lstFiles.Items.Count; i++)
                {
                    string fileName = (string)lstFiles.Items[i];
                    // Each file after the first begins on a fresh page, so with files a, b and c
                    // NewPage is called twice, before b and before c.
                    if (i > 0) pdf.NewPage();
                    pdf.ConvertFromFileToPdf(fileName);

                    // Every record has level 0, so the outline built from the list is flat, with
                    // one entry per file, in list order, and Serial equal to the list index.
                    FILEDATA dataRec = new FILEDATA();
                    dataRec.Enable = true;
                    dataRec.Level = 0;
                    dataRec.Serial = i;
                    dataRec.PageFileName = fileName;
                    dataRec.PageTitle = ReadTitle(fileName);
                    list.Add(dataRec);
                    bar.PerformStep();
                }
                // The outline is written only after every file is converted, and Close follows it;
                // a failure in any file skips both and goes to the catch.
                pdf.MakeOutline(list);
                pdf.Close();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                try
                {
                    // pdf stays null when the clsTxt2Pdf constructor itself throws, so Close is
                    // attempted only on a document that was opened.
                    if (pdf != null) pdf.Close();
                }
                catch (IOException)
                {
                    // 最初の頁に何も書く前に失敗した文書は、閉じるときも「頁がない」例外になる
                }
                return false;
            }
            finally
            {
                // Runs on success and failure alike, so the progress bar is always removed.
                bar.Close();
            }
        }

        /// <summary>
        /// テキストファイルの最初の行（タイトル）を読む
        /// </summary>
        private string ReadTitle(string fileName)
        {
            // When no encoding is detected, the system default code page is used.
            Encoding encoding = melnolin.TextEncoding.GetEncodingFromFile(fileName) ?? Encoding.Default;
            using (StreamReader sr = new StreamReader(fileName, encoding))
            {
                // Only the first line is read; an empty file gives null as the title.
                return sr.ReadLine();
            }
        }
        #endregion
    }
}
