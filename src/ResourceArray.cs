/*
 * An ArrayList of Resource objects that raises NeedToSave when a resource is added, removed or
 * replaced through its typed members, and that lists the resource names in order.
 */
using System.Collections;

class ResourceArray : ArrayList
{
     public bool NeedToSave;

     /// <summary>
     /// Hiding ArrayList.Add makes calls with a Resource argument raise the flag.
     /// </summary>
     public new void Add(Resource res)
     {
          base.Add(res);
          NeedToSave = true;
     }
     public string[] Names
     {
          get
          {
               string[] strNames = new string[Count];

               // This uses the typed indexer below, so each entry is read as a Resource.
               for (int i = 0; i < Count; i++)
                    strNames[i] = this[i].Name;

               return strNames;
          }
     }
     public new void Remove(Resource res)
     {
          base.Remove(res);
          NeedToSave = true;
     }
     /// <summary>
     /// Only the first resource with a matching name is removed. Breaking right after Remove
     /// matters because continuing to enumerate an ArrayList after it changes throws an exception.
     /// </summary>
     public void Remove(string strResourceFilename)
     {
          foreach (Resource res in this)
          {
               if (res.Name == strResourceFilename)
               {
                    Remove(res);
                    NeedToSave = true;
                    break;
               }
          }
     }
     /// <summary>
     /// The typed indexer casts on read and raises the flag on write.
     /// </summary>
     public new Resource this[int i]
     {
          set
          {
               base[i] = value;
               NeedToSave = true;
          }
          get
          {
               return (Resource) base[i];
          }
     }
}
