/*
 * An incubator that takes one egg and hatches it into a chicken after a countdown shown on a
 * slider and a text label. ColectChooseItem accepts an egg of the right type, sets the duration
 * and starts the timer. Update advances the timer every frame and spawns the egg's chicken prefab
 * when it runs out, which frees the slot for the next egg. The first Start for a given asset also
 * plays a two-step dialog.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Incubator : Buildings
{
    public Egg Egg;
    public IncubatorData IncubatorData;
    public bool isHatching = false;
    public float timer = 0f;
    private Slider slider;
    private TMP_Text textTime;
    public float duration;
    [SerializeField] private Transform ChikenPlace;
    [SerializeField] private Transform EggPlace;
    private GameObject chiken;
    public int Type;
    public int Lvl;
    void Start()
    {
        IncubatorData = buildingData as IncubatorData;
        slider = GetComponentInChildren<Slider>();
        textTime = GetComponentInChildren<TMP_Text>();
        // A loaded incubator may be hatching already: its progress stays shown.
        slider.maxValue = duration;
        slider.gameObject.SetActive(isHatching);
        Type = IncubatorData.Type;
        Lvl = IncubatorData.Lvl;

        if (IncubatorData.isFirst)
        {
            DialogManager.displayDialogEvent?.Invoke(IncubatorData.StartText, IncubatorData.StartSprite);
            // DisplayNext removes itself, so the second text shows once, after the first dialog
            // closes.
            DialogManager.disabeDialogEvent += DisplayNext;
            IncubatorData.isFirst = false;
        }
    }

    void DisplayNext()
    {
        DialogManager.disabeDialogEvent -= DisplayNext;
        DialogManager.displayDialogEvent?.Invoke(IncubatorData.StartText2, IncubatorData.StartSprite2);
    }

    public override bool ColectChooseItem(Colections _colectionData)
    {
        if (Egg == null && _colectionData != null)
        {
            if (_colectionData.data.Type == buildingData.AddType)
            {
                Egg = _colectionData as Egg;
                isHatching = true;
                // Example: 60 hatching seconds with a SpeedMultiple of 0.5 gives a 30-second
                // countdown. The timer continues from its current value, which is 0 after a
                // completed hatch.
                duration = Egg.EggData.SecForHatching * IncubatorData.SpeedMultiple;
                slider.maxValue = duration;
                textTime.text = $"{timer} / {duration}";
                slider.gameObject.SetActive(true);
                Egg.gameObject.transform.position = EggPlace.position;
                Egg.enabled = false;
                return true;
            }
        }
        return false;
    }

    private void OnDisable()
    {
        if (Egg != null)
        {
            Destroy(Egg.gameObject);
        }
    }

    void Update()
    {
        if (isHatching == true)
        {
            timer += Time.deltaTime;
            slider.value = timer;
            textTime.text = $"{Math.Round(timer)} / {duration}";
            if (timer >= duration)
            {
                // Clearing isHatching and Egg lets ColectChooseItem accept the next egg.
                isHatching = false;
                timer = 0;
                slider.gameObject.SetActive(false);
                chiken = Instantiate(Egg.EggData.Chiken, ChikenPlace.position, ChikenPlace.rotation);
                Destroy(Egg.gameObject);
                Egg = null;
            }
        }
        else if (Egg != null)
        {
            if (chiken == null)
                Egg = null;
        }
    }
}
