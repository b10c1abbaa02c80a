/*
 * Hides its own object once and clears the shared flag, so repeat calls do nothing.
 */
using UnityEngine;

public class BgEffect : MonoBehaviour 
{ 
    public void DisableEffect()
    {
        if(GameManager.instance.bgEffectActive == true)
        {
            this.gameObject.SetActive(false);
            GameManager.instance.bgEffectActive = false;
        }
    }
}
