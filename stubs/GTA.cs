// Stand-in for the game's .NET script host API (namespaces GTA, GTA.Native, GTA.Math). It is not the game:
// it holds a small game state (the player, their ped, the models of the game's CD image, the key pressed in
// this frame) so that the script's code runs and its results can be seen. Notices are written as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GTA
{
    public class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;

        // The game goes on while a script waits: a dead or arrested player is back on their feet.
        public static void Wait(int ms)
        {
            Game.Player.Character.IsDead = false;
            Game.Player.IsBeingArrested = false;
        }

        // The host's part: one frame, with the key pressed in it (Keys.None for none).
        public void RunFrame(Keys key)
        {
            Game.PressedKey = key;
            if (key != Keys.None) KeyDown?.Invoke(this, new KeyEventArgs(key));
            Tick?.Invoke(this, EventArgs.Empty);
            Game.PressedKey = Keys.None;
        }
    }

    public static class Game
    {
        public static Player Player = new Player();
        public static Keys PressedKey;

        public static bool IsKeyPressed(Keys key)
        {
            return PressedKey == key;
        }
    }

    public class Player
    {
        public Ped Character = new Ped(new Model("player_zero"));
        public bool IsBeingArrested;
        public int Handle;
        public bool IsDead => Character.IsDead;
    }

    public class Ped
    {
        static int lastHandle;
        // The peds in the world.
        public static List<Ped> All = new List<Ped>();

        public int Handle = ++lastHandle;
        public Model Model;
        public bool IsDead, IsInvincible;
        public WeaponCollection Weapons = new WeaponCollection();

        public Ped(Model model)
        {
            Model = model;
            All.Add(this);
        }

        public bool Exists()
        {
            return All.Contains(this);
        }
    }

    public enum WeaponHash : uint { Unarmed, Knife, Pistol, SMG, AssaultRifle, RPG }

    public class Weapon
    {
        static readonly int[] maxAmmo = { 0, 0, 250, 500, 750, 20 };
        public WeaponHash Hash;
        public int Ammo;
        public int MaxAmmo => maxAmmo[(int)Hash];

        public Weapon(WeaponHash hash)
        {
            Hash = hash;
        }
    }

    public class WeaponCollection
    {
        public Dictionary<WeaponHash, Weapon> Held = new Dictionary<WeaponHash, Weapon>();
        public Weapon Current = new Weapon(WeaponHash.Unarmed);

        public Weapon Give(WeaponHash hash, int ammo, bool equipNow, bool isAmmoLoaded)
        {
            Weapon weapon;
            if (!Held.TryGetValue(hash, out weapon)) Held[hash] = weapon = new Weapon(hash);
            weapon.Ammo += ammo;
            if (equipNow) Current = weapon;
            return weapon;
        }
    }

    public class Model
    {
        // The model names in the game's CD image.
        public static HashSet<string> CdImage = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public string Name;
        public bool IsLoaded;

        public Model(string name)
        {
            Name = name;
        }

        public bool IsInCdImage => CdImage.Contains(Name);
        public bool IsValid => IsInCdImage;

        public int Hash => Name.ToLowerInvariant().GetHashCode();

        public void Request(int timeout)
        {
            IsLoaded = IsInCdImage;
        }

        public void MarkAsNoLongerNeeded()
        {
            IsLoaded = false;
        }
    }

    public static class UI
    {
        public static void Notify(string message)
        {
            Console.WriteLine("[notice] " + message);
        }

        public static void Notify(string message, bool blinking)
        {
            Notify(message);
        }
    }
}

namespace GTA.Native
{
    public enum Hash : ulong { SET_PLAYER_MODEL, SET_PED_DEFAULT_COMPONENT_VARIATION, SET_CURRENT_PED_WEAPON, IS_PLAYER_BEING_ARRESTED }

    public static class Function
    {
        public static void Call(Hash hash, params object[] args)
        {
            Call<object>(hash, args);
        }

        public static T Call<T>(Hash hash, params object[] args)
        {
            switch (hash)
            {
                case Hash.SET_PLAYER_MODEL:
                    var player = (Player)args[0];
                    Ped.All.Remove(player.Character);
                    player.Character = new Ped(new Model(Model.CdImage.First(name => new Model(name).Hash == (int)args[1])));
                    break;
                case Hash.SET_CURRENT_PED_WEAPON:
                    var weapons = Ped.All.Find(ped => ped.Handle == (int)args[0]).Weapons;
                    Weapon weapon;
                    if (weapons.Held.TryGetValue((WeaponHash)(uint)args[1], out weapon)) weapons.Current = weapon;
                    break;
                case Hash.IS_PLAYER_BEING_ARRESTED:
                    return (T)(object)Game.Player.IsBeingArrested;
            }
            return default(T);
        }
    }
}

namespace GTA.Math
{
    public struct Vector3
    {
    }
}
