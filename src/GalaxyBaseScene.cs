/*
 * Adds MySound.Init to the shared BaseScene setup and declares its own OnGUI with the same
 * DrawGUI-then-Fade order; Update and StartChangeScene only forward to the base class.
 */
using UnityEngine;

public class GalaxyBaseScene : BaseScene
{

    protected override void defaultInit() {
        base.defaultInit();
        MySound.Init();
    }

    protected override void Update() {
        base.Update();
    }

    // 描画前処理
    private void OnGUI() {

        DrawGUI();
        Fade.DrawGUI();
    }

    protected override void StartChangeScene (string scene) {
        base.StartChangeScene(scene);
    }

    protected virtual void OnApplicationPause(bool flag) {
        if (!flag) {
            // 上に隠れていた状態でpauseのフラグがfalseになったらフォーカスが外れる。
        } else {
        }
    }
}
