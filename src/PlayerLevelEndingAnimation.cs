/*
 * Plays the player's exit after a boss is beaten. Input, collision and all three cannons are
 * switched off and captured coins are saved. A coroutine then flies the plane along a path and
 * asks the boss to show the level-complete dialog.
 */
using UnityEngine;
using System.Collections;

public class PlayerLevelEndingAnimation : MonoBehaviour {

    public GameObject thruster;
    BaseBossScript boss;

    public GameObject source;

    public void playAnimation(BaseBossScript b){
        boss = b;
        // With the collider disabled, PlayerCollisionScript ignores late hits during the exit.
        collider.enabled = false;
        GameObject.Find("Root").GetComponent<PlayerControlScript>().enabled = false;
        PlayerEntity loPlayer = GetComponent<PlayerEntity>();
        loPlayer.mCannon.triggerOff();
        loPlayer.mSecondryCannon1.triggerOff();
        loPlayer.mSecondryCannon2.triggerOff();
        StartCoroutine(animate());
        GetComponent<PlayerCollisionScript>().saveCapturedCoins();
    }

    IEnumerator animate(){
       
        Vector3 scale = thruster.transform.localScale;
        // Places source's first child on the player before RandomMovement is set to use source as
        // its path from the first point.
        source.transform.GetChild(0).position = transform.position;

        float time = 0.2f;
        iTween.ScaleTo(thruster, scale / 2, time);
        yield return new WaitForSeconds(0.2f);

        time = 2;
        RandomMovement loRandomMovement = gameObject.AddComponent<RandomMovement>();
        loRandomMovement.source = source;
        loRandomMovement.delay = 0f;
        loRandomMovement.time = time;
        loRandomMovement.useSourceAsPath = true;
        loRandomMovement.startFromFirstPoint = true;
        loRandomMovement.overrideUpdateCallBack = true;
        yield return new WaitForSeconds(1);

        loRandomMovement.time = 1;
        iTween.ScaleTo(thruster, scale * 2, 0.2f);
        // time is still 2, so this waits 0.25 s; the whole sequence lasts about 1.95 s before the
        // dialog.
        yield return new WaitForSeconds(time / 8);
        loRandomMovement.time = time / 2;
        yield return new WaitForSeconds(0.5f);

        onAnimationEnded();
    }


    void onAnimationEnded(){
        boss.showLevelCompleteDialoge();
    }
}
