/*
 * Flat push button preset with a green background, lighter green on hover and press, white text
 * and no border, so forms can use it without styling each instance.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mixi8Control
{
public class MyButton : Button {
	private IContainer components = null;

	public MyButton()
	{
		this.BackColor = Color.FromArgb(101, 181, 45);
		this.Cursor = Cursors.Hand;
		this.FlatAppearance.BorderColor = Color.FromArgb(101, 181, 45);
		this.FlatAppearance.BorderSize = 0;
		this.FlatAppearance.MouseDownBackColor = Color.FromArgb(113,204,51);
		this.FlatAppearance.MouseOverBackColor = Color.FromArgb(113,204,51);
		this.FlatStyle = FlatStyle.Flat;
		this.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
		this.ForeColor = Color.White;
		this.UseVisualStyleBackColor = false;
		// Turning off Selectable keeps the button from taking keyboard focus when it is clicked.
		this.SetStyle(ControlStyles.Selectable, false);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
	}
}
}
