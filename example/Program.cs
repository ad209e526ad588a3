// Does the script host's part outside the game: fills the stand-in game's models, creates the script and
// runs one frame for each line of standard input (a key name, or die or arrest).
using System;
using System.IO;
using System.Windows.Forms;
using GTA;

class Program
{
    static void Main()
    {
        Model.CdImage.UnionWith(File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "models.txt"));
        var script = new PedSelector.PedSelector();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Keys key = Keys.None;
            if (line == "die") Game.Player.Character.IsDead = true;
            else if (line == "arrest") Game.Player.IsBeingArrested = true;
            else if (!Enum.TryParse(line, true, out key))
            {
                Console.WriteLine("unknown key: " + line);
                continue;
            }
            script.RunFrame(key);
            var ped = Game.Player.Character;
            Console.WriteLine("player: " + ped.Model.Name + (ped.IsInvincible ? ", invincible" : ", not invincible") + ", weapons: "
                + string.Join(" ", ped.Weapons.Held.Keys) + ", current: " + ped.Weapons.Current.Hash);
        }
    }
}
