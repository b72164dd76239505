/*
 * Keeps a single AudioManager alive across scene loads: the first instance to wake claims the
 * static slot and survives loading, later duplicates destroy their own objects, and Start turns
 * off the attached AudioSource when enableBGM is false.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    static AudioManager _instance;
    public static AudioManager instance
    {
        get
        {
            if (_instance == null)
            {
                // Covers access before any Awake has filled the slot.
                _instance = FindObjectOfType<AudioManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }
    public bool enableBGM;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
                Destroy(this.gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        if (!enableBGM)
        {
            this.GetComponent<AudioSource>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
