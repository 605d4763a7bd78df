/*
 * Escape pauses the game by stopping Time.timeScale, showing the pause menu and freeing the
 * cursor. IsPause(false) reverses this, and SceneLoad hides the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
public class Pause : MonoBehaviour
{
    [SerializeField] private GameObject PauseMen;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IsPause(true);   
        }
    }
    public void IsPause(bool isPause)
    {
        if (isPause)
        {
            Time.timeScale = 0f;
            PauseMen.SetActive(true);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            Time.timeScale = 1f;
            PauseMen.SetActive(false);
        }
        
    }
    public void SceneLoad(string scene)
    {
        SceneManager.LoadScene(scene);
        // Time.timeScale is global and survives scene loads, so it is reset here.
        Time.timeScale = 1f;
        PauseMen.SetActive(false);
    }
}
