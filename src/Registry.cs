/*
 * Stores settings as named values under one key of the current user's registry hive and reads them
 * back by name and type. Set splits composite values into several values: int arrays into _00, _01
 * and so on, colours into _R, _G and _B, fonts into _Name, _Size and _Style, rectangles into X, Y,
 * CX and CY suffixes, and enums into ints. Get must be called with the same type to reassemble
 * them, and it returns null if the key or any part is missing. The three-argument overload
 * substitutes a default for that null. GetRoot reads the default value of a key under the classes
 * root instead.
 */
using System;
using System.Collections;
using System.Drawing;
using Microsoft.Win32;

class Registry
{
     const string strRegKey = "Software\\Petzold\\Key of CSharp";

     public static void Set(string strName, object obj)
     {
          RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strRegKey, true);

          // The key is created on the first write if it does not yet exist.
          if (rk == null)
               rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strRegKey);
          
          if (obj is int[])
          {
               int[] at = (int[]) obj;
               // For example, "Widths" with {10, 20} stores "Widths_00" = 10 and "Widths_01" = 20.
               // The D2 format pads each index to two digits.
               for (int i = 0; i < at.Length; i++)
                    Set(strName + "_" + i.ToString("D2"), at[i]);
          }
          else if (obj is Color)
          {
               Color clr = (Color) obj;
               rk.SetValue(strName + "_R", (int) clr.R);
               rk.SetValue(strName + "_G", (int) clr.G);
               rk.SetValue(strName + "_B", (int) clr.B);
          }
          else if (obj is Font)
          {
               Font fnt = (Font) obj;
               rk.SetValue(strName + "_Name", fnt.Name);
               // SizeInPoints is a float, which SetValue stores as text. That is why Get parses it
               // back with float.Parse.
               rk.SetValue(strName + "_Size", fnt.SizeInPoints);
               // Style is an enum, so this recursive call reaches the Enum branch and stores it as
               // an int.
               Set(strName + "_Style", fnt.Style);
          }
          else if (obj is Rectangle)
          {
               Rectangle rect = (Rectangle) obj;
               rk.SetValue(strName + "X", rect.X);
               rk.SetValue(strName + "Y", rect.Y);
               rk.SetValue(strName + "CX", rect.Width);
               rk.SetValue(strName + "CY", rect.Height);
          }
          else if (obj is Enum)
          {
               rk.SetValue(strName, (int) obj);
          }
          else
               rk.SetValue(strName, obj);
          
          rk.Close();
     }

     public static object Get(string strName, Type type, object objDefault)
     {
          object obj = Get(strName, type);

          if (obj == null)
               obj = objDefault;

          return obj;
     }
     public static object Get(string strName, Type type)
     {
          object obj;
          RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strRegKey);

          if (rk == null)
          {
               // With no key, every type reads as missing.
               obj = null;
          }
          else if (type == typeof(bool))
          {
               // A bool goes through the final branch of Set and is stored as text such as "True",
               // so it is parsed back here.
               object value = rk.GetValue(strName);
               if (value == null)
                    obj = null;
               else
                    obj = Boolean.Parse((string) value);
          }
          else if (type == typeof(int[]))
          {
               ArrayList list = new ArrayList();
               int i = 0;

               // Values are read at consecutive indexes until the first gap. If even index 00 is
               // missing, the result is null rather than an empty array.
               while (true)
               {
                    object value = rk.GetValue(strName + "_" + i.ToString("D2"));
                    if (value == null)
                         break;
                    list.Add((int) value);
                    i++;
               }
               if (i == 0)
                    obj = null;
               else
                    obj = list.ToArray(typeof(int));
          }
          else if (type == typeof(Color))
          {
               object R = rk.GetValue(strName + "_R");
               object G = rk.GetValue(strName + "_G");
               object B = rk.GetValue(strName + "_B");

               if (R == null || G == null || B == null)
                    obj = null;
               else
                    obj = Color.FromArgb((int) R, (int) G, (int) B);
          }
          else if (type == typeof(Font))
          {
               object Family   = rk.GetValue(strName + "_Name");
               object Size     = rk.GetValue(strName + "_Size");
               object Style    = rk.GetValue(strName + "_Style");

               if (Family == null || Size == null || Style == null)
                    obj = null;
               else 
                    obj = new Font((string) Family, float.Parse((string) Size), (FontStyle) (int)Style);

          }
          else if (type == typeof(Rectangle))
          {
               object x  = rk.GetValue(strName + "X");
               object y  = rk.GetValue(strName + "Y");
               object cx = rk.GetValue(strName + "CX");
               object cy = rk.GetValue(strName + "CY");

               if (x == null || y == null || cx == null || cy == null)
                    obj = null;
               else
                    obj = new Rectangle((int) x, (int) y, (int) cx, (int) cy);
          }
          else
               obj = rk.GetValue(strName);

          // The key is null when it was never created, so it is closed only when it was opened.
          if (rk != null)
               rk.Close();
          
          return obj;
     }
     
     public static string GetRoot(string strName)
     {
          // The default value is read by passing null as the value name. The result is null if the
          // key is absent or the value is not a string.
          RegistryKey rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strName);
          
          if (rk == null)
               return null;
          
          String str = rk.GetValue(null) as String;
          rk.Close();
          return str;
     }
}
