/*
 * An egg item with a random weight, dirt and breakage, priced from those values. RandomizeData
 * rolls these fields from ranges chosen by the EggData type, copies the chicken info, then calls
 * InitializeCost. Start fills EggData from the data asset.
 */
using System;
using UnityEngine;

public class Egg : Colections
{
    public bool isDirty;
    public bool isIntegrity;
    public int Weight;
    public int EggCost;
    public EggData EggData;
    

    private void Start()
    {
        base.Start();
        EggData = data as EggData;
    }

    public Egg RandomizeData(Egg egg)
    {
        switch (EggData.type)
        {
            case 0:
                // Unity's integer Random.Range excludes its max. Type 0 gives a weight of 1 or 2,
                // a one-in-two chance of dirt and a one-in-49 chance of breaking.
                egg.Weight = UnityEngine.Random.Range(1, 3);
                if (UnityEngine.Random.Range(1, 3) == 1)
                    egg.isDirty = true;
                else
                    egg.isDirty = false;
                if (UnityEngine.Random.Range(1, 50) == 1)
                    egg.isIntegrity = false;
                else
                    egg.isIntegrity = true;
                break;
            case 1:
                // Type 1 gives a weight of 2 or 3, dirt one time in three and breakage one in 99.
                // Type 2 is always clean and whole, with a weight of 3 or 4. Any other type leaves
                // the fields unchanged.
                egg.Weight = UnityEngine.Random.Range(2, 4);
                if (UnityEngine.Random.Range(1, 4) == 1)
                    egg.isDirty = true;
                else
                    egg.isDirty = false;
                if (UnityEngine.Random.Range(1, 100) == 1)
                    egg.isIntegrity = false;
                else
                    egg.isIntegrity = true;
                break;
            case 2:
                egg.Weight = UnityEngine.Random.Range(3, 5);
                egg.isDirty = false;
                egg.isIntegrity = true;
                break;
        }

        
        egg.EggData.ChikenType = EggData.ChikenType;
        egg.EggData.Chiken = EggData.Chiken;

        egg.InitializeCost();

        return egg;
    }

    public int InitializeCost()
    {
        // A broken egg returns 0 and leaves EggCost and the asset's Cost unchanged.
        if (isIntegrity == false)
            return 0;
        
         
        // Example: weight 2 gives 60, doubled to 120 when the egg is clean.
        EggCost = Weight * 30;

        if (isDirty == false)
            EggCost *= 2;
        EggData.Cost = EggCost;
        return EggCost;
    }
}
