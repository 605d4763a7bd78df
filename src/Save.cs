using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DTO;

/// <summary>
/// Three save slots: FileNames[i] is the inventory, [i+3] the game state with screenshot, and [i+6]
/// a third file for slot i.
/// </summary>
public class Save : MonoBehaviour
{
    [SerializeField]
    GameObjArray gameObjArray;
    Inventory Inventory;

    public string[] FileNames; // Сейвы
    public int Index;
    public RawImage[] Image; // Отображения данных сейвов
    public TMP_Text[] Texts;
    public GameObject SaveMen; // Меню сохранения

    private void Awake()
    {
        Inventory = GetComponent<Inventory>();
        // The game starts paused until something sets the time scale again.
        Time.timeScale = 0;
        // The event is static, so the handler added by an earlier load of the scene is removed first.
        LangModel.LanguageChanged -= Lang;
        LangModel.LanguageChanged += Lang; // Локализация
        StartCoroutine(AutoSave());
    }

    public void DeleteSave(int index)
    {
        // The loaded slot is deleted, so the live scene is reset to a new game.
        if (index == Index)
        {
            for (int i = 0; i < Inventory.Colections.Length; i++) // Удаление из инвентаря текущего сейва
                Inventory.DeleteID(i);
            Kletka[] kletkas = FindObjectsOfType<Kletka>();
            for (int i = 0; i < kletkas.Length; i++)
                Destroy(kletkas[i].gameObject); // Удаление клеток текущего сейва
            Incubator[] incubators = FindObjectsOfType<Incubator>();
            for (int i = 0; i < incubators.Length; i++)
                Destroy(incubators[i].gameObject); // Удаление инкубаторов текущего сейва
            Money.money = 300; // Базовое поселение денег для осуществление возможности покупки
        }
        if (File.Exists(Application.persistentDataPath + FileNames[index])) // Отчистка самого сейва
        {
            File.Delete(Application.persistentDataPath + FileNames[index]);
            // The other two files are deleted only if the inventory file exists.
            File.Delete(Application.persistentDataPath + FileNames[index + 3]);
            File.Delete(Application.persistentDataPath + FileNames[index + 6]);

            Image[index].color = Color.clear; // Скрытие превью удалённого сейва
        }
    }

    public IEnumerator SaveCor(int index)
    {
        // The menu is hidden and the end of the frame awaited so the screenshot does not show the
        // menu.
        SaveMen.SetActive(false);

        yield return new WaitForEndOfFrame();

        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false); // Создание скриншота для сохранения его вместе с самим сейвом
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();

        Saving.SaveGame(FileNames[index], FileNames[index + 3], screenshot, FileNames[index + 6]); // Сохранение сейва
        Destroy(screenshot);
        Debug.Log("Сохранено!");
        Index = index;
        // After saving, the slot is reloaded to refresh its preview; the reload hides the menu
        // first, so the menu is shown after it starts.
        StartCoroutine(LoadCor(index));
        SaveMen.SetActive(true);
    }

    public IEnumerator AutoSave() // Автосохранение
    {
        while (true)
        {
            // WaitForSeconds uses scaled time, so autosave stops while timeScale is 0.
            yield return new WaitForSeconds(60f); // Задержка между автосохранениями
            SaveInv(Index);
        }
    }

    public static void Lang() // Сохранение настроек локализации
    {
        // The setting is kept only if the settings file already exists; nothing is created.
        if (File.Exists(Application.persistentDataPath + "/SettingsDTO.json"))
        {
            SettingDTO settingDTO = JsonConvert.DeserializeObject<SettingDTO>(File.ReadAllText(Application.persistentDataPath + "/SettingsDTO.json"));
            settingDTO.isRus = LangModel.Language == LangModel.Lang.RU;
            File.WriteAllText(Application.persistentDataPath + "/SettingsDTO.json", JsonConvert.SerializeObject(settingDTO));
        }
    }

    public void SaveInv(int index)
    {
        StartCoroutine(SaveCor(index));
    }

    public void LoadInv(int index)
    {
        StartCoroutine(LoadCor(index));
    }

    private IEnumerator LoadCor(int index) // Загрузка или создание сейва
    {
        SaveMen.SetActive(false);

        yield return new WaitForEndOfFrame();

        // The inventory is cleared before loading so slots missing from the save end up empty.
        for (int i = 0; i < Inventory.Colections.Length; i++)
            Inventory.DeleteID(i);

        // An empty slot starts a new game: buildings are removed, money is reset, and the new
        // state is saved at once.
        if (!File.Exists(Application.persistentDataPath + FileNames[index])) // Создание сейва при его отсутствии
        {
            for (int i = 0; i < Inventory.Colections.Length; i++)
                Inventory.DeleteID(i);

            Kletka[] kletkas = FindObjectsOfType<Kletka>();
            for (int i = 0; i < kletkas.Length; i++)
            {
                Debug.Log("rmbmeo" + i);
                Destroy(kletkas[i].gameObject);
            }

            Incubator[] incubators = FindObjectsOfType<Incubator>();
            for (int i = 0; i < incubators.Length; i++)
            {
                Debug.Log("dsds" + i);
                Destroy(incubators[i].gameObject);
            }
            Money.money = 300;
            yield return new WaitForEndOfFrame();
            Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();
            Saving.SaveGame(FileNames[index], FileNames[index + 3], screenshot, FileNames[index + 6]);
            Destroy(screenshot);
            Debug.Log("Сохранено!");
            Index = index;
        }
        else // Загрузка сейва при его наличии
        {
            // Saved entries are matched to gameObjArray.Objects and AllColDate, so their order
            // must stay stable.
            Inventory.Colections = Saving.LoadInventory(Inventory.Colections, gameObjArray.Objects, 
                gameObjArray.AllColDate, FileNames[index]);
            Inventory.Refresh();
            Destroy(Image[index].texture); // Прежнее превью заменяется новым
            Image[index].texture = Saving.LoadGame(gameObjArray.Objects, gameObjArray.AllColDate, FileNames[index + 3], Texts[index]);
            Image[index].color = Color.white;
            Debug.Log("Загружено!");
            Index = index;
        }
    }
}
