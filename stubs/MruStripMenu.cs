// Stand-in for the "MruStripMenu" most-recently-used files menu (MruStripMenu, MruStripMenuInline):
// the recent files, kept under a registry key of the current user, shown as menu entries
// "1 path"... that call a handler with the entry's number and file name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

public class MruStripMenu
{
    public delegate void ClickedHandler(int number, string filename);

    protected readonly ToolStripMenuItem recentFileMenuItem;
    protected readonly ClickedHandler clickedHandler;
    protected readonly string registryKeyName;
    protected readonly int maxEntries;
    protected readonly List<string> files = new List<string>();

    /// <summary>The entries go into recentFileMenuItem's submenu.</summary>
    public MruStripMenu(ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, int maxEntries)
    {
        this.recentFileMenuItem = recentFileMenuItem;
        this.clickedHandler = clickedHandler;
        this.registryKeyName = registryKeyName;
        this.maxEntries = Math.Max(1, maxEntries);
        LoadFromRegistry();
    }

    /// <summary>Moves entry number (0 is the first) to the top.</summary>
    public void SetFirstFile(int number)
    {
        if (number <= 0 || number >= files.Count) return;
        string f = files[number];
        files.RemoveAt(number);
        files.Insert(0, f);
        Rebuild();
    }

    /// <summary>Puts the file at the top, taking out an earlier entry of it; entries past maxEntries go.</summary>
    public void AddFile(string filename)
    {
        filename = Path.GetFullPath(filename);
        files.Remove(filename);
        files.Insert(0, filename);
        if (files.Count > maxEntries) files.RemoveRange(maxEntries, files.Count - maxEntries);
        Rebuild();
    }

    public void RemoveFile(int number)
    {
        if (number < 0 || number >= files.Count) return;
        files.RemoveAt(number);
        Rebuild();
    }

    /// <summary>Writes the entries as values File1, File2... of the key, replacing what was there.</summary>
    public void SaveToRegistry()
    {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKeyName))
        {
            if (key == null) return;
            foreach (string name in key.GetValueNames())
                if (name.StartsWith("File")) key.DeleteValue(name, false);
            for (int i = 0; i < files.Count; i++) key.SetValue("File" + (i + 1), files[i]);
        }
    }

    private void LoadFromRegistry()
    {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKeyName))
        {
            if (key != null)
                for (int i = 1; i <= maxEntries; i++)
                {
                    var f = key.GetValue("File" + i) as string;
                    if (string.IsNullOrEmpty(f)) break;
                    files.Add(f);
                }
        }
        Rebuild();
    }

    protected ToolStripMenuItem[] MakeItems()
    {
        var items = new ToolStripMenuItem[files.Count];
        for (int i = 0; i < files.Count; i++)
        {
            int number = i;
            string file = files[i];
            string text = (i < 9 ? "&" : "") + (i + 1) + " " + ShortName(file);
            items[i] = new ToolStripMenuItem(text, null, (s, e) => clickedHandler(number, file)) { ToolTipText = file, Tag = this };
        }
        return items;
    }

    private static string ShortName(string path)
    {
        if (path.Length <= 60) return path;
        string name = Path.GetFileName(path);
        string root = Path.GetPathRoot(path);
        return root + "..." + Path.DirectorySeparatorChar + name;
    }

    protected virtual void Rebuild()
    {
        recentFileMenuItem.DropDownItems.Clear();
        recentFileMenuItem.DropDownItems.AddRange(MakeItems());
        recentFileMenuItem.Enabled = files.Count > 0;
    }
}

/// <summary>The entries stand in the owning menu itself, in place of recentFileMenuItem, which is
/// shown (disabled) only while the list is empty.</summary>
public class MruStripMenuInline : MruStripMenu
{
    private ToolStripMenuItem owningMenu;

    public MruStripMenuInline(ToolStripMenuItem owningMenu, ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, int maxEntries)
        : base(recentFileMenuItem, clickedHandler, registryKeyName, maxEntries)
    {
        this.owningMenu = owningMenu;
        Rebuild();
    }

    protected override void Rebuild()
    {
        if (owningMenu == null) return; // called by the base constructor; done again once the menu is known
        var dropDown = owningMenu.DropDownItems;
        for (int i = dropDown.Count - 1; i >= 0; i--)
            if (dropDown[i].Tag == this) dropDown.RemoveAt(i);
        int at = dropDown.IndexOf(recentFileMenuItem) + 1;
        foreach (var item in MakeItems()) dropDown.Insert(at++, item);
        recentFileMenuItem.Visible = files.Count == 0;
        recentFileMenuItem.Enabled = false;
    }
}
