using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// The RichTextBox of a source window: line and column helpers, a scroll position that can be put
/// back, spaces for tabs and automatic indenting.
/// </summary>
internal class EditorTextBox : RichTextBox
{
     int iTabSpaces = 4;
     bool bAutoTabs = true;

     public int TabSpaces
     {
          get { return iTabSpaces; }
          set { iTabSpaces = value; }
     }

     public bool AutoTabs
     {
          get { return bAutoTabs; }
          set { bAutoTabs = value; }
     }

     public int GetColFromCharIndex(int iChar)
     {
          return iChar - GetFirstCharIndexFromLine(GetLineFromCharIndex(iChar));
     }

     public int GetCharIndexFromLine(int iLine)
     {
          return GetFirstCharIndexFromLine(iLine);
     }

     /// <summary>
     /// The view's scroll offsets in pixels. Mono's text box scrolls to the caret whenever the
     /// selection is set and has no public way to scroll back, so this goes through the scroll bars
     /// that it keeps in its fields hscroll and vscroll.
     /// </summary>
     public Point ScrollPosition
     {
          get
          {
               return new Point(GetScrollBar("hscroll").Value, GetScrollBar("vscroll").Value);
          }
          set
          {
               SetScrollValue(GetScrollBar("hscroll"), value.X);
               SetScrollValue(GetScrollBar("vscroll"), value.Y);
          }
     }

     ScrollBar GetScrollBar(string strField)
     {
          return (ScrollBar)typeof(TextBoxBase).GetField(strField,
                    BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
     }

     static void SetScrollValue(ScrollBar bar, int iValue)
     {
          bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, iValue));
     }

     // Mono raises SelectionChanged only when the text is edited, so the caret moves of the keys,
     // the mouse and the code that sets a selection (SelectionLength last) raise it here. Mono's
     // own length counts each line break of the selection twice; the selected text does not.
     public override int SelectionLength
     {
          get { return SelectedText.Length; }
          set
          {
               base.SelectionLength = value;
               OnSelectionChanged(EventArgs.Empty);
          }
     }

     // An edit made from the Edit menu (Cut, Undo) raises none either under Mono; its TextChanged
     // comes after the caret has moved.
     protected override void OnTextChanged(EventArgs ea)
     {
          base.OnTextChanged(ea);
          OnSelectionChanged(EventArgs.Empty);
     }

     protected override void OnKeyUp(KeyEventArgs kea)
     {
          base.OnKeyUp(kea);
          OnSelectionChanged(EventArgs.Empty);
     }

     protected override void OnMouseUp(MouseEventArgs mea)
     {
          base.OnMouseUp(mea);
          OnSelectionChanged(EventArgs.Empty);
     }

     protected override void OnMouseMove(MouseEventArgs mea)
     {
          base.OnMouseMove(mea);

          if (mea.Button != MouseButtons.None)
               OnSelectionChanged(EventArgs.Empty);
     }

     protected override void OnKeyDown(KeyEventArgs kea)
     {
          // Tab is typed as spaces up to the next multiple of TabSpaces columns.
          if (kea.KeyData == Keys.Tab)
          {
               SelectedText = new string(' ',
                         TabSpaces - GetColFromCharIndex(SelectionStart) % TabSpaces);
               kea.Handled = true;
               return;
          }
          base.OnKeyDown(kea);
     }

     protected override void OnKeyPress(KeyPressEventArgs kpea)
     {
          // With AutoTabs, a new line starts with the leading white space of the line it breaks.
          if (kpea.KeyChar == '\r' && AutoTabs)
          {
               int iStart = GetFirstCharIndexFromLine(GetLineFromCharIndex(SelectionStart));
               int iEnd = iStart;
               string str = Text;

               while (iEnd < SelectionStart && (str[iEnd] == ' ' || str[iEnd] == '\t'))
                    iEnd++;

               SelectedText = "\n" + str.Substring(iStart, iEnd - iStart);
               kpea.Handled = true;
               return;
          }
          base.OnKeyPress(kpea);
     }
}
