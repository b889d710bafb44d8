namespace DocPdf3
{
    partial class frmDocPdf3
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.tsbMakePdf = new System.Windows.Forms.ToolStripButton();
            this.tsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tslStatus = new System.Windows.Forms.ToolStripLabel();
            this.lstFiles = new System.Windows.Forms.ListBox();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbRemove,
            this.tsbMakePdf,
            this.tsSeparator,
            this.tslStatus});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(504, 25);
            this.tsMain.TabIndex = 0;
            // 
            // tsbAdd
            // 
            this.tsbAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Size = new System.Drawing.Size(35, 22);
            this.tsbAdd.Text = "追加";
            this.tsbAdd.ToolTipText = "テキストファイルを追加します";
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbRemove
            // 
            this.tsbRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Size = new System.Drawing.Size(35, 22);
            this.tsbRemove.Text = "削除";
            this.tsbRemove.ToolTipText = "選択したファイルを一覧から外します";
            this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
            // 
            // tsbMakePdf
            // 
            this.tsbMakePdf.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbMakePdf.Name = "tsbMakePdf";
            this.tsbMakePdf.Size = new System.Drawing.Size(59, 22);
            this.tsbMakePdf.Text = "PDF作成";
            this.tsbMakePdf.ToolTipText = "一覧のファイルを順に変換して PDF を作成します";
            this.tsbMakePdf.Click += new System.EventHandler(this.tsbMakePdf_Click);
            // 
            // tsSeparator
            // 
            this.tsSeparator.Name = "tsSeparator";
            this.tsSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // tslStatus
            // 
            this.tslStatus.AutoSize = false;
            this.tslStatus.Name = "tslStatus";
            this.tslStatus.Size = new System.Drawing.Size(150, 22);
            this.tslStatus.Text = "準備完了";
            // 
            // lstFiles
            // 
            this.lstFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstFiles.HorizontalScrollbar = true;
            this.lstFiles.IntegralHeight = false;
            this.lstFiles.Location = new System.Drawing.Point(0, 25);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new System.Drawing.Size(504, 336);
            this.lstFiles.TabIndex = 1;
            // 
            // dlgOpen
            // 
            this.dlgOpen.Filter = "テキストファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
            this.dlgOpen.Multiselect = true;
            this.dlgOpen.Title = "変換するテキストファイルを選択";
            // 
            // dlgSave
            // 
            this.dlgSave.DefaultExt = "pdf";
            this.dlgSave.Filter = "PDFファイル (*.pdf)|*.pdf";
            this.dlgSave.Title = "作成する PDF ファイル";
            // 
            // frmDocPdf3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 361);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.tsMain);
            this.Name = "frmDocPdf3";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "DocPdf3 - テキストから PDF を作成";
            this.Load += new System.EventHandler(this.frmDocPdf3_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDocPdf3_FormClosing);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.ToolStripButton tsbRemove;
        private System.Windows.Forms.ToolStripButton tsbMakePdf;
        private System.Windows.Forms.ToolStripSeparator tsSeparator;
        private System.Windows.Forms.ToolStripLabel tslStatus;
        internal System.Windows.Forms.ListBox lstFiles;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.SaveFileDialog dlgSave;
    }
}
