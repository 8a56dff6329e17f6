/*
 * A modal prompt with one question label, one text box and OK/Cancel buttons whose DialogResult
 * values close the dialog. Callers set the title, question and starting answer through SetText
 * before showing it, then read the edited text with GetAnswer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrariVio
{
	public class SingleItemForm : Form
	{
		private System.ComponentModel.IContainer components;
		private Button okb_btn;
		private Button canc_btn;
		private Label q_lbl;
		private TextBox ans_box;
		public SingleItemForm()
		{
			InitializeComponent();
		}
		public void SetText(string Title, string Question, string Answer)
		{
			this.Text = Title;
			q_lbl.Text = Question;
			ans_box.Text = Answer;
		}
		public string GetAnswer()
		{
			return ans_box.Text;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
		this.okb_btn = new Button();
		this.canc_btn = new Button();
		this.q_lbl = new Label();
		this.ans_box = new TextBox();
		this.SuspendLayout();
		// 
		// okb_btn
		// 
		this.okb_btn.DialogResult = DialogResult.OK;
		this.okb_btn.Location = new Point(213, 120);
		this.okb_btn.Name = "okb_btn";
		this.okb_btn.Size = new Size(75, 23);
		this.okb_btn.TabIndex = 0;
		this.okb_btn.Text = "OK";
		this.okb_btn.UseVisualStyleBackColor = true;
		// 
		// canc_btn
		// 
		this.canc_btn.DialogResult = DialogResult.Cancel;
		this.canc_btn.Location = new Point(295, 120);
		this.canc_btn.Name = "canc_btn";
		this.canc_btn.Size = new Size(75, 23);
		this.canc_btn.TabIndex = 1;
		this.canc_btn.Text = "Cancel";
		this.canc_btn.UseVisualStyleBackColor = true;
		// 
		// q_lbl
		// 
		this.q_lbl.AutoSize = true;
		this.q_lbl.Location = new Point(12, 27);
		this.q_lbl.Name = "q_lbl";
		this.q_lbl.Size = new Size(49, 13);
		this.q_lbl.TabIndex = 2;
		this.q_lbl.Text = "Question";
		// 
		// ans_box
		// 
		this.ans_box.Location = new Point(12, 85);
		this.ans_box.Name = "ans_box";
		this.ans_box.Size = new Size(362, 20);
		this.ans_box.TabIndex = 3;
		// 
		// GRE_Tunnel_Dlg
		// 
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(388, 161);
		this.Controls.Add(this.ans_box);
		this.Controls.Add(this.q_lbl);
		this.Controls.Add(this.canc_btn);
		this.Controls.Add(this.okb_btn);
		this.Name = "GRE_Tunnel_Dlg";
		this.Text = "BrariVio input";
		this.ResumeLayout(false);
		this.PerformLayout();
		}
		#endregion
	}
}
