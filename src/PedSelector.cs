/*
 * Runs as a game script with a menu, opened with L, for swapping the player's model to an addon
 * ped listed in an INI file under the user's documents folder. The constructor reads that list,
 * builds the main menu with submenus for addon peds and options plus an info item, and then hooks
 * Tick and KeyDown. Picking a ped calls ChangeModel, which loads the model and reapplies the
 * weapon and invincibility options. Each tick draws the menus, and while the player is dead or
 * being arrested it switches to the stock "player_zero" model and blocks until that state ends.
 */
using System.Windows.Forms;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using GTA;
using GTA.Native;
using GTA.Math;
using NativeUI;

namespace PedSelector
{
    public class PedSelector : Script
    {
        private bool loadAllWeapons = false;
        private bool neverDies = false;

        /// <summary>
        /// Holds every value of the WeaponHash enum, in enum order, for GiveAllWeapons to hand out.
        /// </summary>
        private List<WeaponHash> weapons = new List<WeaponHash>(Enum.GetValues(typeof (WeaponHash)).Cast<WeaponHash>());
        private string PedFile = "ap_l.ini";
        /// <summary>
        /// Personal resolves to the user's documents folder, and the file there is read once, in
        /// the constructor.
        /// </summary>
        private string UserModsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Rockstar Games\\GTA V\\UserMods\\";
        private Weapon currentWeapon;
        public Hashtable GamePedsList;
        private static Reader AddonPedsList;

        MenuPool menuPool;
        /// <summary>
        /// Each weapon is given with zero ammo and equipped, so Weapons.Current is that weapon and
        /// its ammo can be raised to MaxAmmo. The final call switches to unarmed so the player is
        /// not left holding the last weapon in the list.
        /// </summary>
        public void GiveAllWeapons()
        {
            Ped playerPed = Game.Player.Character;
            foreach (var weaponHash in weapons)
            {
                playerPed.Weapons.Give(weaponHash, 0, true, true);
                currentWeapon = playerPed.Weapons.Current;
                currentWeapon.Ammo = currentWeapon.MaxAmmo;
            }
            Function.Call(Hash.SET_CURRENT_PED_WEAPON, playerPed.Handle, (uint)WeaponHash.Unarmed, true);
        }
        /// <summary>
        /// Copies the flag to IsInvincible, so calling it after the box is unchecked also turns
        /// invincibility off.
        /// </summary>
        public void MaxHealth()
        {
            Game.Player.Character.IsInvincible = neverDies;
        }

        public PedSelector()
        {
            AddonPedsList = new Reader(UserModsFolder + PedFile);
            GamePedsList = GamePeds.Peds();
            menuPool = new MenuPool();
            // The subtitle shows how many entries the INI reader stored.
            UIMenu mainMenu = new UIMenu("Ped Selector", "~b~" + AddonPedsList.Data.Count() + " Addon Peds Loaded");

            menuPool.Add(mainMenu);

            AddonModelsMenu(mainMenu);
            OptionsMenu(mainMenu);
            AboutMenu(mainMenu);

            // Runs after all submenus and items exist, so the item indexes cover everything added
            // above.
            menuPool.RefreshIndex();

            Tick += OnTick;

            KeyDown += (o, e) => {
                // An open main menu counts as open, so L only opens it, and closing is left to the
                // menu's own controls.
                if (e.KeyCode == Keys.L && !menuPool.IsAnyMenuOpen())
                    mainMenu.Visible = !mainMenu.Visible;
            };
        }

        public void AddonModelsMenu(UIMenu menu)
        {
            var NPCs = menuPool.AddSubMenu(menu, "Addon Peds", "Change your current player model to a custom addon model.");
            var Ped_List = AddonPedsList.Data.Keys.ToList<string>();
            // The labels are shown sorted, whatever their order in the file.
            Ped_List.Sort();

            foreach (var ped in Ped_List)
            {
                NPCs.AddItem(new UIMenuItem(ped));
            }

            NPCs.OnItemSelect += (sender, item, index) =>
            {
                if (item == sender.MenuItems[index])
                {
                    // The label is a dictionary key, so each label maps to exactly one model name.
                    ChangeModel(AddonPedsList.Data[item.Text]);
                }            
            };
        }

