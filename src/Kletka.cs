/*
 * A chicken coop that houses up to maxChikenCount chickens in parallel slot arrays, keeps shared
 * food and water stores, and lays eggs. ColectChooseItem puts a chicken in the first free slot and
 * starts its ChikenLife coroutine, or takes food, an umbrella or a blanket. AddWater refills the
 * water. Each chicken's coroutine repeats a cycle of eating, drinking and a laying roll, and the
 * chicken loses health when a store runs short. Weather events set WetherDebaf, which shifts every
 * laying roll, and lightning forces an extra roll for each occupied slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Kletka : Buildings
{
    /// <summary>
    /// The slot arrays chikenDatas, lifeChiken, emotions and Eggs share one index: slot i holds one
    /// chicken's asset, scene object, effects and latest egg.
    /// </summary>
    public ChikenData[] chikenDatas = null;
    public GameObject[] lifeChiken;
    public Emotions[] emotions;
    public GameObject[] Eggs;
    [SerializeField] private GameObject EmotPref;
    [SerializeField] private GameObject isWater;
    [SerializeField] private GameObject isFood;
    [SerializeField] private GameObject Umbrella;
    [SerializeField] private GameObject Blanket;
    /// <summary>
    /// Stores shared by every chicken. Each eating or drinking step subtracts that chicken's
    /// Gluttony.
    /// </summary>
    public float CurFoodVol = 0;
    public float CurWaterVol = 0;
    /// <summary>
    /// FoodBonus, WetherDebaf and the asset's KletkaBonus are added to a chicken's EggChance in
    /// every laying roll.
    /// </summary>
    public int FoodBonus = 0;
    public int WetherDebaf = 0;
    public int Type;
    public int Lvl;
    public KletkaData KletkaData;
    public FoodData FoodData;
    private TMP_Text FoodWaterText;
    [SerializeField] private Transform ChikenSpawn;
    [SerializeField] private Transform EggSpawn;
    [SerializeField] private float ChikenIndent = 1;
    [SerializeField] private float EggIndent = 1;
    public bool UmbrellaActive = false;
    public bool BlanketActive = false;

    private LangModel.Lang lang;

    private void OnEnable()
    {
        Localize();
        LangModel.LanguageChanged += Localize;
    }

    private void OnDisable()
    {
        LangModel.LanguageChanged -= Localize;
        // Disabling the coop also destroys every chicken object it spawned.
        for(int i = 0;i < lifeChiken.Length;i++)
            Destroy(lifeChiken[i]);
    }

    /// <summary>
    /// Awake runs before OnEnable, so FoodWaterText and KletkaData are already set when this is
    /// first called. It runs again on every language change and after every change to a store.
    /// </summary>
    private void Localize()
    {
        lang = LangModel.Language;
        if (lang == LangModel.Lang.EN)
        {
            FoodWaterText.text = $"Food {CurFoodVol}/{KletkaData.maxFoodVolume}\nWater {CurWaterVol}/{KletkaData.maxWaterVolume}";
        }
        else
        {
            FoodWaterText.text = $"Еда {CurFoodVol}/{KletkaData.maxFoodVolume}\nВода {CurWaterVol}/{KletkaData.maxWaterVolume}";
        }

    }

    void Awake()
    {
        // These handlers are removed only in OnDestroy, so weather still affects a disabled coop.
        Wether.lightning += Lightning;
        Wether.WetherRain += WetherRain;
        Wether.WetherSnow += WetherSnow;
        Wether.WetherRainEnd += WetherRainEnd;
        Wether.WetherSnowEnd += WetherSnowEnd;
        
        KletkaData = buildingData as KletkaData;
        // Awake has to size these arrays before any chicken is added, because ColectChooseItem
        // scans chikenDatas for a free slot.
        chikenDatas = new ChikenData[KletkaData.maxChikenCount];
        lifeChiken = new GameObject[KletkaData.maxChikenCount];
        emotions = new Emotions[KletkaData.maxChikenCount];
        FoodWaterText = GetComponentInChildren<TMP_Text>();
        // A new coop starts full; a loaded one gets its saved values after this.
        CurFoodVol = KletkaData.maxFoodVolume;
        CurWaterVol = KletkaData.maxWaterVolume;
    }

    private void OnDestroy()
    {
        Wether.lightning -= Lightning;
        Wether.WetherRain -= WetherRain;
        Wether.WetherSnow -= WetherSnow;
        Wether.WetherRainEnd -= WetherRainEnd;
        Wether.WetherSnowEnd -= WetherSnowEnd;
    }

    void Start()
    {
        Type = KletkaData.Type;
        Lvl = KletkaData.Lvl;
        // Eggs is created here, after Awake. Each successful laying roll stores the new egg in the
        // chicken's slot.
        Eggs = new GameObject[KletkaData.maxChikenCount];
        Localize();
    }

    /// <summary>
    /// With an umbrella, rain only shows it. Without one, every chicken with effects shows water
    /// particles and laying odds drop by 20.
    /// </summary>
    public void WetherRain()
    {
        if (UmbrellaActive)
            Umbrella.SetActive(true);
        else
        {
            for (int i = 0; i < lifeChiken.Length; i++)
            {
                if (emotions[i])
                    emotions[i].Water.Play();
            }

            WetherDebaf = -20;
        }
    }

    /// <summary>
    /// Without a blanket, snow lowers the laying odds by 10. Unlike rain, it plays no particles.
    /// </summary>
    public void WetherSnow()
    {
        if (BlanketActive)
            Blanket.SetActive(true);
        else 
            WetherDebaf = -10;
    }

    public void WetherRainEnd()
    {
        if (UmbrellaActive)
            Umbrella.SetActive(false);
        else
        {
            for (int i = 0; i < lifeChiken.Length; i++)
            {
                if (emotions[i])
                    emotions[i].Water.Stop();
            }
        }

        // Rain and snow share WetherDebaf, so ending either one resets it to 0.
        WetherDebaf = 0;
    }

    public void WetherSnowEnd()
    {
        if (BlanketActive)
            Blanket.SetActive(false);
        WetherDebaf = 0;
    }

    /// <summary>
    /// Gives every occupied slot an extra laying roll and plays the scared effect on each chicken
    /// that has effects.
    /// </summary>
    public void Lightning()
    {
        for(int i = 0;i<chikenDatas.Length;i++)
        {
            Srat(i);
            if (emotions[i])
                emotions[i].Scary.Play();
        }
    }

    /// <summary>
    /// This is the same roll as in ChikenLife. Random.Range(1, 100) returns 1–99, and an egg is
    /// laid when the roll is at most EggChance plus the bonuses. Example: EggChance 30, KletkaBonus
    /// 10, FoodBonus 5 and rain's -20 make 25, so rolls 1–25 succeed. Unlike ChikenLife, this shows
    /// no first-egg dialog.
    /// </summary>
    void Srat(int ID)
    {
        if (chikenDatas[ID] != null && UnityEngine.Random.Range(1, 100) <= chikenDatas[ID].EggChance + KletkaData.KletkaBonus + FoodBonus + WetherDebaf)
        {
            // The slot's previous egg reference is overwritten here, not destroyed.
            Eggs[ID] = Instantiate(chikenDatas[ID].Egg, EggSpawn.position + new Vector3(EggIndent * ID, 0, 0), EggSpawn.rotation);
            // The egg asset must be assigned before RandomizeData, which reads EggData.type.
            Egg egg1 = Eggs[ID].AddComponent<Egg>();
            egg1.data = chikenDatas[ID].eggData;
            egg1.EggData = chikenDatas[ID].eggData;
            egg1.RandomizeData(egg1);
            emotions[ID].Kudah.Play();
        }
        
    }

    /// <summary>
    /// Pours in up to the free capacity and returns what is left for the inventory. Example: with
    /// capacity 10 and 7 already stored, offering 5 fills the store to 10 and returns 2, while
    /// offering 2 gives 9 and returns 0.
    /// </summary>
    public float AddWater(float InventoryWater)
    {
        if (InventoryWater >= KletkaData.maxWaterVolume - CurWaterVol)
        {
            InventoryWater -= KletkaData.maxWaterVolume - CurWaterVol;
            CurWaterVol = KletkaData.maxWaterVolume;
        }
        else
        {
            CurWaterVol += InventoryWater;
            InventoryWater = 0;
        }

        isWater.SetActive(CurWaterVol > 0);
        Localize();

        return InventoryWater;
    }

    /// <summary>
    /// A chicken takes the first empty slot, and the call fails when every slot is full. Food is
    /// accepted only while the store is below capacity. An umbrella or blanket only sets a flag,
    /// which takes effect when the next rain or snow starts. Returns true when the item was used.
    /// </summary>
    public override bool ColectChooseItem(Colections _colectionData)
    {
        if (_colectionData != null)
        {
            ChikenData ColectChiken = _colectionData.data as ChikenData;

            if (ColectChiken != null)
            {
                for (int i = 0; i < chikenDatas.Length; i++)
                {
                    if (chikenDatas[i] == null)
                    {
                        chikenDatas[i] = ColectChiken;
                        lifeChiken[i] = Instantiate(chikenDatas[i].Chiken, ChikenSpawn.position + new Vector3(ChikenIndent * i, 0, 0),
                            ChikenSpawn.rotation);
                        lifeChiken[i].GetComponent<Colections>().enabled = false;
                        // The effects are parented to the chicken, so they move with it and are
                        // destroyed along with it.
                        emotions[i] = Instantiate(EmotPref, lifeChiken[i].transform).GetComponent<Emotions>();
                        StartCoroutine(ChikenLife(i));

                        return true;
                    }
                }
            }
            else
            {
                if (_colectionData.data.Type == "Food" && KletkaData.maxFoodVolume > CurFoodVol)
                {
                    FoodData = _colectionData.data as FoodData;
                    // Example: with a cap of 10 and 8 stored, food with volume 5 ends at 10. The
                    // latest food's ChanceBonus replaces any earlier one.
                    CurFoodVol += FoodData.volume;
                    if (CurFoodVol > KletkaData.maxFoodVolume)
                        CurFoodVol = KletkaData.maxFoodVolume;
                    FoodBonus = FoodData.ChanceBonus;
                    Localize();
                    isFood.SetActive(true);
                    return true;
                }
                else if(_colectionData.data.Type == "Umbrella")
                {
                    UmbrellaActive = true;
                    return true;
                }
                else if (_colectionData.data.Type == "Blanket")
                {
                    BlanketActive = true;
                    return true;
                }
            }
            
        }
        return false;
    }

    void DisplayNext()
    {
        DialogManager.disabeDialogEvent -= DisplayNext;
        DialogManager.displayDialogEvent?.Invoke(KletkaData.StartText2, KletkaData.StartSprite2);
    }

    /// <summary>
    /// Restarts the life cycle and effects for chickens already placed in lifeChiken. chikenDatas
    /// must hold their assets too, because ChikenLife reads them.
    /// </summary>
    public void ChikenStart()
    {
        for (int i = 0; i < lifeChiken.Length; i++)
        {
            if (lifeChiken[i] != null)
            {
                StartCoroutine(ChikenLife(i));
                emotions[i] = Instantiate(EmotPref, lifeChiken[i].transform).GetComponent<Emotions>();
            }
        }
    }

    /// <summary>
    /// One chicken's repeating cycle: wait 5 s then eat, wait 5 s then drink, wait 20 s then roll
    /// to lay. A short store costs 10 HP instead of the meal or drink, and at 0 HP the chicken is
    /// destroyed and its slot freed. The loop ends once the slot's object is gone.
    /// </summary>
    IEnumerator ChikenLife(int chikenID)
    {
        // HP is kept only inside the coroutine, so a restarted cycle begins again at MaxHP.
        int ChikenHP = chikenDatas[chikenID].MaxHP;
        while (lifeChiken[chikenID] != null)
        {
            Animator animator = lifeChiken[chikenID].GetComponent<Animator>();

            yield return new WaitForSeconds(5f);
            animator.SetBool("isSrat", false);

            if (CurFoodVol >= chikenDatas[chikenID].Gluttony)
            {
                CurFoodVol -= chikenDatas[chikenID].Gluttony;
                // Rounding to one decimal stops steps such as 0.3 from leaving tiny remainders, so
                // the == 0 checks below can hide the food and water icons.
                CurFoodVol = MathF.Round(CurFoodVol, 1);
                
                Debug.Log(ChikenHP);
                
                Debug.Log(chikenID);
                animator.SetBool("isEat", true);
            }
            else
            {
                // Example: with MaxHP 30, each missed meal or drink costs 10, so the third miss
                // removes the chicken.
                ChikenHP -= 10;
                if (ChikenHP <= 0)
                {
                    Destroy(lifeChiken[chikenID]);
                    chikenDatas[chikenID] = null;
                    yield break;
                }
            }

            emotions[chikenID].Love.Play();
            
            yield return new WaitForSeconds(5f);
            animator.SetBool("isEat", false);

            if (CurWaterVol >= chikenDatas[chikenID].Gluttony)
            {
                CurWaterVol -= chikenDatas[chikenID].Gluttony;
                CurWaterVol = MathF.Round(CurWaterVol, 1);
                
                Debug.Log(ChikenHP);
                
                Debug.Log(chikenID);
                animator.SetBool("isDrink", true);
            }
            else
            {
                ChikenHP -= 10;
                if (ChikenHP <= 0)
                {
                    Destroy(lifeChiken[chikenID]);
                    chikenDatas[chikenID] = null;
                    yield break;
                }
            }

            // The coop's first dialog appears after a chicken's first full eat-and-drink step.
            // Clearing isFirst on the asset affects every coop that uses it.
            if (KletkaData.isFirst)
            {
                DialogManager.displayDialogEvent?.Invoke(KletkaData.StartText, KletkaData.StartSprite);
                DialogManager.disabeDialogEvent += DisplayNext;
                KletkaData.isFirst = false;
            }
            if (CurWaterVol == 0)
                isWater.SetActive(false);
            
            if (CurFoodVol == 0)
                isFood.SetActive(false);
            
            Localize();
            
            yield return new WaitForSeconds(20f);
            animator.SetBool("isDrink", false);
            
            emotions[chikenID].Angry.Play();
            animator.SetBool("isSrat", true);

            if (UnityEngine.Random.Range(1, 100) <= chikenDatas[chikenID].EggChance + KletkaData.KletkaBonus +
                FoodBonus + WetherDebaf)
            {
                Eggs[chikenID] = Instantiate(chikenDatas[chikenID].Egg,
                    EggSpawn.position + new Vector3(EggIndent * chikenID, 0, 0), EggSpawn.rotation);
                // Only the first egg laid through this cycle shows the egg dialog. Eggs laid by
                // lightning neither show it nor clear the flag.
                if (KletkaData.isEggFirst)
                    DialogManager.displayDialogEvent?.Invoke(KletkaData.StartText3, KletkaData.StartSprite3);
                KletkaData.isEggFirst = false;
                Egg egg1 = Eggs[chikenID].AddComponent<Egg>();
                egg1.data = chikenDatas[chikenID].eggData;
                egg1.EggData = chikenDatas[chikenID].eggData;
                emotions[chikenID].Kudah.Play();
                egg1.RandomizeData(egg1);
            }
        }
        
    }
}
