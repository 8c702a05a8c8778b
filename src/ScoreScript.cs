using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script que mostra o highscore na tela de início
/// </summary>
public class ScoreScript : MonoBehaviour
{
    Text texto;

    void Awake()
    {
        texto = GetComponent<Text>();

        // Without a saved highscore the object is hidden, so nothing shows on first run.
        if(PlayerPrefs.HasKey("Highscore"))
            texto.text = "highscore " + PlayerPrefs.GetInt("Highscore").ToString();
        else
            gameObject.SetActive(false);
    }
}
