/*
 * An ArrayList of Reference objects that raises NeedToSave when its typed indexer, Add or Remove
 * changes the list, and that lists the hint paths passed to the compiler.
 */
using System.Collections;

class ReferencesArray : ArrayList
{
     public bool NeedToSave;

     public new Reference this[int i]
     {
          set
          {
               base[i] = value;
               NeedToSave = true;
          }
          get
          {
               return (Reference) base[i];
          }
     }
     /// <summary>
     /// Calls with a Reference argument resolve to this overload rather than to ArrayList.Add, so
     /// the flag is raised.
     /// </summary>
     public void Add(Reference refr)
     {
          base.Add(refr);
          NeedToSave = true;
     }
     public void Remove(Reference refr)
     {
          base.Remove(refr);
          NeedToSave = true;
     }
     /// <summary>
     /// The paths come back in list order. A non-private reference loaded without a HintPath yields
     /// Name + ".dll", for example "System.dll".
     /// </summary>
     public string[] FileNames
     {
          get
          {
               string[] Names = new string[Count];

               for (int i = 0; i < Count; i++)
                    Names[i] = this[i].HintPath;

               return Names;
          }
     }
}
