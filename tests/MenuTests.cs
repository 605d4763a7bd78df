using System.IO;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SettingsAreSavedOnChangeAndRestoredAtStart()
    {
        Open("Menu");
        Do("set Volume 0.5", "set Resolution 0");
        var dto = JsonConvert.DeserializeObject<DTO.SettingDTO>(File.ReadAllText(Data + "/SettingsDTO.json"));
        Assert.Equal(0, dto.ResolutionPreference);
        Assert.Equal(640, Screen.width);
    }
}
