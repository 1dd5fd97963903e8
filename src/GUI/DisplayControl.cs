/*
 * A user control with a label at (3, 6) and a 150-pixel text box at (109, 3) in a 262×25 area. It
 * exposes only the two texts as string properties. InitializeComponent runs in the constructor, so
 * both fields are set before any property is used.
 */
using System.Windows.Forms;

namespace ZaltaDor.GUI
{
    /// <summary>
    /// ラベルとテキストボックスを並べた入力コントロール
    /// </summary>
    public class DisplayControl : UserControl
    {
        private Label label;
        private TextBox textBox;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DisplayControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// テキストボックスの入力内容
        /// </summary>
        public string TextBoxText
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        /// <summary>
        /// ラベルの表示内容
        /// </summary>
        public string LabelText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッド
        /// </summary>
        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(3, 6);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(100, 12);
            // 
            // textBox
            // 
            this.textBox.Location = new System.Drawing.Point(109, 3);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(150, 19);
            // 
            // DisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label);
            this.Controls.Add(this.textBox);
            this.Name = "DisplayControl";
            this.Size = new System.Drawing.Size(262, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
