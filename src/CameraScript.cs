/*
 * Keeps the camera centred on the Player-tagged object at z = -10. While a shake is active, it
 * instead jitters the camera around the last followed position. On a timer it also fades the
 * background's red channel between full and zero. Each frame, Update sets the follow or shake
 * position. Whenever the colour cooldown expires, it starts a TrocaCor fade and picks the next
 * wait from the seconds elapsed since Start, so fades come more often as the run goes on. Other
 * scripts reach this object through the static Instance set in Awake and call Balanca to shake it.
 */
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour
{
    public static CameraScript Instance;

    Transform playerTransform;

    float coolDownCor;
    float tempoInicio;
    Camera cam;

    bool fundoVermelho = true;

    bool balancando;
    float amplitude;
    /// <summary>
    /// Last followed position; the shake offsets from here, so the camera stops tracking the player
    /// while shaking.
    /// </summary>
    Vector3 initialPosition;

    void Awake()
    {
        Instance = this;

        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        cam = GetComponent<Camera>();
    }

    void Start()
    {
        // The first fade comes 12 seconds after Start.
        coolDownCor = Time.time + 12.0f;

        tempoInicio = Time.time;
    }

    void Update()
    {
        if (balancando)
            transform.position = initialPosition + Random.insideUnitSphere * amplitude;
        else
        {
            transform.position = new Vector3(playerTransform.position.x, playerTransform.position.y, -10);
            initialPosition = transform.position;
        }

        if(Time.time >= coolDownCor)
        {
            StartCoroutine(TrocaCor());

            // Example: a fade triggered 30 seconds after Start falls in the 40-second band, so the
            // next one is due 12 seconds later; past 140 seconds the gap is 1.2 seconds.
            if(Time.time - tempoInicio <= 20.0f)
                coolDownCor = Time.time + 16.0f;
            else if(Time.time - tempoInicio <= 40.0f)
                coolDownCor = Time.time + 12.0f;
            else if(Time.time - tempoInicio <= 60.0f)
                coolDownCor = Time.time + 10.0f;
            else if(Time.time - tempoInicio <= 80.0f)
                coolDownCor = Time.time + 8.0f;
            else if(Time.time - tempoInicio <= 100.0f)
                coolDownCor = Time.time + 6.0f;
            else if(Time.time - tempoInicio <= 120.0f)
                coolDownCor = Time.time + 4.0f;
            else if(Time.time - tempoInicio <= 140.0f)
                coolDownCor = Time.time + 2.0f;
            else
                coolDownCor = Time.time + 1.2f;
        }
    }

    IEnumerator TrocaCor()
    {
        float dur = 1.0f;

        float t = 0.0f;
        // t climbs by frame time over dur, so a fade takes about one second; fundoVermelho is read
        // each frame and only flipped after the loop ends.
        while (t < 1.0f)
        {
            t += Time.deltaTime / dur;

            if(fundoVermelho)
                cam.backgroundColor = new Color(Mathf.SmoothStep(1, 0, t), 0, 0);
            else
                cam.backgroundColor = new Color(Mathf.SmoothStep(0, 1, t), 0, 0);

            yield return null;
        }

        if(fundoVermelho)
            fundoVermelho = false;
        else
            fundoVermelho = true;
    }

    public void Balanca(float amp, float dur)
    {
        amplitude = amp;
        balancando = true;

        // Cancels any pending StopShaking, so a new shake gets its full duration instead of being
        // ended early by an earlier call.
        CancelInvoke();
        Invoke("StopShaking", dur);
    }

    public void StopShaking()
    {
        balancando = false;
    }
}
