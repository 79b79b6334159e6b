/*
 * Fades the whole screen to black and back around a scene load. Instance finds or creates one
 * FadeManager that is kept across loads. LoadLevel starts TransScene, which raises FadeAlpha from
 * 0 to 1 over interval seconds, loads the scene, then lowers it again. Meanwhile OnGUI draws a
 * full-screen rectangle at that alpha while IsFading is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class FadeManager : MonoBehaviour {

    private static FadeManager instance;
    private float FadeAlpha = 0;
    private bool IsFading = false;

    //シーンにあるFadeManager、なければ新しく作ってシーンをまたいで残す
    public static FadeManager Instance {
        get {
            if(instance == null){
                GameObject obj = GameObject.Find("FadeManager");
                if(obj == null){
                    obj = new GameObject("FadeManager");
                    obj.AddComponent<FadeManager>();
                    DontDestroyOnLoad(obj);
                }
                instance = obj.GetComponent<FadeManager>();
            }
            return instance;
        }
    }

    void OnGUI () {
        if(IsFading){
            // GUI.color tints the white texture, so the rectangle is black with alpha FadeAlpha.
            GUI.color = new Color(0, 0, 0, FadeAlpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
        }
    }

    public void LoadLevel(string scene, float interval){
        StartCoroutine(TransScene(scene, interval));
    }

    //interval秒かけて暗くし、シーンを読み込んでから、interval秒かけて明るくする
    private IEnumerator TransScene(string scene, float interval){
        IsFading = true;
        float time = 0;
        while(time <= interval){
            FadeAlpha = time / interval;
            time += Time.deltaTime;
            yield return 0;
        }

        SceneManager.LoadScene(scene);

        time = 0;
        while(time <= interval){
            FadeAlpha = 1 - time / interval;
            time += Time.deltaTime;
            yield return 0;
        }
        IsFading = false;
    }
}
