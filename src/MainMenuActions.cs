/*
 * Main menu hooks: NewGame loads the scene named by FirstLevel, while Exit and releasing Escape
 * both call Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuActions : MonoBehaviour
{
    public string FirstLevel = "Level1";

    public void NewGame()
    {
        Application.LoadLevel(FirstLevel);
    }

    public void LoadGame()
    {

    }

    public void Options()
    {

    }

    public void Exit()
    {
        Application.Quit();
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
