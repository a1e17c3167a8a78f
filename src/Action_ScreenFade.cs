using UnityEngine;

/// <summary>
/// A cutscene action that will fade the screen to a particular color.
/// </summary>
[AddComponentMenu("Cutscene/Actions/Screen Fade")]
[CutsceneEventOverrideName("Screen Fade")]
[ExecuteInEditMode]
public class Action_ScreenFade : CutsceneAction {

    /// <summary>
    /// Opacity of the overlay, used as the alpha of the drawn colour; zero or below draws nothing.
    /// </summary>
    public float fadeValue = 0.0f;

    /// <summary>
    /// The current color of the fade.
    /// </summary>
    public Color fadeColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

    /// <summary>
    /// The fade texture.
    /// </summary>
    [HideInInspector]
    public Texture2D whiteTex;

    /// <summary>
    /// Draw the fade.
    /// </summary>
    [CutsceneEventExclude]
    public void OnGUI() {
        if (fadeValue > 0.0f) {
            GUI.color = fadeColor;
            float a = fadeValue;
            Color c = GUI.color;
            // The alpha of fadeColor is ignored here and replaced by fadeValue.
            c.a = a;

            Color mainColor;
            GUI.color = mainColor = c;

            GUI.DrawTexture (new Rect(0, 0, Screen.width, Screen.height), GetWhiteTex());
            // Reset to opaque white so GUI drawn after this is not tinted or faded.
            GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    [CutsceneAction("Set Fade Value")]
    public void SetFadeValue (float value) {
        fadeValue = value;
        if (!Application.isPlaying) {
            Vector3 keepLocation = transform.localPosition;// keep the position as it was
            transform.localPosition = keepLocation;
        }
    }

    /// <summary>
    /// Returns a single white texture.  Used for fading.
    /// </summary>
    [CutsceneEventExclude]
    public Texture2D GetWhiteTex() {
        // Unity's null check also catches a destroyed texture. HideAndDontSave keeps the texture
        // out of the hierarchy and out of saved scenes.
        if (!whiteTex) 
        {
            whiteTex = new Texture2D(1, 1);

            whiteTex.SetPixel (0, 0, new Color(1.0f, 1.0f, 1.0f, 1.0f));
            whiteTex.Apply();
            whiteTex.hideFlags = HideFlags.HideAndDontSave;
        }

        return whiteTex;
    }
}
