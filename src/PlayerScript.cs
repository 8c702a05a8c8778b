/*
 * Drives the player's car-like body. FixedUpdate applies forward force from the vertical axis and
 * steers from the horizontal axis while cancelling sideways slide. Update spawns a pickup at a
 * random child point every 12 seconds and lets Escape return to the menu. A trigger contact with
 * an Obstaculo starts Morre; a contact with a Pick adds 500 score, destroys the pickup and floats
 * a "+500" label. Morre sets morto, which stops input, spawning and further contacts. It then
 * saves a new highscore, slows the music and zooms the camera out over 3 seconds before loading
 * the menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerScript : MonoBehaviour
{

    public float velocidade, curva;

    public GameObject pickPrefab, textoFeedback;

    // musica
    public AudioClip[] musicas;
    public AudioSource aSourceMus, aSourceSFX;

    public Material efeitoMaterial;

    float coolDownPick;
    float intervaloPick = 12.0f;

    Rigidbody2D rb;

    // para mudar sprite em colisoes
    SpriteRenderer rend;
    Transform canvasTransform;
    bool morto;
    bool emEfeito;
    Material defaultMaterial;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();

        Application.targetFrameRate = 60;

        rend = GetComponent<SpriteRenderer>();

        defaultMaterial = rend.material;

        canvasTransform = GameObject.Find("Canvas").transform;
    }

    void Start()
    {
        // Random.Range on ints excludes its upper bound, so the index runs from 0 to
        // musicas.Length - 1.
        aSourceMus.clip = musicas[Random.Range(0, musicas.Length)];
        aSourceMus.Play();

        // The player's child transforms serve as spawn points; the first pickup appears at once,
        // and later ones every intervaloPick seconds.
        Instantiate(pickPrefab, transform.GetChild(Random.Range(0, transform.childCount)).position,
                    Quaternion.identity);

        coolDownPick = Time.time + intervaloPick;
    }

    void FixedUpdate()
    {
        if (!morto)
        {
            Acelera();
            Curva();
        }
    }

    void Update()
    {
        if (!morto)
        {
            if(Input.GetKeyDown(KeyCode.Escape))
                SceneManager.LoadScene("menu");

            if (Time.time > coolDownPick)
            {
                Instantiate(pickPrefab, transform.GetChild(Random.Range(0, transform.childCount)).position,
                    Quaternion.identity);
                coolDownPick = Time.time + intervaloPick;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!morto)
        {
            if (other.tag == "Obstaculo")
            {
                StartCoroutine(Morre());
            }

            if (other.tag == "Pick")
            {
                ScoreTextoScript.Instance.AddScore(500);
                Destroy(other.gameObject);
                MostraTextoFeedback("+500");
            }
        }
    }

    IEnumerator Morre()
    {
        morto = true;

        Efeito();

        float t = 0f;

        float dur = 3.0f;

        int tempScore = ScoreTextoScript.Instance.Score();

        // A highscore is written only when it beats the stored one, or, with none stored, when it
        // is above zero; a zero-score first run therefore creates no key.
        if (PlayerPrefs.HasKey("Highscore"))
        {
            if (tempScore > PlayerPrefs.GetInt("Highscore"))
                PlayerPrefs.SetInt("Highscore", tempScore);
        }
        else
        {
            if (tempScore > 0)
                PlayerPrefs.SetInt("Highscore", tempScore);
        }

        while (t < 1)
        {
            // Over 3 seconds the music pitch eases from 1 to 0 and the orthographic size from 10
            // to 25.
            t += Time.deltaTime / dur;

            aSourceMus.pitch = Mathf.SmoothStep(1, 0, t);

            Camera.main.orthographicSize = Mathf.SmoothStep(10, 25, t);

            yield return null;
        }

        SceneManager.LoadScene("menu");
    }

    void Acelera()
    {
        float moveY = Input.GetAxis("Vertical");

        Vector2 movimento = transform.up * moveY * velocidade;

        rb.AddForce(movimento);

        // Engine volume drops to 0.2 with no throttle input and rises to 0.6 with any input.
        if (movimento.x == 0 && movimento.y == 0)
            aSourceSFX.volume = 0.2f;
        else
            aSourceSFX.volume = 0.6f;
    }

    void Curva()
    {
        float moveX = -Input.GetAxis("Horizontal");

        // The sign of the forward component of velocity reverses steering when moving backwards.
        // Turn rate scales with speed: at speed 10 each step turns by twice curva times the input.
        float fDot = Vector2.Dot(rb.velocity, rb.GetRelativeVector(Vector2.up));

        if (fDot >= 0)
            rb.rotation += moveX * curva * (rb.velocity.magnitude / 5);
        else
            rb.rotation -= moveX * curva * (rb.velocity.magnitude / 5);

        Vector2 relativeForce = Vector3.up / 2.0f;

        float angulo;

        // The force built below pushes against the velocity component along the body's sideways
        // axis, at ten times its size, so sliding is damped.
        if (rb.angularVelocity > 0)
            angulo = -90;
        else
            angulo = 90;

        Vector2 relativeDrift = Quaternion.AngleAxis(angulo, Vector3.forward) * relativeForce;

        float fDot2 = Vector2.Dot(rb.velocity, rb.GetRelativeVector(relativeDrift.normalized));

        Vector2 force = relativeDrift.normalized * -1 * (fDot2 * 10);

        rb.AddForce(rb.GetRelativeVector(force));
    }

    void MostraTextoFeedback(string txt)
    {
        GameObject txtObj = Instantiate(textoFeedback, canvasTransform, false);

        Vector3 position = Camera.main.WorldToScreenPoint(transform.position);

        // Clamps the label's screen position to at least 50 pixels from each edge; for example, a
        // player at screen x = 5 places it at x = 50.
        if (position.x >= Screen.width - 50.0f)
            position = new Vector3(Screen.width - 50.0f, position.y, position.z);

        if (position.x <= 50.0f)
            position = new Vector3(50.0f, position.y, position.z);

        if (position.y >= Screen.height - 50.0f)
            position = new Vector3(position.x, Screen.height - 50.0f, position.z);

        if (position.y <= 50.0f)
            position = new Vector3(position.x, 50.0f, position.z);

        txtObj.GetComponent<RectTransform>().position = position;

        StartCoroutine(EfeitoTextoFeedback(txtObj.GetComponent<Text>(),
                                                   txt));
    }

    IEnumerator EfeitoTextoFeedback(Text txt, string cont)
    {
        txt.text = cont;

        RectTransform rect = txt.GetComponent<RectTransform>();

        float posIni = rect.position.y;

        float posFin = posIni + 75.0f;

        float t = 0f;

        float dur = 2.0f;

        while(t < 1)
        {
            // t grows by fixedDeltaTime / 2 on each rendered frame. As it goes from 0 to 1, the
            // label rises 75 pixels and its alpha eases to zero before it is destroyed.
            t += Time.fixedDeltaTime / dur;

            txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, Mathf.SmoothStep(1.0f, 0.0f, t));

            rect.position = new Vector2(rect.position.x, Mathf.SmoothStep(posIni, posFin, t));

            yield return null;
        }

        Destroy(txt.gameObject);
    }

    void Efeito()
    {
        // emEfeito keeps overlapping calls from stacking. The swap to efeitoMaterial lasts 0.2
        // seconds of unscaled time, after which the material saved in Awake is restored.
        if (!emEfeito)
        {
            emEfeito = true;
            StartCoroutine(EfeitoSprite());
        }
    }

    IEnumerator EfeitoSprite()
    {
        float dur = 0.2f;

        float t = 0.0f;
        rend.material = efeitoMaterial;
        while (t < 1.0f)
        {
            t += Time.unscaledDeltaTime / dur;
            yield return null;
        }
        rend.material = defaultMaterial;
        emEfeito = false;
    }
}
