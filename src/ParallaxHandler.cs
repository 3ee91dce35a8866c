/*
 * Scrolls this object's material texture vertically from a coroutine, and can slow it, stop it,
 * speed it up or slow it down. Start scales SPEED and launches startMovement, which reads SPEED on
 * every pass, so stopParallax and the speed coroutines work only by setting flags or rewriting
 * SPEED. A stop either lets speed decay until a timed stopMovement, or waits for the offset to
 * come round near 0 or 1 and then runs ShowBossBG.
 */
using UnityEngine;
using System.Collections;

public class ParallaxHandler : MonoBehaviour {

	public float SPEED = 0.05185f;
    public bool isStar;
    public bool isCustomSpeed;

    private float yOffset;
    private bool isStopping;
    private bool isSpeedUp;

    private float speedUpTimeDeltaLimit = 15f;
    public EnvironmentControllerScript enviromentController;

    public Vector2 textureOffset;

    public bool StopBGAtOrigonalOffset;

    public bool isSeprateBossBG;

    public Vector3 positionBulletContainer;
    public Vector3 positionEnemySpawner;
    public Vector3 positionSourceContainer;

    // Use this for initialization
    void Start () {
        // The two reductions stack, so a star layer with custom speed runs at an eighth of the
        // inspector value: 0.05185 becomes about 0.0065.
        SPEED = isStar ? SPEED*0.5f : SPEED;
        SPEED = isCustomSpeed ? SPEED * 0.25f : SPEED;
        StartCoroutine(startMovement());
	}


    public void stopParallax() {
        isStopping = true;

        // Without the original-offset rule, startMovement only shrinks the speed by 1% per frame
        // until this timed call zeroes it.
        if(!StopBGAtOrigonalOffset)
            Invoke("stopMovement", Constant.BOSS_STOPTIME);

    }

    public void stopMovement() {
        SPEED = 0;


        StopAllCoroutines();

    }

    IEnumerator startMovement() {

        while (true) {

            yield return new WaitForEndOfFrame();

            if (isStopping) {
                
                if (StopBGAtOrigonalOffset)
                {

                    if (textureOffset.y > 0.98 || textureOffset.y < 0.02)
                    {

                        stopMovement();

                        // This is started after stopMovement, so the StopAllCoroutines call there
                        // cannot cancel it.
                        StartCoroutine(ShowBossBG());

                    }
                }
                else {
                    SPEED *= 0.99f;

                }

                

            }


            // A positive SPEED lowers the offset, and the negative values set by the speed
            // coroutines raise it, scrolling the other way.
            yOffset -= SPEED * Time.deltaTime;

            // The offset is wrapped into 0..1 both ways, so the original-offset check above sees it
            // come round again.
            if (yOffset > 1) {
                yOffset -= 1;
            } else if (yOffset < 0) {
                yOffset += 1;
            }

            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, yOffset));
            textureOffset = GetComponent<Renderer>().material.GetTextureOffset("_MainTex");

            yield return Constant._sync(this);
        }

	}

    public IEnumerator ShowBossBG() {

        if (isSeprateBossBG)
        {
            GameObject temp = transform.FindChild("BulletContainer").gameObject;

            positionBulletContainer = temp.transform.position;

            temp = transform.FindChild("EnemySpawner").gameObject;
            
            positionEnemySpawner = temp.transform.position;

            temp = transform.FindChild("SourceContainer").gameObject;

            positionSourceContainer = temp.transform.position;
           
            // The child positions are recorded before the 5 second move and written back after it,
            // so the three containers stay where they were in the world while this object slides
            // 1500 units down.
            iTween.MoveTo(gameObject, new Vector3(transform.position.x, transform.position.y - 1500, transform.position.z), 5f);
            
            yield return new WaitForSeconds(5);

            transform.FindChild("BulletContainer").position = positionBulletContainer;
            transform.FindChild("EnemySpawner").position = positionEnemySpawner;
            transform.FindChild("SourceContainer").position = positionSourceContainer;
        }
        
    }



    public IEnumerator SpeedUpParallex(float speedUpX)
    {

        float speedLimit = -0.375f;
        // The gap to the limit is split into 20 steps, one every 0.25 s. Starting from 0.05185,
        // each step is about -0.0213, so the limit is reached in roughly 5 seconds.
        float speedDelta = (speedLimit - SPEED) / 20;
        
        

        // This runs 16 times. Once SPEED sits at the limit the inner loop is skipped, so the later
        // passes just hold it for about a second each.
        for (int i = 0; i <= speedUpTimeDeltaLimit; i++) {

            while (SPEED > speedLimit)
            {
                SPEED+= speedDelta;
                yield return new WaitForSeconds(0.25f);
            }

            SPEED = -0.375f;
            yield return new WaitForSeconds(1);
            
        }

        if (this.gameObject.activeSelf) {
            StartCoroutine(SpeedDownParallex(speedUpX));
        }

        

    }

    public IEnumerator SpeedDownParallex(float speedDownX)
    {
        float SpeedDownDelta = -0.125f;

        // Adds 0.125 per second for speedDownX-1 seconds. With 3, -0.375 goes to -0.25 and then
        // -0.125 before the final assignment.
        for (int i = 0; i < speedDownX-1; i++)
        {

            SPEED -= SpeedDownDelta;

            yield return new WaitForSeconds(1);
           
        }

        SPEED = -0.125f;

    }


}
