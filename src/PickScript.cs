/*
 * Fires the animator's "Pisca" trigger every four seconds, starting four seconds after Start, by
 * resetting a Time.time deadline each time it passes.
 */
using UnityEngine;

public class PickScript : MonoBehaviour
{
    Animator anim;

    float coolDownPiscada;

    float intervaloPisca = 4f;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        coolDownPiscada = Time.time + intervaloPisca;
    }

    void Update()
    {
        if (Time.time >= coolDownPiscada)
        {
            anim.SetTrigger("Pisca");
            coolDownPiscada = Time.time + intervaloPisca;
        }
    }
}