        public void OptionsMenu(UIMenu menu)
        {
            var OptionsMnu = menuPool.AddSubMenu(menu, "Options", "Change model settings.");
            var loadAllWeaponsItem = new UIMenuCheckboxItem("Load All Weapons", loadAllWeapons, "Auto load all weapons when user changes the ped model.");
            var neverDiesItem = new UIMenuCheckboxItem("Never Dies", neverDies, "Player never dies.");

            OptionsMnu.AddItem(loadAllWeaponsItem);
            OptionsMnu.AddItem(neverDiesItem);

            // Checking Load All Weapons gives the weapons at once, and unchecking it only stops
            // later model changes from giving them, without taking any away.
            OptionsMnu.OnCheckboxChange += (sender, item, checked_) =>
            {
                if (item == loadAllWeaponsItem)
                {
                    loadAllWeapons = checked_;
                    if(loadAllWeapons)
                    {
                        GiveAllWeapons();
                    }
                }
                else if(item == neverDiesItem)
                {
                    neverDies = checked_;
                    MaxHealth();
                }
            };
        }

        public void AboutMenu(UIMenu menu)
        {
            var infoItem = new UIMenuItem("Info", "Information about Ped Selector 2.0 and AddonPeds");
            
            menu.AddItem(infoItem);

            // This handler is on the main menu, so it fires for each item selected there and acts
            // only on the info item.
            menu.OnItemSelect += (sender, item, index) =>
            {
                if (item == infoItem)
                {
                    BigMessageThread.MessageInstance.ShowSimpleShard("Info", "Ped Selector 2.0 and AddonPeds\rDeveloped by Sam 'Pixelsmith' - http://pedtools.example", 5000);
                }
            };
            
        }

        private void ChangeModel(string PedModel, bool AllowStuff = true)
        {
            Model model = new Model(PedModel);
            // Asks the game to stream the model in, and the check below decides whether to wait
            // for it.
            model.Request(500);

            // Only a model found in the game archive and valid is used, and the load loop below
            // polls every 100 ms with no limit.
            if (model.IsInCdImage && model.IsValid)
            {
                while (!model.IsLoaded) Wait(100);
                Function.Call(Hash.SET_PLAYER_MODEL, Game.Player, model.Hash);
                Function.Call(Hash.SET_PED_DEFAULT_COMPONENT_VARIATION, Game.Player.Character.Handle);
                // ResetModel passes false so that the fallback model does not get the weapon or
                // invincibility options.
                if (AllowStuff)
                {
                    if (loadAllWeapons)
                    {
                        GiveAllWeapons();
                    }
                    if (neverDies)
                    {
                        MaxHealth();
                    }
                }
            } 
            else
            {
                UI.Notify("The model was not found or is invalid.");
            }

            // Runs in both branches, so the model is released whether or not the switch happened.
            model.MarkAsNoLongerNeeded();
        }

        private void ResetModel()
        {
            Player player = Game.Player;
            Ped ped = player.Character;
            if (!ped.Exists()) return;

            // Death or arrest triggers a one second wait, a switch to the stock model, and then a
            // loop that yields each frame until neither state holds, which keeps this from
            // repeating every tick.
            if (ped.IsDead || Function.Call<bool>(Hash.IS_PLAYER_BEING_ARRESTED, player.Handle, true))
            {
                UI.Notify("AddonPeds - Turning player model to normal to avoid game crashes!");
                Script.Wait(1000);
                ChangeModel("player_zero", false);
                while (player.IsDead || Function.Call<bool>(Hash.IS_PLAYER_BEING_ARRESTED, player.Handle, true)) Script.Wait(0);
            }
        }
        private void OnTick(object sender, EventArgs e)
        {
            // Menus are drawn and handled first, then the reset check runs on the same tick.
            menuPool.ProcessMenus();
            ResetModel();
        }
    }
}
