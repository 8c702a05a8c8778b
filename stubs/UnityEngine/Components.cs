// A plain stand-in for the Unity engine's components: sound, sprites and the animator only keep what is set.

namespace UnityEngine;

public class Camera : Component
{
    public Color backgroundColor;
    public float orthographicSize;

    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        var d = position - transform.position;
        float pixels = Screen.height / 2f / orthographicSize;
        return new Vector3(Screen.width / 2f + d.x * pixels, Screen.height / 2f + d.y * pixels, d.z);
    }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity, drag;
    Vector2 force;

    public float rotation
    {
        get => 2 * Mathf.Atan2(transform.rotation.z, transform.rotation.w) * Mathf.Rad2Deg;
        set => transform.rotation = Quaternion.AngleAxis(value, Vector3.forward);
    }

    public void AddForce(Vector2 force) => this.force += force;
    public Vector2 GetRelativeVector(Vector2 relativeVector) => transform.rotation * relativeVector;

    internal void Simulate()
    {
        float dt = Time.fixedDeltaTime;
        velocity = (velocity + force * dt) * (1 / (1 + dt * drag));
        force = new Vector2();
        transform.position += (Vector3)(velocity * dt);
    }
}

public class Collider2D : Component { public bool enabled = true; }

public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

public class SpriteRenderer : Component
{
    public Color color = new Color(1, 1, 1);
    public Material material = new Material { name = "Sprites-Default" };
}

public class Material : Object { }

public class Animator : Component
{
    public string[] triggers = { };
    /// <summary>
    /// Unity's Animator has no list of triggers and fires state transitions; this stub only appends
    /// each name, so repeats show up twice.
    /// </summary>
    public void SetTrigger(string name) => triggers = [.. triggers, name];
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public float pitch = 1, volume = 1;
    public bool isPlaying;
    /// <summary>
    /// Only sets isPlaying here; Unity starts playback and clears isPlaying when the clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
}
