/*
 * Plays named one-shot sound effects through one shared AudioSource. Start caches that source and
 * loads seven clips from Resources into static fields, and any script can then call the static
 * PlaySound. PlaySound reads the fields Start fills, so this component's Start has to run before
 * any call.
 */
using UnityEngine;

public class scriptSound : MonoBehaviour {

    public static AudioClip sndSlash;
    public static AudioClip sndHurt;
    public static AudioClip sndWhiff;
    public static AudioClip sndParry;
    public static AudioClip sndCollect;
    public static AudioClip sndSelect;
    public static AudioClip sndConfirm;
    public static AudioSource snd;

    void Start () {
        snd = GetComponent<AudioSource>();

        //Load sounds
        sndSlash = Resources.Load<AudioClip> ("sndSlash");
        sndHurt = Resources.Load<AudioClip> ("sndHurt");
        sndWhiff = Resources.Load<AudioClip> ("sndWhiff");
        sndParry = Resources.Load<AudioClip> ("sndParry");
        sndCollect = Resources.Load<AudioClip> ("sndCollect");
        sndSelect = Resources.Load<AudioClip> ("sndSelect");
        sndConfirm = Resources.Load<AudioClip> ("sndConfirm");
    }


    //Play sound
   public static void PlaySound (string sound) {
        // A name with no matching case plays nothing.
        switch (sound) {
            case "sndSlash":
                snd.PlayOneShot (sndSlash);
                // Pitch and volume belong to the shared source, so each value set here stays until
                // another case changes it.
                snd.pitch = Random.Range(0.8f, 1.2f);
                snd.volume = 0.5f;
                break;
            case "sndHurt":
                snd.PlayOneShot (sndHurt);
                snd.pitch = Random.Range(0.8f, 1.2f);
                snd.volume = 0.5f;
                break;
            case "sndWhiff":
                snd.PlayOneShot (sndWhiff);
                snd.pitch = Random.Range(0.8f, 1.2f);
                snd.volume = 0.5f;
                break;
            case "sndParry":
                snd.PlayOneShot (sndParry);
                snd.pitch = Random.Range(0.8f, 1.2f);
                snd.volume = 1;
                break;
            case "sndCollect":
                snd.PlayOneShot (sndCollect);
                snd.pitch = Random.Range(0.9f, 1.1f);
                snd.volume = 0.45f;
                break;
            case "sndSelect":
                // The select and confirm cases never set pitch, so they play at whatever random
                // pitch the last effect left. After a slash at 1.1, a menu select also plays at
                // 1.1.
                snd.PlayOneShot (sndSelect);
                snd.volume = 0.75f;
                break;
            case "sndConfirm":
                snd.PlayOneShot (sndConfirm);
                snd.volume = 0.75f;
                break;
            default:
            break;
        }
    }
}
