/*
 * Saves the game world to JSON files under Application.persistentDataPath with Newtonsoft.Json and
 * rebuilds the world from them. SaveGame writes the inventory file through SaveInventory, a PNG of
 * the given texture, and one game file holding every Kletka, every Incubator, the player position,
 * money, a date and the PNG path. LoadGame reads that game file back, and LoadInventory reads the
 * inventory file on its own. Prefabs and their ColectionData are both looked up at index Type * 3
 * + Lvl, so AllObject and AllColDatas must list entries in the same order.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

[CreateAssetMenu(fileName = "Saving")]
public class Saving : ScriptableObject
{
    /// <summary>
    /// Writes one slot for each entry of the DTO's inventory array, so Colections must have at
    /// least that many elements, and empty slots stay null. Items keep only Type and Lvl. Egg items
    /// also keep isDirty, isIntegrity, Weight and EggCost.
    /// </summary>
    public static void SaveInventory(Colections[] Colections, string file)
    {
        var gameData = new DTO.InventoryDTO();
        for (int i = 0; i < gameData.inventory.Length; i++)
        {
            if (Colections[i] != null)
            {
                if (Colections[i] is not Egg egg)
                {
                    gameData.inventory[i] = new DTO.ColectionsDTO { Type = Colections[i].Type, Lvl = Colections[i].Lvl };
                    continue;
                }
                gameData.inventory[i] = new DTO.EggDTO { isDirty = egg.isDirty, isIntegrity = egg.isIntegrity, Weight = egg.Weight, EggCost = egg.EggCost, Type = egg.Type, Lvl = egg.Lvl };
            }
        }
        // TypeNameHandling.Objects writes a $type entry on each object, which lets LoadInventory
        // tell EggDTO slots from ColectionsDTO slots.
        var json = JsonConvert.SerializeObject(gameData, new JsonSerializerSettings{TypeNameHandling = TypeNameHandling.Objects});
        // The path is a plain concatenation, so file must start with a path separator.
        File.WriteAllText(Application.persistentDataPath +file, json);
    }

    /// <summary>
    /// Refills the given array in place and returns the same array. Each of the first ten slots has
    /// its old object destroyed and cleared, then gets a fresh instance if that slot was saved.
    /// Colections and the saved inventory array need at least ten slots.
    /// </summary>
    public static Colections[] LoadInventory(Colections[] Colections, GameObject[] AllObject, ColectionData[] AllColDatas, string file)
    {
        var json = File.ReadAllText(Application.persistentDataPath + file);
        // Validation runs before DeserializeObject, because with TypeNameHandling.Objects the
        // $type names in the file decide which classes get created.
        CheckInventoryTypeNames(json);
        DTO.InventoryDTO gameData = JsonConvert.DeserializeObject<DTO.InventoryDTO>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects });
        Debug.Log(JsonConvert.SerializeObject(gameData));
        for (int i = 0; i < 10; i++)
        {
            if (Colections[i] != null)
            {   
                Destroy(Colections[i].gameObject);
                Colections[i] = null;
            }
            if (gameData.inventory[i] != null)
            {
                if (gameData.inventory[i] is DTO.EggDTO dto)
                {
                    // Prefab and data share the index Type * 3 + Lvl; for example, Type 2 with Lvl
                    // 1 uses entry 7 of both arrays. The Egg component is added to the new
                    // instance.
                    var eggObj = Instantiate(AllObject[dto.Type * 3 + dto.Lvl], new Vector3(0, -20, 0), Quaternion.identity);
                    var egg = eggObj.AddComponent<Egg>();
                    egg.isDirty = dto.isDirty;
                    egg.isIntegrity = dto.isIntegrity;
                    egg.Weight = dto.Weight;
                    egg.EggCost = dto.EggCost;
                    egg.data = AllColDatas[dto.Type * 3 + dto.Lvl];
                    Colections[i] = egg;
                    continue;
                }
                if (gameData.inventory[i] is DTO.ColectionsDTO cdto)
                {
                    var obj = Instantiate(AllObject[cdto.Type * 3 + cdto.Lvl], new Vector3(0, -20, 0), Quaternion.identity);
                    var col = obj.AddComponent<Colections>();
                    col.data = AllColDatas[cdto.Type * 3 + cdto.Lvl];
                    Colections[i] = col;
                    continue;
                }
            }
        }
        for(int i = 0; i < Colections.Length; i++)
        {
            if (Colections[i] != null) Debug.Log("bjb");
        }
        return Colections;
    }

    /// <summary>
    /// Walks every property in the whole JSON tree and requires each "$type" value to be a string
    /// equal to "FullName, AssemblyName" of one of the three inventory DTO classes. Any other
    /// value, including a non-string, which becomes null, throws JsonSerializationException and
    /// stops the load.
    /// </summary>
    private static void CheckInventoryTypeNames(string json)
    {
        Type[] allowed = { typeof(DTO.InventoryDTO), typeof(DTO.ColectionsDTO), typeof(DTO.EggDTO) };
        foreach (var property in JObject.Parse(json).Descendants().OfType<JProperty>())
        {
            if (property.Name != "$type") continue;
            string name = property.Value.Type == JTokenType.String ? (string)property.Value : null;
            if (!allowed.Any(t => name == t.FullName + ", " + t.Assembly.GetName().Name))
                throw new JsonSerializationException("Unexpected type in inventory file: " + name);
        }
    }

    /// <summary>
    /// Saves the Inventory's items to the inventory file. Then writes every Kletka and Incubator in
    /// the scene, the PNG of texture and the position of the object tagged "Player" to the game
    /// file.
    /// </summary>
    public static void SaveGame(string fileInventory, string file, Texture2D texture, string img)
    {
        SaveInventory(FindAnyObjectByType<Inventory>().Colections, fileInventory);
        Kletka[] kletkas = FindObjectsOfType<Kletka>();
        DTO.KletkaDTO[] KletkaDTOs = new DTO.KletkaDTO[kletkas.Length];
        for (int i = 0; i < kletkas.Length; i++)
        {
            KletkaDTOs[i] = new DTO.KletkaDTO
            {
                CurFoodVol = kletkas[i].CurFoodVol,
                CurWaterVol = kletkas[i].CurWaterVol,
                FoodBonus = kletkas[i].FoodBonus,
                Type = kletkas[i].Type,
                Lvl = kletkas[i].Lvl,
                x = kletkas[i].gameObject.transform.position.x,
                y = kletkas[i].gameObject.transform.position.y,
                z = kletkas[i].gameObject.transform.position.z,
                UmbrellaActive = kletkas[i].UmbrellaActive,
                BlanketActive = kletkas[i].BlanketActive,
            };
            if(kletkas[i].lifeChiken != null)
            {
                // The Chikens array is sized by KletkaData.maxChikenCount, with nulls in empty
                // places, and each entry keeps the index it had in lifeChiken.
                KletkaDTOs[i].Chikens = new DTO.ColectionsDTO[kletkas[i].KletkaData.maxChikenCount];
                for (int j = 0; j < kletkas[i].lifeChiken.Length; j++)
                {
                    if (kletkas[i].lifeChiken[j] != null)
                    {
                        var chiken = kletkas[i].lifeChiken[j].GetComponent<Colections>();
                        KletkaDTOs[i].Chikens[j] = new DTO.ColectionsDTO { Type = chiken.Type, Lvl = chiken.Lvl, x = kletkas[i].lifeChiken[j].transform.position.x, y = kletkas[i].lifeChiken[j].transform.position.y, z=kletkas[i].lifeChiken[j].transform.position.z};
                    }
                }
            }
        }
        var Incubators = FindObjectsOfType<Incubator>();
        Debug.Log(Incubators.Length);
        DTO.IncubatorDTO[] IncubatorDTOs = new DTO.IncubatorDTO[Incubators.Length];
        for (int i = 0; i < Incubators.Length; i++)
        {
            if (Incubators[i] != null)
            {
                DTO.IncubatorDTO dTO = new DTO.IncubatorDTO
                {
                    durection = Incubators[i].duration,
                    timer = Incubators[i].timer,
                    isHatching = Incubators[i].isHatching,
                    Type = Incubators[i].Type,
                    Lvl = Incubators[i].Lvl,
                    x = Incubators[i].gameObject.transform.position.x,
                    y = Incubators[i].gameObject.transform.position.y,
                    z = Incubators[i].gameObject.transform.position.z,
                };
                if (Incubators[i].Egg != null)
                {
                    // The egg is saved with its own world position so LoadGame can place it back
                    // where it was.
                    dTO.EggDTO = new DTO.EggDTO { isDirty = Incubators[i].Egg.isDirty, isIntegrity = Incubators[i].Egg.isIntegrity, Weight = Incubators[i].Egg.Weight, EggCost = Incubators[i].Egg.EggCost, Type = Incubators[i].Egg.Type, Lvl = Incubators[i].Egg.Lvl, x=Incubators[i].Egg.transform.position.x, y= Incubators[i].Egg.transform.position.y, z= Incubators[i].Egg.transform.position.z};
                }
                else
                {
                    dTO.EggDTO = null;
                }
                IncubatorDTOs[i] = dTO;
            }
        }
        
        // The texture field of the game file holds this full path, and LoadGame reads the PNG from
        // it directly.
        string path = Application.persistentDataPath + img;
        byte[] pngData = texture.EncodeToPNG();
        File.WriteAllBytes(path, pngData);
        Vector3 coordPlayer = GameObject.FindGameObjectWithTag("Player").transform.position;
        // Date is the local time formatted by the current culture, and LoadGame only shows it as
        // text.
        DTO.GameDTO gameData = new DTO.GameDTO { KletkaDTOs = KletkaDTOs, IncubatorDTOs = IncubatorDTOs, x = coordPlayer.x, y = coordPlayer.y, z = coordPlayer.z, money = Money.money, texture = path, Date = Convert.ToString(DateTime.Now)};
        // Serialized without the TypeNameHandling setting used for the inventory file.
        var json = JsonConvert.SerializeObject(gameData);

        File.WriteAllText(Application.persistentDataPath + file, json);
        Debug.Log(JsonConvert.SerializeObject(IncubatorDTOs) +  "\n"  + JsonConvert.SerializeObject(KletkaDTOs));
    }
    
    /// <summary>
    /// Removes every Kletka and Incubator from the scene, rebuilds them from the game file, and
    /// restores money, the player position and the date text. Returns a texture read from the saved
    /// PNG. The inventory file is not read here.
    /// </summary>
    public static Texture2D LoadGame(GameObject[] AllObject, ColectionData[] AllColDatas, string file, TMP_Text text)
    {   
        Kletka[] kletkas = FindObjectsOfType<Kletka>();
        for (int i = 0; i < kletkas.Length; i++) Destroy(kletkas[i].gameObject);
        Incubator[] Incubators = FindObjectsOfType<Incubator>();
        for (int i = 0; i < Incubators.Length; i++) Destroy(Incubators[i].gameObject);
        var json = File.ReadAllText(Application.persistentDataPath + file);
        DTO.GameDTO gameData = JsonConvert.DeserializeObject<DTO.GameDTO>(json);
        DTO.KletkaDTO[] kletkaDTOs = gameData.KletkaDTOs;
        DTO.IncubatorDTO[] incubatorDTOs = gameData.IncubatorDTOs;
        for (int i = 0; i < kletkaDTOs.Length; i++)
        {
            var go = Instantiate(AllObject[kletkaDTOs[i].Type * 3 + kletkaDTOs[i].Lvl], new Vector3(kletkaDTOs[i].x, kletkaDTOs[i].y, kletkaDTOs[i].z), Quaternion.identity);
            Kletka kletka = go.GetComponent<Kletka>();
            kletka.CurFoodVol = kletkaDTOs[i].CurFoodVol;
            kletka.CurWaterVol = kletkaDTOs[i].CurWaterVol;
            kletka.FoodBonus = kletkaDTOs[i].FoodBonus;
            kletka.UmbrellaActive = kletkaDTOs[i].UmbrellaActive;
            kletka.BlanketActive = kletkaDTOs[i].BlanketActive;
            // Both arrays are recreated at the prefab's maxChikenCount, so saved Chikens entries
            // beyond that size are skipped by the loop bound below.
            kletka.lifeChiken = new GameObject[kletka.KletkaData.maxChikenCount];
            kletka.chikenDatas = new ChikenData[kletka.KletkaData.maxChikenCount];
            Debug.Log(kletkaDTOs[i].Chikens.Length.ToString() + " " + kletka.lifeChiken.Length.ToString());
            for (int j = 0; j < kletkaDTOs[i].Chikens.Length && j < kletka.lifeChiken.Length; j++)
            {
                if (kletkaDTOs[i].Chikens[j] != null)
                {
                    GameObject Chiken = Instantiate(AllObject[kletkaDTOs[i].Chikens[j].Type * 3 + kletkaDTOs[i].Chikens[j].Lvl], new Vector3(kletkaDTOs[i].Chikens[j].x, kletkaDTOs[i].Chikens[j].y, kletkaDTOs[i].Chikens[j].z), Quaternion.identity);
                    Chiken.AddComponent<Colections>().data = AllColDatas[kletkaDTOs[i].Chikens[j].Type * 3 + kletkaDTOs[i].Chikens[j].Lvl];
                    kletka.lifeChiken[j] = Chiken;
                    // Only ChikenData is recorded in chikenDatas. For any other data type,
                    // chikenDatas[j] stays null and the instance is destroyed.
                    if (Chiken.GetComponent<Colections>().data is ChikenData cData)
                    {
                        kletka.chikenDatas[j] = cData;
                    }
                    else
                    {
                        Destroy(Chiken);
                    }
                }
            }
            // ChikenStart runs only after lifeChiken and chikenDatas are filled for this Kletka.
            kletka.ChikenStart(); 
        }
        for (int i = 0; i < incubatorDTOs.Length; i++)
        {
            // The Incubator component comes from the prefab, so the prefab at Type * 3 + Lvl must
            // carry one.
            var incubator = Instantiate(AllObject[incubatorDTOs[i].Type * 3 + incubatorDTOs[i].Lvl], new Vector3(incubatorDTOs[i].x, incubatorDTOs[i].y, incubatorDTOs[i].z), Quaternion.identity).GetComponent<Incubator>();
            incubator.isHatching = incubatorDTOs[i].isHatching;
            incubator.timer = incubatorDTOs[i].timer;
            incubator.duration = incubatorDTOs[i].durection;
            if (incubatorDTOs[i].EggDTO != null)
            {
                var EggObg = Instantiate(AllObject[incubatorDTOs[i].EggDTO.Type * 3 + incubatorDTOs[i].EggDTO.Lvl], new Vector3(incubatorDTOs[i].EggDTO.x, incubatorDTOs[i].EggDTO.y, incubatorDTOs[i].EggDTO.z), Quaternion.identity);
                var egg = EggObg.AddComponent<Egg>();
                egg.isDirty = incubatorDTOs[i].EggDTO.isDirty;
                egg.isIntegrity = incubatorDTOs[i].EggDTO.isIntegrity;
                egg.Weight = incubatorDTOs[i].EggDTO.Weight;
                egg.EggCost = incubatorDTOs[i].EggDTO.EggCost;
                egg.data = AllColDatas[incubatorDTOs[i].EggDTO.Type * 3 + incubatorDTOs[i].EggDTO.Lvl];
                incubator.Egg = egg;
            }
        }
        Money.money = gameData.money;
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(gameData.x, gameData.y, gameData.z);
        text.text = gameData.Date;
        byte[] pngData = File.ReadAllBytes(gameData.texture);
        // The 2x2 size does not last, because LoadImage resizes the texture to the PNG's
        // dimensions.
        var newTexture = new Texture2D(2, 2);
        newTexture.LoadImage(pngData);
        return newTexture;
    }
}
