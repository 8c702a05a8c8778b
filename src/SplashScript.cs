/*
 * Shows a splash image that fades from clear to white with the cursor hidden, then loads the
 * "menu" scene once tempo seconds have passed since Start. The fade lasts 67 percent of tempo,
 * about 3.85 of the default 5.75 seconds, so the image holds at full opacity until the switch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScript : MonoBehaviour
{
    [SerializeField] public float tempo = 5.75f;

    float delay;

    Image img;

    void Awake()
    {
        img = GetComponent<Image>();
        img.color = Color.clear;

        Cursor.visible = false;
    }

    void Start()
    {
        StartCoroutine(FadeIn());
        delay = Time.time + tempo;
    }

    void Update()
    {
        if (Time.time >= delay)
        {
            SceneManager.LoadScene("menu");
        }
    }

    IEnumerator FadeIn()
    {
        float dur = tempo - (tempo * 0.33f);

        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / dur;
            img.color = new Color(1, 1, 1, t);
            yield return null;
        }
    }
}
