/*
 * Checks the save data round trip: values written through the save manager come back from the
 * file, a missing file gives defaults, a file holding another serialized type is refused, and the
 * flag set from lesson locks turns on only when all four named lessons are unlocked. Each save
 * test calls Host.Open first and then works through SaveManager.GetInstance(), whose PermanentData
 * holds the state being saved and loaded.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using BranoNex;
using UnityEngine;
using WelvoNix;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Path of the save file under the persistent data folder; the tests create it, check for it
    /// and overwrite it.
    /// </summary>
    static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "ln_WelvoNix", "data"); } }

    [Fact]
    public void SavedDataLoadsBackFromTheFile()
    {
        Host.Open("ClassRoom");
        CCPermanentData data = SaveManager.GetInstance().PermanentData;
        data.iAllcrystal = 7;
        data.b_firstClassRoom = false;
        data.LevelLock["MonkeyRive"] = true;
        SaveManager.GetInstance().SavePermanentData();
        Assert.True(File.Exists(SaveFile));

        // Zeroing the in-memory value means a 7 after loading can only have come from the file.
        data.iAllcrystal = 0;
        SaveManager.GetInstance().LoadPermanentData();
        CCPermanentData loaded = SaveManager.GetInstance().PermanentData;
        // Loading replaces the PermanentData object rather than filling the old one.
        Assert.NotSame(data, loaded);
        Assert.Equal(7, loaded.iAllcrystal);
        Assert.False(loaded.b_firstClassRoom);
        Assert.True(loaded.LevelLock["MonkeyRive"]);
        // A lesson that was never set still reads as false after the round trip.
        Assert.False(loaded.LevelLock["ThanSize"]);
    }

    [Fact]
    public void MissingFileGivesDefaults()
    {
        Host.Open("ClassRoom");
        // The test needs Host.Open to leave no save file behind, so the data below comes from the
        // defaults.
        Assert.False(File.Exists(SaveFile));
        CCPermanentData data = SaveManager.GetInstance().PermanentData;
        Assert.True(data.b_firstClassRoom);
        Assert.Equal(0, data.iAllcrystal);
        // A fresh data object starts with 11 lesson entries in LevelLock.
        Assert.Equal(11, data.LevelLock.Count);
    }

    [Fact]
    public void ForeignTypeInTheFileIsRefused()
    {
        Host.Open("ClassRoom");
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
        using (FileStream file = File.Create(SaveFile))
        {
            new BinaryFormatter().Serialize(file, new ArrayList { 1 });
        }
        // The file is read when the instance is first made, so the refusal of the ArrayList shows
        // up as an exception from GetInstance.
        Assert.Throws<SerializationException>(() => SaveManager.GetInstance());
    }

    [Fact]
    public void PinyinFlagIsSetOnceItsFourLessonsAreDone()
    {
        CCPermanentData data = new CCPermanentData();
        foreach (string lesson in new[] { "LearnFinals", "LearnInitials", "MonkeyMountain" })
        {
            data.LevelLock[lesson] = true;
            data.DetectionPermanent();
        }
        // Three of the four lessons are not enough to set the flag; the other two flags stay false
        // even once it is set.
        Assert.False(data.b_xpy);
        data.LevelLock["MonkeyRive"] = true;
        data.DetectionPermanent();
        Assert.True(data.b_xpy);
        Assert.False(data.b_belvavel);
        Assert.False(data.b_xEnglish);
    }
}
