using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIScript : MonoBehaviour
{

    string cenaACarregar;

    public void Carrega(string cena)
    {
        cenaACarregar = cena;
        SceneManager.LoadScene(cenaACarregar);
    }

    public void Quit()
    {
        Application.Quit();
    }

}
