/*
 * Switches every PostEffectsBase and ImageEffectBase component on this object on or off together.
 * Awake collects those present and applies the initial state, which is off because show starts
 * false. ToggleEffects changes the state later.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityStandardAssets.ImageEffects;

public class CameraEffectToggle : MonoBehaviour
{
    PostEffectsBase[] effects;
    ImageEffectBase[] imageEffects;
    bool show;
    public void ToggleEffects(bool activateEffects = true)
    {
        show = activateEffects;
        ShowEffect();
    }

    void Awake(){
        ReferenceAllEffects();
    }
	
	// Update is called once per frame
	void Update () {
        
	}
    
    void ReferenceAllEffects()
    {
        effects = GetComponents<PostEffectsBase>();
        imageEffects = GetComponents<ImageEffectBase>();
        ShowEffect();
    }

    void ShowEffect()
    {
        foreach (PostEffectsBase effect in effects)
        {
            effect.enabled = show;
        }
        foreach (ImageEffectBase effect in imageEffects)
        {
            effect.enabled = show;
        }
    }
}
