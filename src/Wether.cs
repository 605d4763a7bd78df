using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Picks weather at random in an endless loop and raises events for other scripts.
/// </summary>
public class Wether : MonoBehaviour
{
    public ParticleSystem Rain;
    public AudioSource RainSound;

    public ParticleSystem Snow;
    public AudioSource SnowSound;

    public GameObject[] Lightnings;
    public int minWaitSec;
    public int maxWaitSec;

    public bool isRain;
    bool isLightning; // Цикл молний уже идёт

    public Material skyboxClear;
    public Material skyboxDurty;

    public static event Action lightning; // Активация эффекта грозы
    public static event Action WetherRain; // Активация эффекта дождя
    public static event Action WetherRainEnd; // Прекращение эффекта дождя
    public static event Action WetherSnow; // Активация эффекта снегопада
    public static event Action WetherSnowEnd; // Прекращение эффекта снегопада

    void Start()
    {
        StartCoroutine(WeatherChange());
        for (int i = 0; i < Lightnings.Length; i++) // Выключение всех грозовых ауры
        {
            Lightnings[i].SetActive(false);
        }
    }

    private IEnumerator WeatherChange()
    {
        while (true)
        {
            // Range(0, 5) gives 0..4: 1 is rain, 2 is snow, and 0, 3 and 4 are clear, so clear
            // weather is three times as likely.
            int wehterID = UnityEngine.Random.Range(0, 5); // Выбор погоды
            Debug.Log(wehterID);
            if (wehterID == 1)
            {
                isRain = true;
                // The lightning loop runs while isRain is true and ends after its current cycle
                // once rain stops; a loop still in its cycle when rain starts again goes on alone.
                if (!isLightning)
                    StartCoroutine(Lightning());
                WetherRain?.Invoke(); // Вызов дождя
                Rain.Play(); // Активация дождя
                RainSound.Play();
                RenderSettings.skybox = skyboxDurty;
            }
            else if(wehterID == 2)
            {
                WetherSnow?.Invoke();
                Snow.Play();
                SnowSound.Play();
                RenderSettings.skybox = skyboxDurty;
            }
            else
            {
                RenderSettings.skybox = skyboxClear;
            }


            // The integer Range excludes maxWaitSec, so the wait is minWaitSec..maxWaitSec-1
            // seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(minWaitSec, maxWaitSec)); // Задержка до смены погоды

            if (wehterID == 1)
            {
                isRain = false;
                WetherRainEnd?.Invoke();
                // Pause followed by Clear removes the particles still in the air at once.
                Rain.Pause(); // Прекращение дождя
                Rain.Clear();
                RainSound.Stop();
            }
            else if (wehterID == 2)
            {
                WetherSnowEnd?.Invoke();
                Snow.Pause();
                Snow.Clear();
                SnowSound.Stop();
            }
        }
    }

    private IEnumerator Lightning()
    {
        isLightning = true;
        while (isRain)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0, maxWaitSec + 1)); // Задержка между вспышками молний
            // The integer Range excludes its max, so Length picks from the whole array.
            int x = UnityEngine.Random.Range(0, Lightnings.Length);
            Debug.Log(x);
            Lightnings[x].SetActive(true);
            lightning?.Invoke();
            yield return new WaitForSeconds(0.2f);
            Lightnings[x].SetActive(false); // Вспышка молнии

            x = UnityEngine.Random.Range(0, Lightnings.Length);
            Debug.Log(x);
            Lightnings[x].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            Lightnings[x].SetActive(false); // Вспышка молнии
        }
        isLightning = false;
    }
}
