/*
 * Copies the data asset's TypeObj and Lvl onto the instance in Start.
 */
using UnityEngine;

public class Colections : MonoBehaviour
{
    public ColectionData data;
    public int Type;
    public int Lvl;

    protected void Start()
    {
        Type = data.TypeObj;
        Lvl = data.Lvl;
    }
}
