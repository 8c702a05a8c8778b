/*
 * Moves a flying enemy that keeps pointing at a target and thrusts forward along its up axis each
 * physics step, at double force when more than 10 units from the player. DefineAlvo runs every 2
 * seconds from Start. The first call aims at the player's first child; later calls pick a random
 * child or the player. Eight seconds after Start, FixedUpdate spawns one obsPrefab at the enemy's
 * position.
 */
using System.Collections;
using UnityEngine;

public class VoadorScript : MonoBehaviour
{
    public GameObject obsPrefab;

    public float velocidade, curva;

    public float[] duracoes;

    Rigidbody2D rb;

    Transform playerTransform;
    Transform[] placeholders;

    float tempoAddFilho;
    bool instanciou, primeiroAlvo, fixoNoPlayer;

    Vector3 destino;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();

        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        // Caches the player's children as candidate targets. DefineAlvo copies a child's position
        // when it runs, so the target is where that point was up to 2 seconds earlier.
        placeholders = new Transform[playerTransform.childCount];

        for (int i = 0; i < playerTransform.childCount; i++)
        {
            placeholders[i] = playerTransform.GetChild(i);
        }
    }

    void Start()
    {
        InvokeRepeating("DefineAlvo", 0, 2.0f);

        tempoAddFilho = Time.time + 8.0f;
    }

    void FixedUpdate()
    {
        if (!instanciou && Time.time >= tempoAddFilho)
        {
            Instantiate(obsPrefab, transform.position, Quaternion.identity);
            instanciou = true;
        }

        Acelera();

        Curva();
    }

    IEnumerator SegueAlvo()
    {
        // Picks a duration from duracoes and, with 70 percent chance, a random player child,
        // otherwise the player itself. It then turns to face the target and lerps there in a
        // straight line over that duration.
        float dur = duracoes[Random.Range(0, duracoes.Length)];

        Vector2 posInicial = transform.position;
        Vector2 destino;

        if (Random.value >= 0.3f)
        {
            destino = placeholders[Random.Range(0, placeholders.Length)].position;
        }
        else
        {
            destino = playerTransform.position;
        }

        // descobrir direcao e rotacionar na direção do alvo
        Vector3 dir = destino - posInicial;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);

        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / dur;

            transform.position = new Vector2(Mathf.Lerp(posInicial.x, destino.x, t),
                                    Mathf.Lerp(posInicial.y, destino.y, t));

            yield return null;
        }

        StartCoroutine(SegueAlvo()); // apos chegar ao destino, iniciar nova coroutine
    }

    void DefineAlvo()
    {
        if (!primeiroAlvo)
        {
            destino = placeholders[0].position;
            primeiroAlvo = true;
        }
        else
        {
            if (!fixoNoPlayer)
            {
                if (Random.value >= 0.5f)
                    destino = placeholders[Random.Range(0, placeholders.Length)].position;
                else
                {
                    destino = playerTransform.position;
                    // Once fixoNoPlayer is set, later calls stop changing destino, so it stays at
                    // the player position recorded in this call.
                    if (Random.value <= 0.25f)
                        fixoNoPlayer = true;
                }
            }
        }
    }

    void Acelera()
    {
        Vector2 movimento;

        // Example: at 12 units from the player the force is velocidade times 2.
        if (Vector2.Distance(transform.position, playerTransform.position) > 10f)
            movimento = transform.up * (velocidade * 2);
        else
            movimento = transform.up * velocidade;

        rb.AddForce(movimento);
    }

    void Curva()
    {
        // descobrir direcao e rotacionar na direção do alvo
        Vector3 dir = destino - transform.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Subtracting 90 degrees points the sprite's up axis at the target, so Acelera's thrust
        // along transform.up heads toward it.
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
    }
}
