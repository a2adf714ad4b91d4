/*
 * Star-rating panel that shows and hides its own GameObject and forwards each star button, as a
 * rating from 1 to 5, and the skip button to the PRateState state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RateWindow : MonoBehaviour {

    public ParticleSystem[] starEffects;


    public void show() {
        gameObject.SetActive(true);
    }

    public void hide() {
        gameObject.SetActive(false);
    }
    
    public void onStar1Click() {
        States.State<PRateState>().onStarClick(1);
    }
    
    public void onStar2Click() {
        States.State<PRateState>().onStarClick(2);
    }
    
    public void onStar3Click() {
        States.State<PRateState>().onStarClick(3);
    }
    
    public void onStar4Click() {
        States.State<PRateState>().onStarClick(4);
    }
    
    public void onStar5Click() {
        States.State<PRateState>().onStarClick(5);
    }
    
    public void onSkipClick() {
        States.State<PRateState>().onSkipClick();
    }

    /// <summary>
    /// Called from an animation event; emits ind times 20 particles from the effect at that index,
    /// so index 3 emits 60, and ind must lie within starEffects.
    /// </summary>
    public void animEventOnStar(int ind) {
        starEffects[ind].Emit(ind*20);
    }

    IEnumerator showEffect(ParticleSystem pS) {
        pS.enableEmission = true;
        yield return new WaitForSeconds(0.5f);
        pS.enableEmission = false;
    }
}
