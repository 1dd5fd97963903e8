/*
 * A label and a combo box laid out like the text-box variant. Because DropDownStyle is left at its
 * default, the combo box is editable. ComboBoxText therefore reads and sets the typed or shown
 * text, not a selected index or item.
 */
using System.Windows.Forms;

namespace ZaltaDor.GUI
{
    /// <summary>
    /// ラベルとコンボボックスを並べた入力コントロール
    /// </summary>
    public class DisplayControl_ComboBox : UserControl
    {
        private Label label;
        private ComboBox comboBox;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DisplayControl_ComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// コンボボックスの入力内容
        /// </summary>
        public string ComboBoxText
        {
            get { return comboBox.Text; }
            set { comboBox.Text = value; }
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
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(3, 6);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(100, 12);
            // 
            // comboBox
            // 
            this.comboBox.Location = new System.Drawing.Point(109, 3);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(150, 20);
            // 
            // DisplayControl_ComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label);
            this.Controls.Add(this.comboBox);
            this.Name = "DisplayControl_ComboBox";
            this.Size = new System.Drawing.Size(262, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
