/*
 * Builds the resolution dropdown from Screen.resolutions, then applies and stores display, volume
 * and language choices in SettingsDTO.json under Application.persistentDataPath. Start fills the
 * dropdown and calls LoadSettings, which either restores the saved values or falls back to the
 * current resolution in fullscreen. Each setter, and Change, rewrites the whole file through
 * SaveSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class Settings : MonoBehaviour
{
    public AudioMixer audioMixer;
    public TMP_Dropdown resolutionDropdown;
    public Slider volumeSlider;

    
    float currentVolume;
    Resolution[] resolutions;
    private void Start()
    {
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();
        resolutions = Screen.resolutions;
        
        int currentResolutionIndex = 0;
        for(int i = 0; i < resolutions.Length; i++)
        {
            string option  = $"{resolutions[i].width}x{resolutions[i].height} {resolutions[i].refreshRateRatio}Hz";
            options.Add(option);
            // Later matches overwrite earlier ones, so when the current size appears at several
            // refresh rates, the last one listed is chosen. For example, 1920x1080 listed at 60 Hz
            // and then at 144 Hz selects the 144 Hz entry.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
                currentResolutionIndex = i;
        }
        
        resolutionDropdown.AddOptions(options);
        resolutionDropdown.RefreshShownValue();
        LoadSettings(currentResolutionIndex);
        
    }
    public void SceneLoad(string scene)
    {
        SceneManager.LoadScene(scene);
    }
    public void Exite()
    {
        Application.Quit();
    }
    public void SetVolume(float volume)
    {
        // Slider values from 0 to 1 map to -35 to +5 dB. For example, 0.5 gives 20 - 35 = -15. The
        // slider's own value is what gets saved.
        volume *= 40;
        audioMixer.SetFloat("Master", volume-35);
        currentVolume = volume;
        SaveSettings();
    }
    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
        SaveSettings();
    }
    public void SetResolution(int resolutionIndex)
    {
        // The index matches the dropdown option order because both come from the same resolutions
        // array.
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        
        SaveSettings();
    }

    public void SaveSettings()
    {
        DTO.SettingDTO dto = new DTO.SettingDTO
        {
            ResolutionPreference = resolutionDropdown.value,
            FullscreenPreference = Convert.ToInt32(Screen.fullScreen),
            VolumePreference = volumeSlider.value,
            isRus = LangModel.Language == LangModel.Lang.RU,
        };

        var json = JsonConvert.SerializeObject(dto);
        File.WriteAllText(Application.persistentDataPath + "/SettingsDTO.json", json);
    }

    public void Change()
    {
        LangModel.ChangeLanguage();
        SaveSettings();
    }

    public void LoadSettings(int currentResolutionIndex)
    {
        if (File.Exists(Application.persistentDataPath + "/SettingsDTO.json"))
        {
            DTO.SettingDTO dto = JsonConvert.DeserializeObject<DTO.SettingDTO>(File.ReadAllText(Application.persistentDataPath + "/SettingsDTO.json"));
            // Language and screen mode are restored first: setting the dropdown and the slider can
            // trigger SetResolution and SetVolume, which write the file again.
            Screen.fullScreen = Convert.ToBoolean(dto.FullscreenPreference);
            if (dto.isRus) LangModel.Language = LangModel.Lang.RU;
            else LangModel.Language = LangModel.Lang.EN;
            // Language is set directly rather than through ChangeLanguage, so subscribers are
            // notified here by hand.
            LangModel.LanguageChanged?.Invoke();
            resolutionDropdown.value = dto.ResolutionPreference;
            volumeSlider.value = dto.VolumePreference;
        }
        else
        {
            // With no settings file yet, the current resolution's index is selected and fullscreen
            // is switched on.
            resolutionDropdown.value = currentResolutionIndex;
            Screen.fullScreen = true;
        }
    }
}
