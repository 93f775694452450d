// Stand-in for the iTween plug-in: Hash, and one full-screen camera fade per scene whose alpha moves to
// args["amount"] over args["time"] seconds of game time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    static iTween fade;
    float from, to, duration, elapsed;

    /// <summary>The fade's alpha, for the host's screen; -1 when the scene has no fade.</summary>
    public static float cameraFadeAlpha { get { return fade ? fade.alpha : -1f; } }
    float alpha;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void CameraFadeAdd()
    {
        if (!fade) fade = new GameObject("iTween Camera Fade").AddComponent<iTween>();
    }

    public static void CameraFadeTo(Hashtable args)
    {
        CameraFadeAdd();
        fade.from = fade.alpha;
        fade.to = System.Convert.ToSingle(args["amount"]);
        fade.duration = System.Convert.ToSingle(args["time"]);
        fade.elapsed = 0f;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        alpha = duration <= 0f ? to : Mathf.Lerp(from, to, elapsed / duration);
    }
}
