/*
 * A label that breaks its text into lines by measured pixel width, one character at a time. It
 * sets its height from the line count and paints each line itself, with a fixed gap after each
 * line.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mixi8Control
{
    /// <summary>
    /// 自动换行的标签：行间距 LineDistance，高度随文字增长
    /// </summary>
    public class LabelTx : Label
    {
        public int LineDistance = 5;

        public LabelTx(IContainer container)
        {
            container.Add(this);
        }

        //按宽度把文字分成行
        private ArrayList GetLines()
        {
            ArrayList lines = new ArrayList();
            foreach (string para in Text.Replace("\r", "").Split('\n'))
            {
                string line = "";
                foreach (char c in para)
                {
                    // A character starts a new line once adding it would go past Width. The
                    // non-empty check keeps at least one character on each line, so a control
                    // narrower than one glyph still moves forward.
                    if (line != "" && TextRenderer.MeasureText(line + c, Font).Width > Width)
                    {
                        lines.Add(line);
                        line = "";
                    }
                    line += c;
                }
                // Added even when empty, so a blank line or a trailing newline still takes a row
                // of height.
                lines.Add(line);
            }
            return lines;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Text == "")
            {
                Height = 0;
            }
            else
            {
                // For example, Font.Height 20 and LineDistance 5 with 3 lines give Height 75. Only
                // a text change reruns this; a change of Width alone does not.
                Height = GetLines().Count * (Font.Height + LineDistance);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ArrayList lines = GetLines();
            for (int i = 0; i < lines.Count; i++)
            {
                TextRenderer.DrawText(e.Graphics, (string)lines[i], Font, new Point(0, i * (Font.Height + LineDistance)), ForeColor);
            }
        }
    }
}
