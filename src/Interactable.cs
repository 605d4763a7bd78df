using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Click handler for buildings, collectable items and water, plus the upgrade panel; expects an
/// Inventory on the same object.
/// </summary>
public class Interactable : MonoBehaviour
{
    [SerializeField] // Панель покупки улучшений
    GameObject Panel;
    TMP_Text text;
    GameObject Object; // Объект взаимодействия
    Button UpgradeButton; // Кнопка покупки улучшения
    TMP_Text upgradeButtonText;
    Transform UpgradeTransform; // Трансформ объекта улучшения для удаления объекта покупки
    Buildings buildings; // Данные о улучшении
    string UpText; // Текст панели покупки улучшений
    Inventory Inventory;
    LangModel.Lang lang;

    void Start()
    {
        // Panel must hold a Button with a TMP_Text child; the first TMP_Text found in the panel
        // becomes the info text.
        UpgradeButton = Panel.GetComponentInChildren<Button>();
        upgradeButtonText = UpgradeButton.GetComponentInChildren<TMP_Text>();
        text = Panel.GetComponentInChildren<TMP_Text>();
        Inventory = GetComponent<Inventory>();
    }

    private void OnEnable()
    {
        Localize(); // Применяем локализацию при включении
        LangModel.LanguageChanged += Localize;
    }

    private void OnDisable()
    {
        LangModel.LanguageChanged -= Localize;
    }

    private void Localize()
    {
        // buildings stays null until the first building is clicked, so localizing before that does
        // nothing.
        if(buildings != null)
        {
            lang = LangModel.Language;
            text.text = buildings.buildingData.InitializeInfo(lang);
            // UpText keeps the info text as it was first set; collecting below runs only while the
            // panel still shows that text.
            UpText = text.text;
        }
    }

    void Update()
    {
        if (Panel.activeSelf && Input.GetKeyDown(KeyCode.E))
            UpgradeButton.onClick.Invoke(); // Активация улучшения на кнопку E

        if (Input.GetMouseButtonDown(0)) // Проверка помещения в инветарь / покупки / взаимодействия с улучшением
        {
            // GetHitObject(1) casts a fresh ray and overwrites buildings, UpgradeTransform and
            // Object when it hits a building.
            if (GetHitObject(1) != null) // Взаимодействие с улучшением
            {
                Localize();
                // Water and collecting apply only when the panel was already open, so the first
                // click just opens it.
                if(Panel.activeSelf)
                {
                    if(buildings is Kletka kletka) // Работа с клетками
                    {
                        // AddWater gets the carried volume and its result becomes the new carried
                        // volume.
                        Inventory.WaterCurVol = kletka.AddWater(Inventory.WaterCurVol); // Заправка клетки водой
                    }

                    // If collecting succeeds, the selected slot is emptied.
                    if (text.text == UpText && Object.GetComponent<Buildings>().ColectChooseItem(Inventory.ChooseData)) // Сбор с улучшения в инвентарь
                        Inventory.DeleteID(Inventory.ChoosingID); // Удаления из инвентаря
                }
                // A building with no NextData is at its last level, so the upgrade button is
                // hidden.
                if (buildings.buildingData.NextData != null)
                {
                    UpgradeButton.gameObject.SetActive(true);
                    upgradeButtonText.text = $"Upgrade {buildings.buildingData.UpgradeCost}";
                }
                else
                    UpgradeButton.gameObject.SetActive(false);
                Panel.SetActive(true);
            }
            else if (GetHitObject(2) != null && Inventory.AddData(Object.GetComponent<Colections>()))
            {
                // The item stays in the scene but is moved out of view under the ground.
                Object.transform.position = new Vector3(0, -20, 0); // Сбор предмета в инветарь
            }
            else if (GetHitObject(3) != null) 
            {
                Inventory.WaterCurVol = Inventory.WaterMaxVol; // Зачерпывание воды
            }
            else
                Panel.SetActive(false);
        }
    }

    public void Upgrade()
    {
        // A cost equal to the balance is allowed and leaves zero money.
        if (Money.money < buildings.buildingData.UpgradeCost) // Проверка на денежный баланс
            return;
        else
            Money.money -= buildings.buildingData.UpgradeCost; // Покупка улучшения на основе его стоимости

        // The next level is spawned at the old building's position and rotation before the old
        // object is destroyed.
        Instantiate(buildings.buildingData.NextData.PrefabBuilding, UpgradeTransform.position, UpgradeTransform.rotation);
        Destroy(buildings.gameObject);
    }
    /// <summary>
    /// Mode 1 is buildings, 2 is enabled Colections, 3 is objects tagged "Water"; it returns the
    /// hit object or null.
    /// </summary>
    GameObject GetHitObject(int mode)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); 
        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            if (mode == 1 && hit.collider.gameObject.GetComponent<Buildings>() != null)
            {
                buildings = hit.collider.gameObject.GetComponent<Buildings>(); // Получение данных о улучшении
                UpgradeTransform = hit.collider.gameObject.transform;
                return Object = hit.collider.gameObject;
            }
            else if (mode == 2 && hit.collider.gameObject.GetComponent<Colections>() != null && hit.collider.gameObject.GetComponent<Colections>().enabled)
            {
                return Object = hit.collider.gameObject;
            }
            else if (mode == 3 && hit.collider.gameObject.tag == "Water")
            {
                return Object = hit.collider.gameObject;
            }
            else
                return null;
        }
        else
            return Object = null;
    }

    public void OpenShop()
    {
        Cursor.lockState = CursorLockMode.None; // Открытие курсора
        Cursor.visible = true;
    }
    public void CloseShop()
    {
        Cursor.lockState = CursorLockMode.Locked; // Закрытие курсора
        Cursor.visible = false;
    }
}
