/*
 * Keeps ten item slots, each with an icon Image at the same index, plus the selected slot and a
 * water volume that is copied to a slider every frame. Keys 1 to 0 select slots 0 to 9 through
 * ChooseID, and M (index 10) clicks the open and close buttons in turn. AddData fills the first
 * empty slot and selects it. DeleteID empties a slot and drops the selection, which Interactable
 * does after collecting from a building.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public GameObject InfoPanel;
    public Colections ChooseData;
    public Colections[] Colections = new Colections[10];
    public Image[] Image = new Image[10];
    TMPro.TMP_Text text;
    [SerializeField]
    Button button, button1;
    bool isOpen;
    public int ChoosingID;

    /// <summary>
    /// The index in this array is the ID passed to ChooseID: Alpha1 gives 0, Alpha0 gives 9 and M
    /// gives 10.
    /// </summary>
    KeyCode[] numberKeys = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, // Обработка кнопок для выбора предметов
                             KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0, KeyCode.M };

    public float WaterCurVol;
    public float WaterMaxVol;

    [SerializeField]
    Color Color;

    [SerializeField]
    Slider slider;

    void Update()
    {
        slider.value = WaterCurVol;
        for (int i = 0; i < numberKeys.Length; i++)
        {
            if (Input.GetKeyDown(numberKeys[i]))
            {
                ChooseID(i); // Активация выбора ячейки
                // Only the first pressed key in array order is handled in a frame.
                return;
            }
        }
    }

    void Start()
    {
        slider.maxValue = WaterMaxVol;
        text = InfoPanel.GetComponentInChildren<TMPro.TMP_Text>();
    }

    public void Refresh() // Обновление иконок предметов
    {
        for (int i = 0; i < Colections.Length; i++)
        {
            if (Colections[i] != null)
            {
                Image[i].sprite = Colections[i].data.image;
                Image[i].color = new Color(256, 256, 256, 1); 
            }
        }
    }

    /// <summary>
    /// Returns false when all ten slots are full, and Interactable then leaves the item in the
    /// world.
    /// </summary>
    public bool AddData(Colections newData)
    {
        for (int i = 0; i < Colections.Length; i++)
        {
            if (Colections[i] == null) // Добавления предмета в свободную ячейку
            {
                Colections[i] = newData;
                Image[i].sprite = newData.data.image;
                Image[i].color = new Color(256, 256, 256, 1);
                ChooseID(i);
                return true;
            }
        }
        return false;
    }

    public void DeleteID(int ID)
    {
        Colections[ID] = null;
        Image[ID].sprite = null; // Удаление иконки предмета из ячейки
        Image[ID].color = new Color(256, 256, 256, 0);
        // The selection is dropped even when ID is not the selected slot.
        ChooseData = null;
    }

    public void ChooseID(int ID)
    {
        if (ID == 10) // Кнопка открытия инвентаря
        {
            // One key alternates between the open and close buttons.
            if (!isOpen) // Открытие инветаря
            {
                button.onClick.Invoke();
                isOpen = true;
            }
            else // Закрытие инвентаря
            {
                button1.onClick.Invoke(); 
                isOpen = false;
            }
        }
        else
        {
            // The previous slot loses its highlight: it is hidden if empty and shown plain if it
            // has an icon.
            if (Image[ChoosingID].sprite == null) // Обработка ярлыка выбранной ячейки
                Image[ChoosingID].color = new Color(256, 256, 256, 0);
            else
                Image[ChoosingID].color = new Color(256, 256, 256, 1);

            ChoosingID = ID;

            // The new slot is tinted with the serialized Color only when it holds an icon.
            if (Image[ChoosingID].sprite == null)
                Image[ID].color = new Color(256, 256, 256, 0);
            else
                Image[ID].color = Color;

            ChooseData = Colections[ID];
        }
    }
}
