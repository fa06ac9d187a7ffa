/*
 * Plays the explosion sound once when the object spawns and destroys the object 0.6 seconds later.
 */
using UnityEngine;

public class Explosion_Controller : MonoBehaviour
{
    Sound sound;
    private void Awake()
    {
        sound = Camera.main.GetComponent<Sound>();
    }
    void Start()
    {
        sound.ExplosionSound();
        Destroy(gameObject, 0.6f);
    }
}
