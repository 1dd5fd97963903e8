using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaltaDor
{
    /// <summary>
    /// JSKライブラリで利用するフォーム基底クラス
    /// </summary>
    public class SYTATIAFormBase : Form
    {
        /// <summary>
        /// 必要なデザイナー変数
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SYTATIAFormBase()
        {
            // Designer setup must run before any derived constructor code touches the form.
            InitializeComponent();
        }

        /// <summary>
        /// イベント：SYTATIAFormBaseロード
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">発生したイベント</param>
        private void SYTATIAFormBase_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップ
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッド
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SYTATIAFormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(484, 461);
            this.Name = "SYTATIAFormBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "フォーム";
            this.Load += new System.EventHandler(this.SYTATIAFormBase_Load);
            this.ResumeLayout(false);
        }
    }
}
