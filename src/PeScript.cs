/*
 * Runs a repeating hazard that lands in front of the player. Fifteen seconds after Start, Pisa
 * snaps it to the player's first child, then fades and grows it in over 1.5 seconds. It then
 * shakes the camera, turns the collider on and waits 4 seconds. Levanta then disables the
 * collider, fades and shrinks the hazard out, waits 8 seconds and starts Pisa again. The iniciou
 * flag keeps Update from starting the loop more than once.
 */
using System.Collections;
using UnityEngine;

public class PeScript : MonoBehaviour
{

    Transform playerTransform, playerFrenteTransform;
    SpriteRenderer rend;
    Collider2D col;
    bool iniciou;
    float tempo;

    void Awake()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        playerFrenteTransform = playerTransform.GetChild(0); // frente do player

        rend = GetComponent<SpriteRenderer>();
        col = GetComponent<Collider2D>();

        // The hazard is invisible and cannot be touched until its first landing.
        col.enabled = false;

        rend.color = Color.clear;
    }

    void Start()
    {
        tempo = Time.time + 15.0f;
    }

    void Update()
    {
        if (!iniciou && Time.time >= tempo)
        {
            StartCoroutine(Pisa());
            iniciou = true;
        }
    }

    IEnumerator Pisa()
    {
        transform.position = playerFrenteTransform.position;

        float sorteio;

        sorteio = Random.value;

        // One random value sets both the flip and the Z spin: above 0.5 gives a 180 degree Y turn,
        // and 0.25 gives no flip with a 90 degree spin.
        transform.eulerAngles = new Vector3(0, sorteio > 0.5f ? 180 : 0, 360 * sorteio);

        rend.color = Color.clear;

        transform.localScale = new Vector2(0.5f, 0.5f);

        float dur = 1.5f;

        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / dur;

            rend.color = new Color(1, 1, 1, Mathf.SmoothStep(0, 1, t));
            transform.localScale = new Vector2(Mathf.SmoothStep(0.5f, 1.0f, t), Mathf.SmoothStep(0.5f, 1.0f, t));

            yield return null;
        }

        CameraScript.Instance.Balanca(0.4f, 0.1f);

        col.enabled = true;

        yield return new WaitForSeconds(4.0f);

        StartCoroutine(Levanta());
    }

    IEnumerator Levanta()
    {
        col.enabled = false;

        float dur = 1.5f;

        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / dur;

            rend.color = new Color(1, 1, 1, Mathf.SmoothStep(1, 0, t));
            transform.localScale = new Vector2(Mathf.SmoothStep(1, 0.5f, t), Mathf.SmoothStep(1, 0.5f, t));

            yield return null;
        }

        yield return new WaitForSeconds(8.0f);

        StartCoroutine(Pisa());
    }
}
