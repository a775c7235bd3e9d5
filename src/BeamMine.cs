/*
 * Beam mine that hurts whatever stays inside its trigger, through the base class's
 * UpdateStayPlayer, for three seconds. It then shrinks to nothing over 0.2 seconds and destroys
 * itself. InitEachClass stores the starting scale, and UpdateEachClass adds up elapsed time to
 * drive the shrink.
 */
using UnityEngine;

public class BeamMine : AttackBase
{
    /* メンバ変数
     * ======================================== */
    float time;
    Vector3 initScale;

    //クラス初期化
    protected override void InitEachClass()
    {
        time = 0;

        initScale = refTransform.localScale;

        waitAttackFrame = 3;
        hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
    }

    // Update is called once per frame
    protected override void UpdateEachClass()
    {
        time += Time.deltaTime;

        if (time > 3.0f)
        {
            Vector3 scale = initScale;
            // The same amount is taken off all three axes, scaled by the x size alone. With
            // initScale.x 2 and time 3.1: 0.1 / 0.2 * 2 = 1, so scale.x is 1. At time 3.2 it
            // reaches 0 and the object is destroyed.
            float cutTime = (time - 3.0f) / 0.2f * initScale.x;
            scale.x -= cutTime;
            scale.y -= cutTime;
            scale.z -= cutTime;
            // The collider is switched off as soon as shrinking starts, so a fading mine no longer
            // hits anything.
            GetComponent<Collider>().enabled = false;
            if (scale.x <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                refTransform.localScale = scale;
            }
        }

    }

    void OnTriggerStay(Collider collider)
    {
        UpdateStayPlayer(collider);
    }
}
