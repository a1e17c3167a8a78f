/*
 * Cutscene event that shows one subtitle line through OnGUI until a set end time. ShowSubtitle
 * replaces the text and sets endTime to Time.timeSinceLevelLoad plus the duration. OnGUI then
 * draws a full-width label in a band drawHeight tall, optionally scaled to a native vertical
 * resolution.
 */
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Subtitles")]
[CutsceneEventOverrideName("Subtitles")]

public class Event_Subtitles : CutsceneEvent
{
	public GUISkin guiSkin;
	public bool alignToBottom = true;
	public float drawHeight = 100;
	public bool dynamicScale;
	public float nativeVerticalResolution = 600.0f;
	private string currentSubtitle = string.Empty;
	private float startTime;
	private float endTime;
	private float currentDuration;
	
	public Event_Subtitles ()
	{
	}
	
	[CutsceneEventExclude]
	private void Start ()
	{
		
	}

	[CutsceneEventExclude]
	private void OnGUI ()
	{
        // Nothing is drawn before the first ShowSubtitle call or after the duration runs out.
        if (this.currentSubtitle == string.Empty)
        {
        return ;
        }
        
        if (Time.timeSinceLevelLoad > this.endTime)
        {
        return ;
        }
        
        GUI.skin = this.guiSkin;
        
        if (this.dynamicScale)
        {
        float scaleValue = Screen.height / this.nativeVerticalResolution;
        Matrix4x4 scaleMatrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(scaleValue, scaleValue, 1));
        GUI.matrix = scaleMatrix;
        }
        
        Rect r;
        float scale = 1;
        
        if (this.dynamicScale)
        {
        scale = Screen.height / this.nativeVerticalResolution;
        }
        
        if (this.alignToBottom)
        {
        // The GUI matrix scales by Screen.height / nativeVerticalResolution, so the rect is
        // divided by that factor. At 1200 pixels with native 600, the scale is 2, and y
        // (1200-100)/2 = 550 maps back to 1100.
        r = new Rect(0, (Screen.height - this.drawHeight) / scale, Screen.width / scale, this.drawHeight / scale);
        }
        else
        {
        // Top alignment starts the band drawHeight below the top edge, not at the edge.
        r = new Rect(0, this.drawHeight / scale, Screen.width / scale, this.drawHeight / scale);
    }
    
    GUI.Label(r, this.currentSubtitle);
    
    // Skin and matrix are reset so other OnGUI drawing is unaffected.
    GUI.skin = null;
    
    if (this.dynamicScale)
    {
    GUI.matrix = Matrix4x4.identity;
    }
    
    }

	public void ShowSubtitle (string text, float duration)
	{
        this.currentSubtitle = text;
        this.currentDuration = duration;
        this.startTime = Time.timeSinceLevelLoad;
        this.endTime = this.startTime + this.currentDuration;
    }
}
