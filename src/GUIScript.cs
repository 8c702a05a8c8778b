/*
 * Loads the scene named by its argument or quits the application; the methods are public so UI
 * events can call them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIScript : MonoBehaviour
{

    public void Carrega(string cena)
    {
        SceneManager.LoadScene(cena);
    }

    public void Quit()
    {
        Application.Quit();
    }

}
