/*
 * Checks the save file round trip: values written by SaveGame come back through LoadGame and
 * ApplySaveFile. It also checks that a missing file is created with defaults and that an
 * unreadable file is replaced by defaults.
 */
using System.IO;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void SavedProgressLoadsBack()
    {
        PlayerData.Instance.Initialize();
        PlayerData.Instance.coins = 1234;
        PlayerData.Instance.maxAltitude = 900;
        PlayerData.Instance.boughtSkins.Add(2);
        PlayerData.Instance.activeQuantity[ActiveType.Magnet] = 3;
        PlayerData.Instance.passiveQuantity[PassiveSkills.ExtraLife] = 1;
        PlayerData.Instance.currentType2Challenge = 2;
        PlayerData.Instance.multiplier = 1.3f;
        PlayerData.Instance.SaveGame();

        SaveFile file = PlayerData.Instance.LoadGame();
        PlayerData loaded = new PlayerData();
        // A separate PlayerData is used, so every checked value comes from the file and not from
        // the singleton.
        loaded.ApplySaveFile(file);

        Assert.Equal(1234, loaded.coins);
        Assert.Equal(900, loaded.maxAltitude);
        // Skin 0 is owned by default, so adding 2 gives {0, 2}.
        Assert.Equal(new[] { 0, 2 }, loaded.boughtSkins);
        Assert.Equal(3, loaded.activeQuantity[ActiveType.Magnet]);
        Assert.Equal(1, loaded.passiveQuantity[PassiveSkills.ExtraLife]);
        Assert.Equal(2, loaded.currentType2Challenge);
        Assert.Equal(1.3f, loaded.multiplier);

        // A stored multiplier below 1 is raised to 1.
        file.multiplier = 0;
        // The same SaveFile object, changed in memory, is applied again.
        loaded.ApplySaveFile(file);
        Assert.Equal(1, loaded.multiplier);
    }

    [Fact]
    public void MissingFileGetsDefaultsWritten()
    {
        // With no file present, LoadGame returns null and leaves a default save behind.
        Assert.Null(PlayerData.Instance.LoadGame());

        Assert.True(File.Exists(SaveFilePath()));
        Assert.Equal(new[] { 0 }, PlayerData.Instance.boughtSkins);
        Assert.Equal(0, PlayerData.Instance.activeQuantity[ActiveType.Boost]);
        Assert.Equal(0, PlayerData.Instance.passiveQuantity[PassiveSkills.Shield]);
        Assert.True(PlayerData.Instance.showTuto);
    }

    [Fact]
    public void CorruptedFileIsRewrittenWithDefaults()
    {
        PlayerData.Instance.Initialize();
        PlayerData.Instance.coins = 50;
        PlayerData.Instance.SaveGame();
        // The singleton is dropped so the next load cannot reuse the 50 coins held in memory.
        ResetPlayerData();
        File.WriteAllText(SaveFilePath(), "{ not json");

        SaveFile file = PlayerData.Instance.LoadGame();

        Assert.Equal(0, file.coins);
        Assert.Equal(new[] { 0 }, file.boughtSkins);
        Assert.Equal(1, file.multiplier);
        // The broken text is replaced by a JSON object.
        Assert.StartsWith("{\"", File.ReadAllText(SaveFilePath()));
    }
}
