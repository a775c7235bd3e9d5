/*
 * Credit scene that fades in from black, drives ngui_credit each PLAY frame, and starts the change
 * to the title scene once ngui_credit.exit_result returns true.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// テスト
/// </summary>
public class Credit : GalaxyBaseScene
{
    protected Texture img;

    protected override void Init()
    {
        Fade.RequestFadeInBlack();

        ngui_credit.init( );
    }   

    protected override void UpdatePlay()
    {
        ngui_credit.update();
        if( ngui_credit.exit_result() ){
            StartChangeScene("title");
        }
    }
    
    protected override void DrawGUI()
    {

    }
    
    /// <summary>
    /// Coroutine that waits for the web request to complete and then stores its texture in img; it
    /// runs only when passed to StartCoroutine.
    /// </summary>
    IEnumerator LoadWWWTexture()
    {
        WWW www = new WWW("https://www.google.co.jp/logos/2012/clara_schuman-2012-hp.jpg");
        
        // inprogress
        yield return www;
        // completed

        img = www.texture;
    }
}
