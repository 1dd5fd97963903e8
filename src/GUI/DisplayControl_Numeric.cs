/*
 * A label and a NumericUpDown laid out like the other input controls. Unlike those, it hands out
 * the NumericUpDown itself, so callers set Minimum, Maximum, Value or Text on it directly. Until
 * they do, the NumericUpDown defaults of 0 to 100 apply.
 */
using System.Windows.Forms;

namespace ZaltaDor.GUI
{
    /// <summary>
    /// ラベルと数値入力ボックスを並べた入力コントロール
    /// </summary>
    public class DisplayControl_Numeric : UserControl
    {
        private Label label;
        private NumericUpDown numericUpDown;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DisplayControl_Numeric()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 数値入力ボックス
        /// </summary>
        public NumericUpDown NumericUpDown
        {
            get { return numericUpDown; }
        }

        /// <summary>
        /// ラベルの表示内容
        /// </summary>
        public string DisplayLabelText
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
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(3, 6);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(100, 12);
            // 
            // numericUpDown
            // 
            this.numericUpDown.Location = new System.Drawing.Point(109, 3);
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.Size = new System.Drawing.Size(150, 19);
            // 
            // DisplayControl_Numeric
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label);
            this.Controls.Add(this.numericUpDown);
            this.Name = "DisplayControl_Numeric";
            this.Size = new System.Drawing.Size(262, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
