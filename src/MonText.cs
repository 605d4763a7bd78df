/*
 * Each frame, writes the current Money.money value into this object's TMP_Text.
 */
using System;
using UnityEngine;
using TMPro;
public class MonText : MonoBehaviour
{
    TMP_Text text;
    private void Awake()
    {
        text = GetComponent<TMP_Text>();
    }
    private void Update()
    {
        text.text = Convert.ToString(Money.money);
    }
}
