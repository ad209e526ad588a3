// Stand-in for the NativeUI menu library, written from the script's calls: the open menu is steered with the
// keys pressed in this frame (Up, Down, Enter, Back) and drawn as text; the shard is written as text too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GTA;

namespace NativeUI
{
    public delegate void ItemSelectEvent(UIMenu sender, UIMenuItem selectedItem, int index);
    public delegate void ItemCheckboxEvent(UIMenu sender, UIMenuCheckboxItem checkboxItem, bool Checked);

    public class MenuPool
    {
        readonly List<UIMenu> menus = new List<UIMenu>();

        public void Add(UIMenu menu)
        {
            menus.Add(menu);
        }

        public UIMenu AddSubMenu(UIMenu menu, string text, string description)
        {
            var item = new UIMenuItem(text, description);
            var subMenu = new UIMenu(menu.Title, text) { Parent = menu };
            menu.AddItem(item);
            menu.SubMenus[item] = subMenu;
            Add(subMenu);
            return subMenu;
        }

        public void RefreshIndex()
        {
            foreach (var menu in menus) menu.Index = 0;
        }

        public bool IsAnyMenuOpen()
        {
            return menus.Any(menu => menu.Visible);
        }

        public void ProcessMenus()
        {
            // Only the first visible menu is steered and drawn, as console text; NativeUI handles
            // and draws every visible menu on screen.
            menus.FirstOrDefault(menu => menu.Visible)?.Process();
            menus.FirstOrDefault(menu => menu.Visible)?.Draw();
        }
    }

    public class UIMenu
    {
        public string Title, Subtitle;
        public bool Visible;
        public List<UIMenuItem> MenuItems = new List<UIMenuItem>();
        public event ItemSelectEvent OnItemSelect;
        public event ItemCheckboxEvent OnCheckboxChange;
        internal UIMenu Parent;
        internal Dictionary<UIMenuItem, UIMenu> SubMenus = new Dictionary<UIMenuItem, UIMenu>();
        internal int Index;

        public UIMenu(string title, string subtitle)
        {
            Title = title;
            Subtitle = subtitle;
        }

        public void AddItem(UIMenuItem item)
        {
            MenuItems.Add(item);
        }

        internal void Process()
        {
            int count = MenuItems.Count;
            if (Game.IsKeyPressed(Keys.Back))
            {
                Visible = false;
                if (Parent != null) Parent.Visible = true;
            }
            else if (count == 0) return;
            else if (Game.IsKeyPressed(Keys.Up)) Index = (Index + count - 1) % count;
            else if (Game.IsKeyPressed(Keys.Down)) Index = (Index + 1) % count;
            else if (Game.IsKeyPressed(Keys.Enter))
            {
                var item = MenuItems[Index];
                var checkbox = item as UIMenuCheckboxItem;
                UIMenu subMenu;
                if (checkbox != null)
                {
                    checkbox.Checked = !checkbox.Checked;
                    OnCheckboxChange?.Invoke(this, checkbox, checkbox.Checked);
                }
                else OnItemSelect?.Invoke(this, item, Index);
                if (SubMenus.TryGetValue(item, out subMenu))
                {
                    Visible = false;
                    subMenu.Visible = true;
                }
            }
        }

        internal void Draw()
        {
            Console.WriteLine("== " + Title + " | " + Subtitle);
            for (int i = 0; i < MenuItems.Count; i++)
                Console.WriteLine((i == Index ? " > " : "   ") + MenuItems[i]);
        }
    }

    public class UIMenuItem
    {
        public string Text, Description;

        public UIMenuItem(string text) : this(text, "")
        {
        }

        public UIMenuItem(string text, string description)
        {
            Text = text;
            Description = description;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class UIMenuCheckboxItem : UIMenuItem
    {
        public bool Checked;

        public UIMenuCheckboxItem(string text, bool check, string description) : base(text, description)
        {
            Checked = check;
        }

        public override string ToString()
        {
            return (Checked ? "[x] " : "[ ] ") + Text;
        }
    }

    public class BigMessageThread
    {
        public static BigMessageHandler MessageInstance = new BigMessageHandler();
    }

    public class BigMessageHandler
    {
        public void ShowSimpleShard(string title, string subtitle, int time)
        {
            // This only prints the time; NativeUI shows the shard on screen for that many
            // milliseconds.
            Console.WriteLine("[shard, " + time + " ms] " + title + ": " + subtitle.Replace('\r', '\n'));
        }
    }
}
