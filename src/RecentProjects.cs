/*
 * Keeps a most-recent-first list of up to nine project paths in registry values named
 * RecentProject0, RecentProject1 and so on, through the Registry helper class. Count stops at the
 * first missing index, so the list is the unbroken run starting at 0.
 */
using System.Collections;

class RecentProjects
{
     static string strRegistry = "RecentProject";

     public static int Count
     {
          get
          {
               int i;
               // The empty loop body only counts up until Get returns null for an index.
               for (i = 0; null != Registry.Get(strRegistry + i, typeof(string)); i++);
               return i;
          }
     }
     public static string Get(int i)
     {
          return (string) Registry.Get(strRegistry + i, typeof(string));
     }
     static void Set(int i, string str)
     {
          Registry.Set(strRegistry + i, str);
     }
     public static void Add(string str)
     {
          ArrayList list = new ArrayList();
          int count = RecentProjects.Count;
          for (int i = 0; i < count; i++)
               list.Add(Get(i));

          // Removing an existing copy means re-adding a path moves it to the front. For example,
          // [A, B, C] with B added becomes [B, A, C].
          if (list.IndexOf(str) != -1)
          {
               list.Remove(str);
          }
          list.Insert(0, str);
          // Only the first nine entries are written, so the tenth and older entries drop off the
          // list.
          count = System.Math.Min(9, list.Count);
          for (int j = 0; j < count; j++)
          {
               Set(j, (string) list[j]);
          }
     }
}
