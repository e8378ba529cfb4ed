/*
 * A check box bound to a Reference, labelled with the hint path for private references and with
 * the name for all others.
 */
using System.Windows.Forms;

internal class ReferenceCheckBox : CheckBox
{
     public Reference Reference
     {
          set
          {
               // The label is set only when a Reference is assigned, so later changes to that
               // Reference's fields do not update it.
               refr = value;
               if (refr.Private)
                    Text = refr.HintPath;
               else
                    Text = refr.Name;
          }
          get
          {
               return refr;
          }
     }
     Reference refr = null;

     public ReferenceCheckBox()
	     {
     }
     public ReferenceCheckBox(Reference refr)
     {
          Reference = refr;
     }
}
