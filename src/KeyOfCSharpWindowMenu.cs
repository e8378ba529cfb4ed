/*
 * Adds a Window menu that arranges the MDI child windows: MdiList makes Windows Forms append a
 * list of open child windows to this popup, and the Popup handler disables every item when no
 * child is open. Each arrange command is a single LayoutMdi call with the matching MdiLayout
 * value.
 */
using System;
using System.Windows.Forms;

class KeyOfCSharpWindowMenu : KeyOfCSharpFormatMenu
{
    public KeyOfCSharpWindowMenu()
    {
        // Create popup "Window" menu and identify as MdiListMenu.

        MenuItem miWindow = new MenuItem("&Window");
        miWindow.MdiList = true;
        miWindow.Popup += new EventHandler(MenuWindowOnPopup);
        Menu.MenuItems.Add(miWindow);

        // Create "Window Cascade" menu item.

        MenuItem mi = new MenuItem("&Cascade");
        mi.Click += new EventHandler(MenuWindowCascadeOnClick);
        miWindow.MenuItems.Add(mi);

        // Create "Window Tile" menu item.

        mi = new MenuItem("Tile &Horizontal");
        mi.Click += new EventHandler(MenuWindowTileHorizontalOnClick);
        miWindow.MenuItems.Add(mi);

        mi = new MenuItem("Tile &Vertical");
        mi.Click += new EventHandler(MenuWindowTileVerticalOnClick);
        miWindow.MenuItems.Add(mi);

        // Create "Window Arrange Icons" menu item.

        mi = new MenuItem("&Arrange Icons");
        mi.Click += new EventHandler(MenuWindowArrangeIconsOnClick);
        miWindow.MenuItems.Add(mi);
    }

    void MenuWindowOnPopup(object obj, EventArgs ea)
    {
        MenuItem miWindow = (MenuItem)obj;

        // With zero children there is nothing to arrange, so all items are greyed out; this is
        // recomputed each time the menu opens rather than tracked as windows open or close.
        bool bEnabled = MdiChildren.Length > 0;

        foreach (MenuItem miChild in miWindow.MenuItems)
        {
            miChild.Enabled = bEnabled;
        }
    }

    void MenuWindowCascadeOnClick(object obj, EventArgs ea)
    {
        LayoutMdi(MdiLayout.Cascade);
    }

    void MenuWindowTileHorizontalOnClick(object obj, EventArgs ea)
    {
        LayoutMdi(MdiLayout.TileHorizontal);
    }

    void MenuWindowTileVerticalOnClick(object obj, EventArgs ea)
    {
        LayoutMdi(MdiLayout.TileVertical);
    }
    void MenuWindowArrangeIconsOnClick(object obj, EventArgs ea)
    {
        LayoutMdi(MdiLayout.ArrangeIcons);
    }
}
