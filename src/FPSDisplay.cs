/*
 * Shows frame time and FPS from a smoothed unscaled frame delta, so slow motion and ad pauses do
 * not change the reading.
 */
using UnityEngine;
using UnityEngine.UI;
public class FPSDisplay : MonoBehaviour {

    float deltaTime = 0.0f;

    public Text text1;
    // Update is called once per frame
    void Update()
    {
        // Each frame the average moves 10% toward the newest delta.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        text1.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
    }
}
