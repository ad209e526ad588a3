/*
 * Tests drive the script one frame at a time and check what it prints and what it leaves on the
 * player. Start writes or deletes the ini, resets the game state and redirects the console, then
 * builds the script, so notices printed while the script is built are captured. Press clears that
 * capture, runs one frame per key and returns only those frames' text. Game.Player, Model.CdImage
 * and the console writer are static, so every test calls Start first.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using Xunit;

public class PedSelectorTests
{
    /// <summary>
    /// The script reads ap_l.ini from here; the count of 3 in the first test comes from the file
    /// written here.
    /// </summary>
    static readonly string Dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Rockstar Games/GTA V/UserMods/";
    readonly StringWriter output = new StringWriter();
    PedSelector.PedSelector script;

    static Ped Player => Game.Player.Character;

    /// <summary>
    /// The default ini holds three name|model lines, plus a # line, an empty line and a / line that
    /// the count of 3 shows are not peds; no_such_model is kept out of the CD image.
    /// </summary>
    void Start(string ini = "Zed|ig_two\n#comment\n\n/other\nAlpha|ig_one\nMissing|no_such_model\n")
    {
        Directory.CreateDirectory(Dir);
        if (ini == null) File.Delete(Dir + "ap_l.ini");
        else File.WriteAllText(Dir + "ap_l.ini", ini);
        Model.CdImage.UnionWith(new[] { "player_zero", "ig_one", "ig_two" });
        // A fresh Player brings a new player_zero ped, so weapons, invincibility and model from an
        // earlier test do not carry over.
        Game.Player = new Player();
        Console.SetOut(output);
        script = new PedSelector.PedSelector();
    }

    string Press(params Keys[] keys)
    {
        output.GetStringBuilder().Clear();
        foreach (var key in keys) script.RunFrame(key);
        return output.ToString();
    }

    [Fact]
    public void IniInDocumentsGivesTheAddonCount()
    {
        Start();
        Assert.Contains("3 Addon Peds Loaded", Press(Keys.L));
    }

    [Fact]
    public void LOpensTheMainMenuAndLeavesAnOpenMenuOpen()
    {
        Start();
        // With no menu open, Down prints nothing and does not move the main menu's index, so L
        // then opens it on Addon Peds.
        Assert.Equal("", Press(Keys.Down));
        Assert.Contains(" > Addon Peds\n   Options\n   Info", Press(Keys.L));
        // A second L leaves the menu open, so it is drawn again.
        Assert.Contains("Info", Press(Keys.L));
    }

    [Fact]
    public void AddonPedsAreSortedAndSelectingOneChangesTheModel()
    {
        Start();
        // The ini lists Zed first, but the submenu shows the names in alphabetical order.
        Assert.Contains(" > Alpha\n   Missing\n   Zed", Press(Keys.L, Keys.Enter));
        var before = Player;
        Assert.Contains("[notice] The model was not found or is invalid.", Press(Keys.Down, Keys.Enter));
        // Missing (index 1) names a model outside the CD image, so the notice is shown and the
        // same ped object stays the player.
        Assert.Same(before, Player);
        Press(Keys.Down, Keys.Enter);
        Assert.Equal("ig_two", Player.Model.Name);
    }

    [Fact]
    public void LoadAllWeaponsGivesEveryWeaponFullAndAgainAfterAModelChange()
    {
        Start();
        // L, Down and Enter open Options, and the second Enter ticks its first item, Load All
        // Weapons.
        Assert.Contains("[x] Load All Weapons", Press(Keys.L, Keys.Down, Keys.Enter, Keys.Enter));
        var weapons = Player.Weapons;
        Assert.Equal(Enum.GetValues(typeof(WeaponHash)).Length, weapons.Held.Count);
        Assert.All(weapons.Held.Values, weapon => Assert.Equal(weapon.MaxAmmo, weapon.Ammo));
        // 250 is the pistol's maximum in the weapon table, and giving weapons does not equip one.
        Assert.Equal(250, weapons.Held[WeaponHash.Pistol].Ammo);
        Assert.Equal(WeaponHash.Unarmed, weapons.Current.Hash);
        // Back reopens the main menu still on Options; Up and Enter open Addon Peds, and Enter
        // picks Alpha, whose new ped gets every weapon again.
        Press(Keys.Back, Keys.Up, Keys.Enter, Keys.Enter);
        Assert.Equal("ig_one", Player.Model.Name);
        Assert.Equal(20, Player.Weapons.Held[WeaponHash.RPG].Ammo);
    }

    [Fact]
    public void NeverDiesTogglesInvincibilityAndHoldsAfterAModelChange()
    {
        Start();
        Press(Keys.L, Keys.Down, Keys.Enter, Keys.Down, Keys.Enter);
        Assert.True(Player.IsInvincible);
        Press(Keys.Enter);
        Assert.False(Player.IsInvincible);
        // Never Dies is ticked on again before the model change, while Load All Weapons was never
        // ticked, so the new ped is invincible and unarmed.
        Press(Keys.Enter, Keys.Back, Keys.Up, Keys.Enter, Keys.Enter);
        Assert.Equal("ig_one", Player.Model.Name);
        Assert.True(Player.IsInvincible);
        Assert.Empty(Player.Weapons.Held);
    }

    [Fact]
    public void InfoShowsTheShardFor5000Ms()
    {
        Start();
        // Up from index 0 wraps to the last item, Info.
        Assert.Contains("[shard, 5000 ms] Info: Ped Selector 2.0 and AddonPeds\n", Press(Keys.L, Keys.Up, Keys.Enter));
    }

    [Theory]
    [InlineData("die")]
    [InlineData("arrest")]
    public void DeadOrArrestedPlayerGoesBackToPlayerZeroBare(string what)
    {
        Start();
        // Both options are ticked, then Alpha is picked, so the return to player_zero must clear
        // weapons and invincibility.
        Press(Keys.L, Keys.Down, Keys.Enter, Keys.Enter, Keys.Down, Keys.Enter, Keys.Back, Keys.Up, Keys.Enter, Keys.Enter);
        Assert.Equal("ig_one", Player.Model.Name);
        if (what == "die") Player.IsDead = true;
        else Game.Player.IsBeingArrested = true;
        // Keys.None runs only the tick; the waits afterwards clear the dead and arrested flags
        // that the last check reads.
        Assert.Contains("[notice] AddonPeds - Turning player model to normal", Press(Keys.None));
        Assert.Equal("player_zero", Player.Model.Name);
        Assert.Empty(Player.Weapons.Held);
        Assert.False(Player.IsInvincible || Game.Player.IsDead || Game.Player.IsBeingArrested);
    }

    [Fact]
    public void GamePedsListHoldsTheGamePedTable()
    {
        Start();
        Assert.Equal(26, script.GamePedsList.Count);
        Assert.Equal("A_C_MtLion", script.GamePedsList["Lion"]);
    }

    [Fact]
    public void MissingIniGivesBothNoticesAndNoPeds()
    {
        Start(null);
        // Both notices come while the script is built, before any frame runs.
        Assert.Equal("[notice] AddonPeds Error - Could not load INI file.\n[notice] Unexpected Error!\n", output.ToString());
        Assert.Contains("~b~0 Addon Peds Loaded", Press(Keys.L));
    }

    [Fact]
    public void LineWithoutBarIsSkippedAndARepeatedNameTakesItsLastModel()
    {
        Start("Alpha|ig_two\nbroken\nAlpha|ig_one\nZed|ig_two\n");
        // The line without a bar is skipped without any notice.
        Assert.Equal("", output.ToString());
        Assert.Contains("2 Addon Peds Loaded", Press(Keys.L));
        Press(Keys.Enter, Keys.Enter);
        // The two Alpha lines count once, and the later one, ig_one, wins; Alpha sorts first, so
        // Enter, Enter picks it.
        Assert.Equal("ig_one", Player.Model.Name);
    }
}
